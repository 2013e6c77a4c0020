/// <summary>
/// A map building a level's quest reward completes: shown from its level on, it asks for the
/// reward until the reward flies to it.
/// </summary>
public class QuestBuilding : Building
{
    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == BuildingState.HIDDEN && LevelToVisible.Number <= lastOpenedLevel)
        {
            State = BuildingState.SHOW;
            ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        }
    }

    public override DialogCloudInfo GetMessageForCloud()
    {
        return new DialogCloudInfo { Message = State == BuildingState.PURCHASED ? PopupDescription.GetText() : CloudMessage_OneItem.GetText() };
    }

    public override void Purchase()
    {
        base.Purchase();
        State = BuildingState.PURCHASED;
        ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        ProfileAssistant.main.SaveUserInventory();
        SetAnimationTrigger(BuildingStateNames.Show);
    }

    public override bool IsBuildingScenarioDone()
    {
        return State == BuildingState.PURCHASED;
    }
}
