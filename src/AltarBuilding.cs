using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A map altar: shown from its level on, a tap opens its page (a gift, a quest, a chest, trading or
/// its own level), and once its deal is done it stays finished.
/// </summary>
public class AltarBuilding : Building
{
    // The page the altar opens; its popup takes the altar.
    public string popupPage;
    // The state of an altar that waits for the player: 2 for a resident, 5 for a chest.
    public int activeState = 2;
    // The altar's own level, played from the altar.
    public int levelNumber;
    public int OpenLevelsTo;
    public GameObject QuestRewardForPopup;
    public UnityEvent UnlockModeEvent;

    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == BuildingState.HIDDEN && LevelToVisible.Number <= lastOpenedLevel)
        {
            State = activeState;
            ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
            SetAnimationTrigger(BuildingStateNames.Visible);
        }
    }

    public override void OnClick()
    {
        if (State != activeState || CPanel.uiAnimation > 0)
        {
            return;
        }
        if (levelNumber > 0)
        {
            Level.LoadLevel(Level.GenerateLevelID(ProfileAssistant.main.local_profile.CurrentMap, LevelToActivate.Path, levelNumber));
            return;
        }
        UIAssistant.main.ShowPage(popupPage, false, true);
        UIAssistant.main.GetCPanelByName(popupPage).SendMessage("SetBuilding", this);
    }

    /// <summary>
    /// Pays the price and credits the rewards, once.
    /// </summary>
    public override bool TryGiveReward()
    {
        if (State != activeState || !IsEnoughResources)
        {
            return false;
        }
        Purchase();
        foreach (var reward in RewardItems)
        {
            ProfileAssistant.main.RealLocalProfile[reward.ItemID] += reward.Count;
        }
        ItemCounter.RefreshAll();
        return true;
    }

    // The chest is paid by its page and its rewards land with their icons.
    public void ObtainReward()
    {
        Done(true);
    }

    public void Done(bool done)
    {
        if (!done)
        {
            return;
        }
        State = BuildingState.Finished;
        ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        ProfileAssistant.main.SaveUserInventory();
    }

    public void TryOpenLevels()
    {
        if (OpenLevelsTo > 0)
        {
            GetComponent<OpenLevelHelper>().OpenLevelsInRealProfile(OpenLevelsTo, null);
            GetComponent<OpenLevelHelper>().OpenLevels(OpenLevelsTo, mAnimator);
        }
    }

    public void ShowOnPopupClose()
    {
        ApplyBuildingStateToAnimator();
    }

    public void ShowClosedChestAgain()
    {
        SetAnimationTrigger(BuildingStateNames.Idle);
    }

    public void ShowOpenedChest()
    {
        SetAnimationTrigger(BuildingStateNames.ShowOpened);
    }

    public override bool IsBuildingScenarioDone()
    {
        return State == BuildingState.Finished;
    }
}
