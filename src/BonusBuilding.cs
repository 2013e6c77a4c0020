/*
 * Runs a map building that grants a bonus item. Once the profile shows a stage above zero for the
 * level it waits on, it goes from hidden to idle, marks its profile entry active and may queue a
 * tutorial event. Clicking it while idle turns off input and moves the map to it. After one second
 * it turns input back on and opens the bonus popup, passing this building to it. Purchase grants
 * the item, marks the entry done, saves, and plays the opened animation once UI animations end.
 */
using UnityEngine;
using System.Collections;

public class BonusBuilding : Building
{
    public string itemID;
    public int itemCount = 1;

    public enum BonusState { Invisible, Active, Done }

    public override void Initialize(bool needCreateObject = true)
    {
        base.Initialize(needCreateObject);
    }

    public override void OnClick()
    {
        Debug.Log("BonusBuilding OnClick");

        // Setting State to Show at once means later clicks fail this check while the camera moves.
        if (State == (int)BuildingStateNames.Idle)
        {
            ZXInteraction.SetGlobalInteraction(false);
            State = (int)BuildingStateNames.Show;
            LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
            LevelMap.main.GoToTarget(transform, -1f, (trans) =>
            {
                SetAnimationTrigger(BuildingStateNames.Click);
                StartCoroutine(ShowPresentPopupCorrotine());
            }, false);
        }
    }

    IEnumerator ShowPresentPopupCorrotine()
    {
        // Global input stays off until this delay ends.
        yield return new WaitForSeconds(1f);

        ZXInteraction.SetGlobalInteraction(true);
        ShowPresentPopup();
    }

    public override void Purchase()
    {
        base.Purchase();

        // With an empty itemID nothing is granted, but the building is still marked done and
        // saved.
        if (!string.IsNullOrEmpty(itemID))
        {
            ProfileAssistant.main.local_profile[itemID] += itemCount;
            ItemCounter.RefreshAll();
        }

        // The profile stores BonusState values, while State holds BuildingStateNames values.
        ProfileAssistant.main.local_profile.buildings[gameObject.name].State = (int)BonusState.Done;
        ProfileAssistant.main.SaveUserInventory();

        StartCoroutine(ShowDoneAnimationCoroutine());
    }

    IEnumerator ShowDoneAnimationCoroutine()
    {
        // Polls each frame until no UI animation is running.
        while (CPanel.uiAnimation > 0)
            yield return 0;

        SetAnimationTrigger(BuildingStateNames.ShowOpened);
    }

    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == (int)BuildingStateNames.Hide && ProfileAssistant.main.local_profile.levels[LevelToActivate.GetLevel()].Stage > 0)
        {
            SetAnimationTrigger(BuildingStateNames.Show);
            State = (int)BuildingStateNames.Idle;
            ProfileAssistant.main.local_profile.buildings[gameObject.name].State = (int)BonusState.Active;

            CallMapTutorial tutorial = GetComponent<CallMapTutorial>();
            if (tutorial != null && tutorial.CanShowTutorial(0))
            {
                MapEventAssistant.main.AddEvent(MapEventNames.GetBonusTutorial, (paramBonusTut) =>
                {
                    LevelMap.main.GoToTarget(transform, -1f, (trBonusTut) =>
                    {
                        // Checks the tutorial again here because it may no longer be showable when
                        // the event runs.
                        CallMapTutorial tutorial2 = GetComponent<CallMapTutorial>();
                        if (tutorial2 != null && tutorial2.CanShowTutorial(0))
                        {
                            tutorial2.OpenMapObjTutorial(0);
                        }
                    }, false);
                });
            }
        }
    }

    public void ShowPresentPopup()
    {
        UIAssistant.main.ShowPage("win_Getting_Bonus", false, true);

        GameObject windowGameObject = GameObject.Find("win_Getting_Bonus");
        // If the page object is not found, the popup is never given this building.
        if (windowGameObject)
        {
            BonusPresentPopup windowPopup = windowGameObject.GetComponent<BonusPresentPopup>();
            if (windowPopup)
            {
                windowPopup.SetBuilding(this);
            }
        }
    }
}
