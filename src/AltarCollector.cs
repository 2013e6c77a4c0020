/*
 * Moves a collector altar from hidden to shown to purchased, comparing reward and collected counts
 * on each check and saving its state; its cloud text takes the start and end CanShowItemsMessage
 * returns.
 */
using System.Linq;

/// <summary>
/// An altar that gathers the items of two sets of levels and is done once all are in.
/// </summary>
public class AltarCollector : Building
{
    public string[] RewardLevels1 = new string[0];
    public string[] RewardLevels2 = new string[0];

    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == BuildingState.HIDDEN && LevelToVisible.Number <= lastOpenedLevel)
        {
            State = BuildingState.SHOW;
        }
        ParseRewards(RewardLevels1.Concat(RewardLevels2).ToArray());
        // An altar made visible here can reach PURCHASED in the same call if the counts already
        // match.
        if (State == BuildingState.SHOW && levelsRewards.Count == collectedRewardsOnLevels.Count)
        {
            State = BuildingState.PURCHASED;
        }
        ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
    }

    public override DialogCloudInfo GetMessageForCloud()
    {
        System.Collections.Generic.List<int> levels;
        int start, end;
        CanShowItemsMessage(levelsRewards, collectedRewardsOnLevels, out levels, out start, out end);
        // One level in the list picks the single-item text, more pick the plural one.
        var message = levels.Count > 1 ? CloudMessage_Items : CloudMessage_OneItem;
        return new DialogCloudInfo { Message = string.Format(message.GetText(), start, end) };
    }

    public override bool IsBuildingScenarioDone()
    {
        return State == BuildingState.PURCHASED;
    }
}
