/*
 * Moves map buildings through their states. Each test opens a map, wins a level with one prepared
 * swap, taps buildings or clicks their pages, then checks building states, profile counters,
 * flying icons and what a restart reloads. Building looks up a building by name on the current map
 * and gives null when none matches. OpenLevel4OneMoveFromItsWin paints the board and sets chip 1,0
 * and the target counts so that one swap wins. Restart is used to prove that a state was saved in
 * the profile and was not only held by the live building.
 */
using System;
using System.Linq;
using GameCoreLogic.Model.Board.Base;
using UnityEngine;
using Xunit;

public class BuildingTests : Play
{
    T Building<T>(string name) where T : Building
    {
        // Find gives null when no name matches, and the cast passes that null through; a building
        // of another type makes the cast throw.
        return (T)LevelMap.main.mapBuildings.Find(x => x.name == name);
    }

    // Level 4 from the map, levels 1 to 3 passed, one swap (2,0 with 2,1) from its win.
    void OpenLevel4OneMoveFromItsWin()
    {
        OpenMap(3);
        Run("tap 450 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Paint();
        // With 1,0 at id 0, three of target 0 left and the other targets at zero, one line of
        // three meets every target.
        At(1, 0).id = 0;
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = SessionAssistant.main.countOfEachTargetCount[2] = 0;
    }

    [Fact]
    public void GateShowsThenAsksForItsLevelsThenSignsAndIsBoughtForItsLevelsAndVouchers()
    {
        var bridge = Building<OpenLevelBuilding>("Bridge");
        // No Bridge is found before a map is opened; on map 1 it appears in its SHOW state.
        Assert.Null(bridge);
        OpenMap(1);
        bridge = Building<OpenLevelBuilding>("Bridge");
        Assert.Equal(BuildingState.SHOW, bridge.State);
        Assert.Contains("\"Bring the planks from level 3.\"", Run("tap 450 200", "wait 0.3", "show BaseUI/DialogClouds"));

        Restart();
        Profile["seed"] = 50;
        OpenLevel4OneMoveFromItsWin();
        // Winning level 4 raises the last open level to 4 and makes the bridge ready to buy. With
        // 50 seed its sign is red, and raising seed to 150 turns it green within three seconds.
        Run(Drag(2, 0, 2, 1), "wait 2.5", "click BaseUI/WinAward/OK", "wait 6");
        Assert.Equal(4, Profile.last_open_level);
        bridge = Building<OpenLevelBuilding>("Bridge");
        Assert.Equal(BuildingState.READY_TO_PURCHASE, bridge.State);
        Assert.Contains("SignImage [sign_red]", Run("show Map/World1/Bridge"));
        Profile["seed"] = 150;
        Assert.Contains("SignImage [sign_green]", Run("wait 3", "show Map/World1/Bridge"));

        Run("tap 450 200", "wait 1");
        Assert.Equal("BuyBuilding", UIAssistant.main.GetCurrentPage());
        // Buying at 100 takes 150 seed down to 50, gives two vouchers and opens level 5. The icons
        // fly to the voucher counter and are gone within four seconds. Then input is back, no map
        // event runs, and the restart shows the purchase was saved.
        Assert.Contains("Price \"100 seed\"", Run("show BaseUI/BuyBuilding"));
        Run("click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 0.5");
        Assert.Equal(50, Profile["seed"]);
        Assert.Equal(2, Profile["voucher"]);
        Assert.Equal(5, Profile.last_open_level);
        Assert.True(IconFlyer.FlyerCount > 0);
        Assert.Contains("Count \"2\"", Run("wait 2", "show BaseUI/LevelListUIVouchers"));
        Run("wait 2");
        Assert.Equal(0, IconFlyer.FlyerCount);
        Assert.True(bridge.IsBuildingScenarioDone());
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        Assert.True(ZXInteraction.GlobalInteraction);
        Assert.Null(MapEventAssistant.main.current);
        Restart();
        Assert.Equal(BuildingState.PURCHASED, Profile.buildings.GetItemForWorld(1, "Bridge").State);
    }

    [Fact]
    public void WinPageComesBeforeTheGatesTutorialAndItsBuyPage()
    {
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_BuildingClick2Buy, 0);
        OpenLevel4OneMoveFromItsWin();
        // The gate's tutorial hint waits until the win page is closed, and its tap then opens the
        // buy page with the win page hidden.
        Assert.DoesNotContain("Tut_BuildingClick2BuyHint", Run(Drag(2, 0, 2, 1), "wait 4", "show BaseUI/MapTutorial"));
        Assert.Equal("WinAward", UIAssistant.main.GetCurrentPage());
        Assert.Contains("Tut_BuildingClick2BuyHint", Run("click BaseUI/WinAward/OK", "wait 4", "show BaseUI/MapTutorial"));
        Run("tap 450 200", "wait 1");
        Assert.Equal("BuyBuilding", UIAssistant.main.GetCurrentPage());
        Assert.False(UIAssistant.main.GetCPanelByName("WinAward").gameObject.activeSelf);
    }

    [Fact]
    public void MineAndGateFollowTheLevelsWonInTheSession()
    {
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_MineClick2Build, 0);
        OpenMap(1);
        Run("tap 150 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Paint();
        At(1, 1).id = 2;
        // The score is raised to 1990 before the winning swap, and 1,1 is set to id 2 so the drag
        // makes a line.
        SessionAssistant.main.score = 1990;
        Run(Drag(2, 1, 2, 2), "wait 2.5", "click BaseUI/WinAward/OK", "wait 1");
        Assert.Equal(BuildingState.READY_TO_PURCHASE, Building<MineBuilding>("Mine").State);
        // Its tutorial leads to the build page, which ends the tutorial's map event.
        Assert.Contains("Tut_MineClick2BuildHint", Run("wait 2", "show BaseUI/MapTutorial"));
        // Tapping the mine opens its build page; closing that page ends the tutorial so that level
        // 3 can be tapped next.
        Run("tap 150 200", "wait 2", "click BaseUI/SelectMine/Close", "wait 1");

        Run("tap 300 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Paint();
        // Three id 2 chips and an id 3 at 2,0 let the swap of 2,0 with 2,1 make a line, and target
        // 2 needs exactly three.
        At(0, 0).id = At(1, 0).id = At(2, 1).id = 2;
        At(2, 0).id = 3;
        SessionAssistant.main.countOfEachTargetCount[2] = 3;
        // Level 3's win also awards its booster.
        Run(Drag(2, 0, 2, 1), "wait 2.5");
        Assert.Equal("WinAward", UIAssistant.main.GetCurrentPage());
        Run("click BaseUI/WinAward/OK", "wait 1", "click BaseUI/WinAwardBooster/OK", "wait 0.5");
        Assert.Contains("\"Pass level 4 to build the bridge.\"", Run("tap 450 200", "wait 0.3", "show BaseUI/DialogClouds"));
    }

    [Fact]
    public void MineIsBuiltCollectsWhatItMadeAndUpgrades()
    {
        Profile["seed"] = 300;
        OpenMap(2);
        var mine = Building<MineBuilding>("Mine");
        Assert.Equal(BuildingState.READY_TO_PURCHASE, mine.State);
        Run("tap 150 200", "wait 1");
        Assert.Equal("SelectMine", UIAssistant.main.GetCurrentPage());
        // Only mana can be picked for this mine; the gem choice is not active.
        Assert.StartsWith("not active", Run("show BaseUI/SelectMine/Gem"));
        Run("click BaseUI/SelectMine/Mana", "wait 0.5");
        // Building costs 100 of the 300 seed and swaps in the mana mine's model.
        Assert.Equal(200, Profile["seed"]);
        Assert.Equal(BuildingResourceType.Mana, mine.MineType);
        Assert.Contains("MineMana_New(Clone)", Run("show Map/World1/Mine"));

        Run("tap 150 200", "wait 1");
        Assert.Equal("UpgradeMine", UIAssistant.main.GetCurrentPage());
        // Upgrading to level 2 costs 150, leaving 50. A second upgrade at 150 opens the coin shop,
        // which shows 150 as needed.
        Assert.Contains("PriceLabel \"150\"", Run("show BaseUI/UpgradeMine"));
        Run("click BaseUI/UpgradeMine/Upgrade", "wait 0.5");
        Assert.Equal(2, mine.UpgradeLevel);
        // The fill timer restarts with the upgrade, in the save too.
        Assert.Equal(mine.LastUpdateTime, Profile.buildings.GetItemForWorld(1, "Mine").LastUpdateTime);
        Assert.Equal(50, Profile["seed"]);
        Run("tap 150 200", "wait 1", "click BaseUI/UpgradeMine/Upgrade", "wait 0.5");
        Assert.Equal("win_BuyCoins", UIAssistant.main.GetCurrentPage());
        Assert.Contains("YouNeed \"150\"", Run("show BaseUI/win_BuyCoins"));
        Run("click BaseUI/win_BuyCoins/Close", "click BaseUI/UpgradeMine/Close", "wait 0.5");

        // Moving the last update 25 minutes back lets one tap collect 125 mana. While the icons
        // fly, the base UI stops taking raycasts, and after they land both raycasts and the
        // counter are back.
        mine.LastUpdateTime = DateTime.Now.AddMinutes(-25);
        Run("tap 150 200", "wait 0.1");
        Assert.Equal(125, Profile["mana"]);
        Assert.True(IconFlyer.FlyerCount > 0);
        Assert.False(SessionAssistant.main.BaseUI.GetComponent<CanvasGroup>().blocksRaycasts);
        Run("wait 4");
        Assert.Equal(0, IconFlyer.FlyerCount);
        Assert.True(SessionAssistant.main.BaseUI.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Contains("Count \"125\"", Run("show BaseUI/LevelList/LevelListUI/Mana"));
    }

    [Fact]
    public void BonusAppearsAfterItsLevelAndGivesItsPresentOnce()
    {
        OpenMap(0);
        // On map 0 the gift is hidden. On map 1 its first tap gives 50 seed. Later taps, even
        // after a restart, give nothing, and the saved state is Done.
        Assert.Equal((int)BuildingStateNames.Hide, Building<BonusBuilding>("Gift").State);
        Restart();
        OpenMap(1);
        Run("tap 0 200", "wait 2");
        Assert.Contains("Count \"50\"", Run("show BaseUI/win_Getting_Bonus"));
        Run("click BaseUI/win_Getting_Bonus/Take", "wait 0.5");
        Assert.Equal(50, Profile["seed"]);
        Run("tap 0 200", "wait 2");
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
        Restart();
        OpenMap(1);
        Run("tap 0 200", "wait 2");
        Assert.Equal(50, Profile["seed"]);
        Assert.Equal((int)BonusBuilding.BonusState.Done, Profile.buildings.GetItemForWorld(1, "Gift").State);
    }

    [Fact]
    public void IconsHoverAndLandOnTheirCounterCreditingThere()
    {
        OpenMap(0);
        // Seven icons hang and then fly. The gems are credited only when they land: 0 before and 7
        // after.
        FlyerHelper.LaunchHangingFromTemplate(new IconFlyerData { key = "gem", itemCount = 7, inventoryName = "gem", startPos = new Vector3(100f, 100f, 0f) });
        Assert.Equal(7, IconFlyer.FlyerCount);
        Assert.Equal(0, Profile["gem"]);
        Run("wait 3");
        Assert.Equal(0, IconFlyer.FlyerCount);
        Assert.Equal(7, Profile["gem"]);
    }

    [Fact]
    public void AQuestRewardFliesFromTheWinPageToItsQuestBuildingAndCompletesIt()
    {
        OpenMap(3);
        Assert.Equal(BuildingState.SHOW, Building<QuestBuilding>("Well").State);
        // The well asks for level 4. Winning that level puts the well's icon in the win page's
        // quest container, and closing the page completes the well and shows its dialog.
        Assert.Contains("\"The well needs a bucket. Win level 4!\"", Run("tap 300 200", "wait 0.5", "show BaseUI/DialogClouds"));
        Run("wait 5");
        Run("tap 450 0", "wait 0.3", "click BaseUI/LevelSelectedPopup/Play", "wait 1");
        Paint();
        At(1, 0).id = 0;
        SessionAssistant.main.countOfEachTargetCount[0] = 3;
        SessionAssistant.main.countOfEachTargetCount[1] = SessionAssistant.main.countOfEachTargetCount[2] = 0;
        Run(Drag(2, 0, 2, 1), "wait 2.5");
        Assert.Contains("QuestContainer|UI(Clone)|Icon [Well]", Flat(Run("show BaseUI/WinAward")));
        Run("click BaseUI/WinAward/OK", "wait 3");
        var well = Building<QuestBuilding>("Well");
        Assert.Equal(BuildingState.PURCHASED, well.State);
        Assert.True(well.IsBuildingScenarioDone());
        Assert.Contains("\"Fresh water for everyone!\"", Run("show BaseUI/DialogClouds"));
    }

    [Fact]
    public void TheGiftsTutorialFogsTheMapUntilTheGiftIsTapped()
    {
        Profile.SetMapTutShows(MapCutScene.MapTutorialType.Tut_BonusClick2Get, 0);
        // Resetting the gift's tutorial makes map 1 start a cut scene that fogs the map until the
        // gift is tapped, which opens the bonus page.
        OpenMap(1, 2f);
        Assert.True(MapCutScene.isPlaying);
        Assert.Contains("FogQuad(Clone)", Run("wait 1", "show Map/FogMask"));
        Run("tap 0 200", "wait 3");
        Assert.False(MapCutScene.isPlaying);
        Assert.Equal("win_Getting_Bonus", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void DailyPresentIsTakenOnceAfterTheCountdownWhichLightsTheBadge()
    {
        var button = Flat(OpenMap(0) + Run("show BaseUI/LevelList/LevelListUI/DailyBonus"));
        // A zero countdown lights the badge. Taking the present gives 20 seed and sets the daily
        // day to 1. A second Take keeps the page open, and the restarted countdown is checked only
        // by its prefix because the seconds keep changing.
        Assert.Contains("Time \"00:00\"|Badge|Dot [badge]", button);
        Run("click BaseUI/LevelList/LevelListUI/DailyBonus", "wait 0.3");
        Assert.Contains("today", UIAssistant.main.GetCPanelByName("DailyBonus").transform.Find("Day1").GetComponentInChildren<Animation>().played);
        Run("click BaseUI/DailyBonus/Take", "wait 0.3", "click BaseUI/YourPresent/GotIt", "wait 1");
        Assert.Equal(20, Profile["seed"]);
        Assert.Equal(1, Profile.daily_day);
        Run("click BaseUI/DailyBonus/Take", "wait 0.3");
        Assert.Equal("DailyBonus", UIAssistant.main.GetCurrentPage());
        button = Flat(Run("click BaseUI/DailyBonus/Back", "wait 0.5", "show BaseUI/LevelList/LevelListUI/DailyBonus"));
        Assert.Contains("Time \"23:59:5", button);
        Assert.DoesNotContain("Badge|Dot", button);
    }
}
