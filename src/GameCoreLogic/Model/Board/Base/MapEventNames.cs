/*
 * Named integer codes for map events, with None as the zero value that a field of this type holds
 * until it is set.
 */
namespace GameCoreLogic.Model.Board.Base
{
	public enum MapEventNames
	{
		None = 0,
		OpenLevels = 1,
		FlyVauchers = 2,
		ShowCurrentLevel = 3,
		CharacterTutorial = 4,
		MineTutorial = 5,
		BuildingTutorial = 6,
		AltarCollectorTutorial = 7,
		AltarTeleportTutorial = 8,
		AltarTeleportFinished = 9,
		GetBonusTutorial = 10,
		RateIt = 11,
		GoToBuilding = 12,
		GoToCharacter = 13,
		CheckBuildingsState = 14,
		LaunchAwardToBuilding = 15,
		ShowDialogCloud = 16,
		ShowRewardDialogCloud = 17,
		QuitAfterWin = 18,
		AltarCollectorShowBottom = 19,
		AltarCollectorGoToNextStone = 20,
		ShowQuestBuilding = 21,
		PurchaseQuestBuilding = 22,
		AltarCollectorDone = 23,
		OpenTrevelPopup = 24,
		Delay = 25,
		/// <summary>
		/// From here on no member has an explicit value, so each follows the one before it:
		/// TimeBombPopup is 26 and DailyBonusWindow is 31, and inserting a member above them
		/// renumbers them.
		/// </summary>
		TimeBombPopup,
		NoMoreMovesPopup,
		RewardLevelCommonWindow,
		RewardLevelBoosterWindow,
		RewardMapWindow,
		DailyBonusWindow
	}
}
