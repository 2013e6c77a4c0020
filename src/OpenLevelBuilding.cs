/*
 * Drives a map building whose purchase unlocks further levels and may fly voucher rewards. It is
 * revealed once the last opened level reaches LevelToVisible. After LevelToActivate has a stage
 * above zero and every reward level is collected, it is saved as ready to purchase, and a
 * GoToBuilding map event pans to it and shows a green or red sign. While it stays unaffordable, a
 * red check repeats every second. Purchase writes the opened levels to the profile, then queues an
 * OpenLevels event that plays the unlock and launches any vouchers.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OpenLevelBuilding : Building
{
    /// <summary>
    /// Upper bound of the levels unlocked on purchase, passed to OpenLevelHelper for both the
    /// profile update and the map animation.
    /// </summary>
    public int OpenLevelsTo;
    public string[] RewardLevels;
    /// <summary>
    /// Forwarded with this building to the purchase page's BuildingPurchaser.
    /// </summary>
    public bool RequiredToBuild;
    public UnityEvent ActiveClickEvent;

    /// <summary>
    /// A hidden building shows the unavailable text. Otherwise, uncollected path-0 reward levels
    /// give an item message over their range: levels 4, 7 and 9 format {0}=4 and {1}=9 with the
    /// plural text. With none left, the message spans the current level to LevelToActivate and is
    /// plural only when the activation level is higher, for example 12 to 15. Empty texts produce
    /// an empty message.
    /// </summary>
    public override DialogCloudInfo GetMessageForCloud()
    {
        if (State == (int)BuildingState.HIDDEN)
        {
            return new DialogCloudInfo() { Message = CloudMessage_Unavailable.GetText() };
        }

        int start;
        int end;
        List<int> uncollectedLevels = new List<int>();

        foreach (LevelNumberInfo level in levelsRewards)
        {
            if (level.Path == 0 &&
                !collectedRewardsOnLevels.Exists(x => x.Path == level.Path && x.Number == level.Number))
            {
                uncollectedLevels.Add(level.Number);
            }
        }

        if (uncollectedLevels.Count == 0)
        {
            start = ProfileAssistant.main.local_profile.current_level;
            end = LevelToActivate.Number;

            string levels = end > start ? CloudMessage_Levels.GetText() : CloudMessage_OneLevel.GetText();

            if (!string.IsNullOrEmpty(levels))
            {
                string strMessageLevels = string.Format(levels, start, end);

                return new DialogCloudInfo() { Message = strMessageLevels };
            }
        }
        else
        {
            start = uncollectedLevels.Min();
            end = uncollectedLevels.Max();

            string message = uncollectedLevels.Count > 1 ? CloudMessage_Items.GetText() : CloudMessage_OneItem.GetText();

            if (!string.IsNullOrEmpty(message))
            {
                string strMessage = string.Format(message, start, end);
                return new DialogCloudInfo() { Message = strMessage };
            }
        }

        return new DialogCloudInfo() { Message = string.Empty };
    }

    public override void Initialize (bool needCreateObject = true)
	{
		base.Initialize (needCreateObject);

		if(mState != -1)
		{
            ParseRewards(RewardLevels);
            CheckState();
        }
    }

    /// <summary>
    /// Runs three checks in order: reveal the building, restart the sign loop if it is already
    /// ready, then the shown-to-ready transition.
    /// </summary>
    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == (int)BuildingState.HIDDEN && LevelToVisible.Number <= lastOpenedLevel)
        {
			State = (int)BuildingState.SHOW;
			ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].State = State;
            ParseRewards(RewardLevels);

            SetAnimationTrigger(BuildingStateNames.Visible);
		}

        if (State == (int)BuildingState.READY_TO_PURCHASE)
        {
            TryChangingSign();
        }

        if (State == (int)BuildingState.SHOW
            && ProfileAssistant.main.RealLocalProfile.levels[LevelToActivate.GetLevel()].Stage > 0
            && levelsRewards.Count == collectedRewardsOnLevels.Count)
        {
            // State is parked at -1 while the profile already stores READY_TO_PURCHASE. That keeps
            // this transition and the ready branch above from firing again until ShowGreenSign
            // sets the real state when the GoToBuilding event runs.
            State = -1;
            ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].State = (int)BuildingState.READY_TO_PURCHASE;
            MapEventAssistant.main.AddEvent(MapEventNames.GoToBuilding, ComeAndShowSign, 10, null, false, false, false);
        }
    }

    /// <summary>
    /// Runs as the GoToBuilding event; input is blocked while the camera zooms and pans, and the
    /// sign appears on arrival.
    /// </summary>
    void ComeAndShowSign(object param)
    {
        ZXInteraction.SetGlobalInteraction(false);
        LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, -1);
        LevelMap.main.GoToTarget(transform, -1, (tr) =>
        {
            ShowGreenSign();
        });
    }

    /// <summary>
    /// If a tutorial is shown, input comes back now and the sign appears later through
    /// TutorialFinished; otherwise the sign is shown at once.
    /// </summary>
    void ShowGreenSign()
    {
        State = (int)BuildingState.READY_TO_PURCHASE;

        if (TryShowTutorial())
        {
            ZXInteraction.SetGlobalInteraction(true);
        }
        else
        {
            StartCoroutine(ShowGreenSignCoroutine());
        }
    }

    /// <summary>
    /// The sign is green when affordable and red otherwise; input is restored and the GoToBuilding
    /// event removed. After 1.5 seconds, an unaffordable building starts the polling loop.
    /// </summary>
    IEnumerator ShowGreenSignCoroutine()
    {
        ChangeSign(CanPurchase ? BuildingSign.SignType.Green : BuildingSign.SignType.Red);

        ZXInteraction.SetGlobalInteraction(true);

        MapEventAssistant.main.RemoveEvent(MapEventNames.GoToBuilding, true);

        yield return new WaitForSeconds(1.5f);

        if (!CanPurchase)
        {
            TryChangingSign();
        }
    }

    /// <summary>
    /// Unity's string form of StopCoroutine stops only coroutines started by name, which is why
    /// TryChangeSignCoroutine is started with the string overload.
    /// </summary>
    protected void StopChangingSign()
    {
        StopCoroutine("TryChangeSignCoroutine");
    }

    /// <summary>
    /// Stopping first keeps a single loop running; no loop starts while a map cut scene is playing.
    /// </summary>
    void TryChangingSign()
    {
        StopChangingSign();

        if (!MapCutScene.isPlaying)
            StartCoroutine("TryChangeSignCoroutine");
    }

    /// <summary>
    /// Checks once a second while ready. Once affordable, it stops the loop and queues GoToBuilding
    /// again so the camera returns and shows the green sign; until then the red sign stays up.
    /// </summary>
    IEnumerator TryChangeSignCoroutine()
    {
        while (State == (int)BuildingState.READY_TO_PURCHASE)
        {
            if (CanPurchase)
            {
                StopChangingSign();
                MapEventAssistant.main.AddEvent(MapEventNames.GoToBuilding, ComeAndShowSign, 10, null, true, true, false);
            }
            else
            {
                ShowSign(BuildingSign.SignType.Red);
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Both tutorial entry points open step -1 and subscribe TutorialFinished, which unsubscribes
    /// itself so it runs once per tutorial.
    /// </summary>
    public void ShowTutorial()
    {
        CallMapTutorial cmt = GetComponent<CallMapTutorial>();
        if (cmt && cmt.CanShowTutorial(-1))
        {
            MapCutScene.main.OnFinishEvent += TutorialFinished;
            cmt.OpenMapObjTutorial(-1);
        }
    }

    /// <summary>
    /// Offered only while ready to purchase; returns whether the tutorial was opened.
    /// </summary>
    public override bool TryShowTutorial()
    {
        if (State == (int)BuildingState.READY_TO_PURCHASE)
        {
            CallMapTutorial cmt = GetComponent<CallMapTutorial>();
            if (cmt && cmt.CanShowTutorial(-1))
            {
                MapCutScene.main.OnFinishEvent += TutorialFinished;
                cmt.OpenMapObjTutorial(-1);
                return true;
            }
        }
        return false;
    }

    void TutorialFinished()
    {
        MapCutScene.main.OnFinishEvent -= TutorialFinished;
        StartCoroutine(ShowGreenSignCoroutine());
    }

    /// <summary>
    /// Needs the ready state as well as enough resources, so the parked -1 state never counts as
    /// purchasable.
    /// </summary>
    public override bool CanPurchase
    {
        get
        {
            return State == (int) BuildingState.READY_TO_PURCHASE && IsEnoughResources;
        }
    }

    /// <summary>
    /// The unlocked levels are written to the profile immediately, while the visible unlock waits
    /// in PurchaseCoroutine for UI animations to finish.
    /// </summary>
    public override void Purchase()
    {
        base.Purchase();

        ZXInteraction.SetGlobalInteraction(false);
		ItemCounter.RefreshAll();

		ProfileAssistant.main.local_profile.buildings[gameObject.name].State = (int)BuildingState.PURCHASED;
		ProfileAssistant.main.SaveUserInventory();

        StopChangingSign();
		HideSign();

        PrepareOpenLevels();
        StartCoroutine(PurchaseCoroutine());

		string currMapName = ProfileAssistant.main.local_profile.CurrentMap.ToString();
		AchievAssistant.main.ChangeAchievState(achievGlobalTypes.WorldSecondary, 
	                                         achievTypes.SecBuildAllBuildings, 
	                                         string.Empty, currMapName, 1);
    }

    /// <summary>
    /// Adds an OpenLevelHelper if none exists; the voucher reward is null when RewardItems has no
    /// voucher entry.
    /// </summary>
    void PrepareOpenLevels()
    {
        OpenLevelHelper levelHelper = GetComponent<OpenLevelHelper>();
        if (!levelHelper)
        {
            levelHelper = gameObject.AddComponent<OpenLevelHelper>();
        }

        InventoryPrefabItemInfo vauchers = RewardItems.FirstOrDefault(inv => inv.ItemID == "voucher");
        levelHelper.OpenLevelsInRealProfile(OpenLevelsTo, vauchers);
    }

    /// <summary>
    /// Switches to the purchased state only after map UI animations end, then queues the unlock as
    /// an OpenLevels map event and checks for game completion.
    /// </summary>
    IEnumerator PurchaseCoroutine()
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        State = (int)BuildingState.PURCHASED;

        ActivateCounter();

		MapEventAssistant.main.AddEvent(MapEventNames.OpenLevels, OpenLevels, 0, null, false, true);

		GameFinishChecker.CheckGameCompletion();
    }

    /// <summary>
    /// Plays the unlock with the building's animator, then launches any vouchers directly instead
    /// of through a separate event.
    /// </summary>
    void OpenLevels(object param)
    {
        SetAnimationTrigger(BuildingStateNames.Show);

        OpenLevelHelper levelHelper = GetComponent<OpenLevelHelper>();
        if (!levelHelper)
        {
            levelHelper = gameObject.AddComponent<OpenLevelHelper>();
        }

        levelHelper.OpenLevels(OpenLevelsTo, mAnimator);
        ReceiveVauchers();
	}

    /// <summary>
    /// Does nothing without a voucher reward; when withEvent is true, the launch is queued as a
    /// FlyVauchers map event instead of starting now.
    /// </summary>
    protected void ReceiveVauchers(bool withEvent = false)
    {
        InventoryPrefabItemInfo vauchers = RewardItems.FirstOrDefault(inv => inv.ItemID == "voucher");
        if (vauchers != null)
        {
            if (withEvent)
            {
                MapEventAssistant.main.AddEvent(MapEventNames.FlyVauchers, LaunchVauchers, 0, false, true, true);
            }
            else
            {
                LaunchVauchers();
            }
        }
    }

    void LaunchVauchers()
    {
        StartCoroutine(LaunchVauchersCoroutine());
    }

    /// <summary>
    /// Shows the voucher page and launches a voucher icon flyer from the screen position of the
    /// PivotPoint child, or the building itself if there is none, with a FlyerTarget on that
    /// object, added if missing. After every flyer lands, it saves the inventory, then a second
    /// later hides the panel, makes the level list the current page and removes the FlyVauchers
    /// event.
    /// </summary>
    IEnumerator LaunchVauchersCoroutine()
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        UIAssistant.main.ShowPage("LevelListUIVouchers", false, false);

        InventoryPrefabItemInfo itemInfo = RewardItems.FirstOrDefault(inv => inv.ItemID == "voucher");

        Transform pivotPoint = transform.FindDeepChild("PivotPoint", true);
        if (!pivotPoint)
        {
            pivotPoint = transform;
        }

        IconFlyerData prm = new IconFlyerData();
        prm.key = "voucher";
        prm.startPos = LevelMap.main.mapCamera.WorldToScreenPoint(pivotPoint.position);
        prm.itemCount = itemInfo.Count;

        FlyerTarget flyerTarget = pivotPoint.gameObject.GetComponent<FlyerTarget>();
        if (!flyerTarget)
        {
            flyerTarget = pivotPoint.gameObject.AddComponent<FlyerTarget>();
        }

        FlyerHelper.LaunchHangingFromTemplate(prm, null, flyerTarget);

        while (IconFlyer.FlyerCount > 0)
        {
            yield return 0;
        }

        ProfileAssistant.main.SaveUserInventory();
        yield return new WaitForSeconds(1);

        UIAssistant.main.SetPanelVisible("LevelListUIVouchers", false);
        UIAssistant.main.CurrentPageId = PagesEnum.LevelList;

        MapEventAssistant.main.RemoveEvent(MapEventNames.FlyVauchers, true);
    }

    /// <summary>
    /// Shown opens the dialog cloud; ready zooms and pans, then opens the purchase page for this
    /// building; purchased invokes ActiveClickEvent.
    /// </summary>
    public override void OnClick()
    {
        Debug.Log("OpenLevelsBuilding OnClick");
		if(State == (int)BuildingState.SHOW)
        {
            ShowDialogCloud();
        }
        else if (State == (int)BuildingState.READY_TO_PURCHASE)
        {
            LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, -1);
            LevelMap.main.GoToTarget(transform, -1, (Transform tr) =>
            {
                UIAssistant.main.ShowPage("BuyBuilding");

                GameObject buyBuildings = GameObject.Find("BuyBuildings");
                if (buyBuildings)
                {
                    BuildingPurchaser buildingPurchaser = buyBuildings.GetComponent<BuildingPurchaser>();
                    buildingPurchaser.SetBuilding(this, RequiredToBuild);
                }
            });
        }  
        else if (State == (int)BuildingState.PURCHASED)
        {
            ActiveClickEvent.Invoke();
        }  
	}
    
    /// <summary>
    /// Counts as done only once purchased.
    /// </summary>
    public override bool IsBuildingScenarioDone()
    {
        if (State == (int)BuildingState.PURCHASED)
        {
            return true;
        }
        return false;
    }
}
