using UnityEngine;

/// <summary>
/// The travel tower: shown from its level on, it can be bought once its activating level is
/// passed; built, it lets the player travel to locked worlds on vouchers.
/// </summary>
public class TravelBuilding : Building
{
    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == BuildingState.HIDDEN && LevelToVisible.Number <= lastOpenedLevel)
        {
            State = BuildingState.SHOW;
            ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
            SetAnimationTrigger(BuildingStateNames.Visible);
        }
        if (State == BuildingState.SHOW && ProfileAssistant.main.RealLocalProfile.levels[LevelToActivate.GetLevel()].Stage > 0)
        {
            State = BuildingState.READY_TO_PURCHASE;
            ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        }
    }

    public override void OnClick()
    {
        if (State == BuildingState.READY_TO_PURCHASE)
        {
            UIAssistant.main.ShowPage("BuyBuilding");
            GameObject.Find("BuyBuildings").GetComponent<BuildingPurchaser>().SetBuilding(this, false);
        }
        else
        {
            ShowDialogCloud();
        }
    }

    public override DialogCloudInfo GetMessageForCloud()
    {
        string message = State == BuildingState.CONSTRUCTION_MATERIALS_SPENT_STORAGE_TOUCH_SCROLL ? PopupDescription.GetText() : string.Format(CloudMessage_OneLevel.GetText(), 0, LevelToActivate.Number);
        return new DialogCloudInfo { Message = message };
    }

    /// <summary>
    /// Pays the price and builds the tower.
    /// </summary>
    public override void Purchase()
    {
        base.Purchase();
        ItemCounter.RefreshAll();
        State = BuildingState.CONSTRUCTION_MATERIALS_SPENT_STORAGE_TOUCH_SCROLL;
        ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        ProfileAssistant.main.SaveUserInventory();
        SetAnimationTrigger(BuildingStateNames.Show);
    }
}
