/*
 * Runs a map mine that, once bought with seeds, fills over time with one resource and is emptied
 * by clicking it. Initialize loads the type, upgrade level and last collection time from the
 * profile entry keyed by the object's name. CheckState then moves the mine from hidden to shown to
 * ready for purchase as levels and rewards progress. The fill is always recomputed from
 * LastUpdateTime and the level's ProjectParameters values, so buying, upgrading and collecting all
 * reset LastUpdateTime and write it to the profile. The animator progress and both signs are
 * driven from that same calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MineBuilding : Building
{
    /// <summary>
    /// Names of animator states and triggers; the code builds trigger names by appending the
    /// upgrade level to a member name, so Show at level 2 becomes "Show2".
    /// </summary>
    public enum MineAnimationStateNames
    {
        Invisible,
        Visible,
        Show,
        Show2,
        Show3,
        Active,
        Active2,
        Active3,
        Progress,
        Progress2,
        Progress3,
        ProgressIdle,
    }

    /// <summary>
    /// Seed costs indexed by upgrade level: Purchase charges Prices[0], while CanUpgrade and
    /// IncreaseUpgradingLevel use Prices[UpgradeLevel], so going from level 1 to 2 costs Prices[1],
    /// which is 150.
    /// </summary>
    public int[] Prices = new int[] {100, 150, 200};
    public int[] ItemCounts = new int[] {180, 250, 350};
    /// <summary>
    /// Passed to ParseRewards in Initialize and again when CheckState reveals the mine.
    /// </summary>
    public string[] RewardLevels;

    /// <summary>
    /// Resource type read from the profile in Initialize and saved by Purchase; it selects the
    /// purchased prefab and the item id credited on collection.
    /// </summary>
    [HideInInspector]
    public BuildingResourceType MineType;
    /// <summary>
    /// Zero until purchased, then 1 to 3, capped at 3 by IncreaseUpgradingLevel. Level N reads
    /// entry N - 1 of the ProjectParameters mine arrays, which is why GetCollectedResources and
    /// UpdateProgress return early below 1.
    /// </summary>
    [HideInInspector]
    public int UpgradeLevel;
    /// <summary>
    /// Time of the last purchase, upgrade or collection; the current fill comes from the minutes
    /// elapsed since then.
    /// </summary>
    public DateTime LastUpdateTime;

    public BuildingResourceType[] EvailableMines;

	/// <summary>
	/// Animators of the optional UpgradeSign and ResourceSign children, looked up only when the
	/// purchased prefab is instantiated; while they are null, the show and hide sign methods do
	/// nothing.
	/// </summary>
	Animator mUpgradeSignAnimator;
	Animator mResourceSignAnimator;

	public override void Initialize (bool needCreateObject = true)
	{
		var objName = gameObject.name;

		// The profile entry is looked up by GameObject name, so two mines with the same name would
		// share one saved entry.
		MineType = (BuildingResourceType)ProfileAssistant.main.RealLocalProfile.buildings[objName].BuildingType;
		UpgradeLevel = ProfileAssistant.main.RealLocalProfile.buildings[objName].UpgradeLevel;
		LastUpdateTime = ProfileAssistant.main.RealLocalProfile.buildings[objName].LastUpdateTime;

		base.Initialize (needCreateObject);

		// With mState at -1, reward parsing, the hidden-to-shown check and both signs are skipped.
		if(mState != -1)
		{
            ParseRewards(RewardLevels);
            InitState();

            TryShowResourceSign();
            TryShowUpgradeSign();
		}
    }

    /// <summary>
    /// Builds the dialog cloud text; if the chosen localized text is empty, it returns an info with
    /// no message instead of formatting.
    /// </summary>
    public override DialogCloudInfo GetMessageForCloud()
    {
        int start;
        int end;
        List<int> uncollectedLevels;

        // Fills uncollectedLevels with the reward levels still to play and start and end with their
        // range. More than one level picks the plural text, formatted with {0} as start and {1} as end.
        CanShowItemsMessage(levelsRewards, collectedRewardsOnLevels, out uncollectedLevels, out start, out end);

        string message = uncollectedLevels.Count > 1 ? CloudMessage_Items.GetText() : CloudMessage_OneItem.GetText();

        if (!string.IsNullOrEmpty(message))
        {
            string strMessage = string.Format(message, start, end);
            return new DialogCloudInfo() { Message = strMessage };
        }
        return new DialogCloudInfo();
    }

    /// <summary>
    /// A bought mine fires its level's Active trigger (Active2 at level 2) and resyncs the fill
    /// progress; any other state goes to the animator as the integer State parameter.
    /// </summary>
    protected override void ApplyBuildingStateToAnimator()
	{
		if(mAnimator)
		{
            if(State == (int)BuildingState.PURCHASED)
            {
                mAnimator.SetTrigger(MineAnimationStateNames.Active.ToString() + UpgradeLevel.ToString());
                UpdateProgress();
            }
            else
            {
                mAnimator.SetInteger("State", State);
            }
		}
	}

	/// <summary>
	/// Passing false for needCreate leaves the existing visual untouched. A bought mine loads the
	/// prefab named after its resource type and picks up the two sign animators from it; any other
	/// state loads MineDefault.
	/// </summary>
	protected override void CreateVisualObject (bool needCreate)
	{
		if(!needCreate)
			return;

		if(mAnimator)
			Destroy(mAnimator.gameObject);
		
		if(State == (int)BuildingState.PURCHASED)
		{
			GameObject prefab = ContentAssistant.main.GetPrefab("Mine" + MineType + "_New");

			if(prefab)
			{
                InstantiateVisualObject(prefab);

                if(mAnimator)
                {
                    var upgradeTrans = mAnimator.transform.FindDeepChild("UpgradeSign");
                    if(upgradeTrans)
                        mUpgradeSignAnimator = upgradeTrans.GetComponent<Animator>();

                    var resourceSignTrans = mAnimator.transform.FindDeepChild("ResourceSign");
                    if(resourceSignTrans)
                        mResourceSignAnimator = resourceSignTrans.GetComponent<Animator>();
                }
            }
		}
		else
		{
			GameObject prefab = ContentAssistant.main.GetPrefab("MineDefault");

			if(prefab)
				InstantiateVisualObject(prefab);
		}
	}

	public override void OnClick ()
	{
		if(CPanel.uiAnimation > 0) // Нельзя нажимать на здания во время анимации на карте
			return;

		Debug.Log("CreateMineBuilding OnClick");		
		if(State == (int)BuildingState.SHOW)
		{
			ShowDialogCloud();
		}
		else if(State == (int)BuildingState.READY_TO_PURCHASE)
		{
            // Zooms to the middle level and pans to the mine; the selection page opens only when
            // the camera arrives, and it is handed this building.
            LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, -1);
           LevelMap.main.GoToTarget(transform, -1, (Transform tr) =>
            {
                UIAssistant.main.ShowPage("SelectMine");

                GameObject selectMine = GameObject.Find("SelectMine");
                if (selectMine)
                {
                    CreateMinePopup createMinePopup = selectMine.GetComponent<CreateMinePopup>();
                    createMinePopup.SetBuilding(this);
                }
            });
		}
		else if(State == (int)BuildingState.PURCHASED)
		{
			// Amount to collect is the level's reward count divided by its fill value, times the
			// minutes since LastUpdateTime, truncated and clamped to 0 through the reward count.
			// With a reward count of 180 and a fill value of 360, 90 minutes yield 45, and any
			// wait of 360 minutes or more caps at 180.
			double minutes = DateTime.Now.Subtract(LastUpdateTime).TotalMinutes;

			double resAdd = (double)ProjectParameters.main.mineLevelRewardCounts[UpgradeLevel - 1] 
                            / (double)ProjectParameters.main.mineTimesFilling[UpgradeLevel - 1] * minutes;

			Debug.Log("Mine res to add = " + resAdd);

			int resourceCount = Mathf.Clamp((int)resAdd, 0, ProjectParameters.main.mineLevelRewardCounts[UpgradeLevel - 1]);

			// When not even one whole unit has accrued, a click below level 3 opens the upgrade
			// page; at level 3 it does nothing.
			if(resourceCount == 0)
			{
                if (UpgradeLevel < 3)
                {
                    LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, -1);
                    LevelMap.main.GoToTarget(transform, -1, (Transform tr) =>
                    {
                        UIAssistant.main.ShowPage("UpgradeMine");

                        GameObject upgradeMinePage = GameObject.Find("UpgradeMine");
                        if (upgradeMinePage)
                        {
                            HideUpgradeSign();

                            UpgradeMinePopup upgradeMine = upgradeMinePage.GetComponent<UpgradeMinePopup>();
                            upgradeMine.SetBuilding(this);
                        }
                    });
                }
            }
			else
			{
                // Map clicks stay disabled until AddResourcesCorrotine sees every icon flyer
                // finish; that coroutine also saves the inventory.
                MapCutScene.main.UIClickable(false);
				ProfileAssistant.main.RealLocalProfile[ResourceTypeToItemId[MineType]] += resourceCount;
				SessionAssistant.main.CreateFlyer(transform, ResourceTypeToItemId[MineType], resourceCount);

				// Resetting the timer empties the mine, and the new time is copied into the
				// profile entry before the save.
				LastUpdateTime = DateTime.Now;
				ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].LastUpdateTime = LastUpdateTime;
                StartCoroutine(AddResourcesCorrotine());

                UpdateProgress();
                HideResourceSign();

				string resId = ResourceTypeToItemId[MineType];
			
				if(AnalyticsAssistant.main)
					AnalyticsAssistant.main.SetWorldResourceEarnedInMines(resId, resourceCount);

				AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, 
					                                     achievTypes.GetMineResources, 
					                                     string.Empty, string.Empty, 1);
			}
		}
	}

    /// <summary>
    /// Polls once per frame until no icon flyers remain, so clicks come back and the save runs only
    /// after the collected icons have landed.
    /// </summary>
    IEnumerator AddResourcesCorrotine()
    {
        while (IconFlyer.FlyerCount > 0)
        {
            yield return 0;
        }
        MapCutScene.main.UIClickable(true);
        ProfileAssistant.main.SaveUserInventory();
    }

    /// <summary>
    /// Same hidden-to-shown promotion as CheckState, but compared against the profile's current
    /// level; it is used during Initialize and writes the new state back to the profile.
    /// </summary>
    void InitState()
    {
        if (State == (int)BuildingState.HIDDEN && LevelToVisible.Number <= ProfileAssistant.main.RealLocalProfile.current_level)
        {
            State = (int)BuildingState.SHOW;
            ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
        }
    }

    /// <summary>
    /// A shown mine becomes ready to purchase only when every reward level has been collected and
    /// its name is not in SessionAssistant.ObjectsToCheck. In the listed case the method returns
    /// early, so the animator is not updated either.
    /// </summary>
    public override void CheckState(int currentLevel, int lastOpenedLevel)
    {
        if (State == (int)BuildingState.HIDDEN && LevelToVisible.Number <= currentLevel)
        {
			State = (int)BuildingState.SHOW;
			ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
            ParseRewards(RewardLevels);
		}

		if(State == (int)BuildingState.SHOW)
		{
            if (levelsRewards.Count == collectedRewardsOnLevels.Count)
            {
                if (SessionAssistant.main.ObjectsToCheck.Contains(gameObject.name))
                {
                    return;
                }

                State = (int)BuildingState.READY_TO_PURCHASE;
                ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;

                // Queues tutorial step 1 as a map event, but only when the tutorial component
                // allows it.
                CallMapTutorial cmt = GetComponent<CallMapTutorial>();
                if (cmt && cmt.CanShowTutorial(1))
                {
                    MapEventAssistant.main.AddEvent(MapEventNames.MineTutorial, () =>
                    {
                        cmt.OpenMapObjTutorial(1);
                    }, 0, true);
                }
            }

            ApplyBuildingStateToAnimator();
		}

		if(State == (int)BuildingState.READY_TO_PURCHASE)
		{
			// A mine that is ready to purchase hides its Counter child.
			Transform counter = transform.FindDeepChild("Counter");
			if(counter)
				counter.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Charges the first price and sets level 1 and the purchased state. It rebuilds the visual
	/// before UpdateProgress and ShowUpgradeSign, because those two use the animators that the
	/// rebuild sets up. It then saves state, type, level and time to the profile.
	/// </summary>
	public override void Purchase ()
	{
		base.Purchase ();

		mGetRewardPause = false;
        ProfileAssistant.main.RealLocalProfile["seed"] -= Prices[0];

		UpgradeLevel = 1;
        mState = (int)BuildingState.PURCHASED;

		CreateVisualObject(true);
        StartCoroutine(SetAnimationTriggerCoroutine(MineAnimationStateNames.Show.ToString() + UpgradeLevel.ToString()));

		LastUpdateTime = DateTime.Now;

		UpdateProgress();
        ShowUpgradeSign();
        HideSign();

		LastUpdateTime = DateTime.Now;

		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].State = (int)BuildingState.PURCHASED;
		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].BuildingType = (int)MineType;
		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].UpgradeLevel = UpgradeLevel;
		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].LastUpdateTime = LastUpdateTime;

		ProfileAssistant.main.SaveUserInventory();

		string currMapName = ProfileAssistant.main.RealLocalProfile.CurrentMap.ToString();
		AchievAssistant.main.ChangeAchievState(achievGlobalTypes.WorldSecondary, 
	                                         achievTypes.SecBuildAllMines, 
	                                         string.Empty, currMapName, 1);
	}

	/// <summary>
	/// Waits until the end of the current frame and then until CPanel.uiAnimation reaches zero, so
	/// the trigger never fires while a map UI animation is running.
	/// </summary>
	IEnumerator SetAnimationTriggerCoroutine(string name)
	{
        yield return new WaitForEndOfFrame();

        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }
        SetAnimationTrigger(name);
    }

    private void SetAnimationTrigger(string name)
    {
        if (mAnimator)
        {
            mAnimator.SetTrigger(name);
        }
    }

	/// <summary>
	/// True when the seeds cover the price of the next level, Prices[UpgradeLevel].
	/// </summary>
	public bool CanUpgrade()
	{
		if(ProfileAssistant.main.RealLocalProfile["seed"] >= Prices[UpgradeLevel])
			return true;

		return false;
	}

	/// <summary>
	/// Charges the next level's price before incrementing, so upgrading from level 2 costs
	/// Prices[2], which is 200. The fill timer restarts, so progress at the new level starts empty,
	/// and reaching level 3 reports SecModernAllMines achievement progress.
	/// </summary>
	public void IncreaseUpgradingLevel()
	{
        ProfileAssistant.main.RealLocalProfile["seed"] -= Prices[UpgradeLevel];
        ItemCounter.RefreshAll();

		UpgradeLevel = Mathf.Min(3, UpgradeLevel + 1);

        StartCoroutine(SetAnimationTriggerCoroutine(MineAnimationStateNames.Show.ToString() + UpgradeLevel.ToString()));

		LastUpdateTime = DateTime.Now;

		UpdateProgress();

        TryShowUpgradeSign();

		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].UpgradeLevel = UpgradeLevel;
		ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].LastUpdateTime = LastUpdateTime;
		ProfileAssistant.main.SaveUserInventory();

		if(UpgradeLevel == 3)
		{
			string currMapName = ProfileAssistant.main.RealLocalProfile.CurrentMap.ToString();
			AchievAssistant.main.ChangeAchievState(achievGlobalTypes.WorldSecondary, 
			                                     achievTypes.SecModernAllMines, 
			                                     string.Empty, currMapName, 1);
		}
	}

	/// <summary>
	/// Accrued amount as a float, clamped to the level's reward count.
	/// </summary>
	float GetCollectedResourceCount()
	{
		float collectSpeed, collectPercent;
		return GetCollectedResources(out collectPercent, out collectSpeed);
    }

    float GetCollectedResourcePercent()
    {
        float collectSpeed, collectPercent;
        GetCollectedResources(out collectPercent, out collectSpeed);
        return collectPercent;
    }

    /// <summary>
    /// Returns the accrued amount and outputs its fraction of the reward count and an animation
    /// speed; all three are zero below level 1. With a reward count of 180 and a fill value of 360,
    /// 90 minutes give 45 and a percent of 0.25.
    /// </summary>
    float GetCollectedResources(out float collectPercent, out float collectSpeed)
    {
        collectPercent = 0f;
        collectSpeed = 0;
        if (UpgradeLevel < 1)
        {
            return 0;
        }

        int rewardCount = ProjectParameters.main.mineLevelRewardCounts[UpgradeLevel - 1];
        float fillingHours = (float)ProjectParameters.main.mineTimesFilling[UpgradeLevel - 1];

        float firstMineHoldDays = 111;
        float nextMineHoldDays = 9;
        // Speed equals (111 times the level plus 9 times (level minus 1)) divided by (fill value
        // times 3600); at level 2 the numerator is 231.
        float hoursForAll = firstMineHoldDays * UpgradeLevel + nextMineHoldDays * (UpgradeLevel - 1);
        float speed = hoursForAll / (fillingHours * 60 * 60);

        float minutes = (float)DateTime.Now.Subtract(LastUpdateTime).TotalMinutes;

        float resAdd = rewardCount / fillingHours * minutes;

        float resToDisplay = Mathf.Clamp(resAdd, 0, rewardCount);

        float percent = resToDisplay / rewardCount;

        collectSpeed = speed;
        collectPercent = percent;

        return resToDisplay;
    }

    /// <summary>
    /// Sets ProgressSpeed and, while the mine is not full, plays the level's Progress state on the
    /// Progress layer from a normalized time equal to the fill fraction, so a half-full mine starts
    /// mid-animation. Active stays true only until the mine is full.
    /// </summary>
    void UpdateProgress()
    {
        if (UpgradeLevel < 1)
        {
            return;
        }

        float collectSpeed, collectPercent;
        GetCollectedResources(out collectPercent, out collectSpeed);

        mAnimator.SetFloat("ProgressSpeed", collectSpeed);
        if (collectPercent < 1f)
        {
            mAnimator.Play("Progress" + UpgradeLevel, mAnimator.GetLayerIndex("Progress"), collectPercent);
        }

        mAnimator.SetBool("Active", collectPercent < 1f);
	}

	/// <summary>
	/// Closing the cloud also removes any queued MineTutorial map event.
	/// </summary>
	override protected void DialogCloudWasHidden(DialogCloud dialog)
	{
        base.DialogCloudWasHidden(dialog);

        MapEventAssistant.main.RemoveEvent(MapEventNames.MineTutorial, true);
	}

	void StartResourceCounter()
	{
		if(UpgradeLevel > 0)
		{
		}
	}

	/// <summary>
	/// After the first collected reward, queues tutorial step 0 and then a ShowCurrentLevel event
	/// that pans back to the current level's path-0 button; if the tutorial cannot be shown,
	/// nothing is queued. With any other count, the reward cloud is queued instead.
	/// </summary>
	public override void AddEvent_ShowRewardDialogCloud()
	{
		if(collectedRewardsOnLevels.Count == 1)
		{
			CallMapTutorial cmt = GetComponent<CallMapTutorial>();
			if(cmt && cmt.CanShowTutorial(0))
			{
				MapEventAssistant.main.AddEvent(MapEventNames.MineTutorial, () =>
				{
					LevelMap.main.GoToTarget(transform, -1, (trMineTut) =>
                    {
						// Tutorial availability is checked again when the event actually runs.
						CallMapTutorial cmtut = GetComponent<CallMapTutorial>();
						if(cmtut && cmtut.CanShowTutorial(0))
							cmtut.OpenMapObjTutorial(0);
					});
				}, 0, true);

				MapEventAssistant.main.AddEvent(MapEventNames.ShowCurrentLevel, (param) =>
				{
					LevelButton lb = LevelMap.main.levelButtons.Find(x => 
						x.path == 0 && x.levelNumber == ProfileAssistant.main.RealLocalProfile.current_level);

					// Global interaction stays off during the pan and is restored, with the event
					// removed, once the camera reaches the button.
					ZXInteraction.SetGlobalInteraction(false);
					LevelMap.main.GoToTarget(lb.transform, -1, (tr) =>
                    {
						MapEventAssistant.main.RemoveEvent(MapEventNames.ShowCurrentLevel, true);
						ZXInteraction.SetGlobalInteraction(true);
					});
				}, 10, true,false, true, true);
			}
		}
		else
		{
			MapEventAssistant.main.AddEvent(MapEventNames.ShowRewardDialogCloud, ShowRewardDialogCloud, 0, null, true);
		}
	}

    /// <summary>
    /// Level 3 is the cap, so no upgrade sign appears there.
    /// </summary>
    void TryShowUpgradeSign()
    {
        if (UpgradeLevel < 3)
        {
            ShowUpgradeSign();
        }
    }

    public void ShowUpgradeSign()
    {
        if (mUpgradeSignAnimator)
        {
            StartCoroutine(ShowUpgradeSignCoriutine());   
        }        
    }

    /// <summary>
    /// Waits for map UI animations, then fires Show only from a state tagged Hide or Invisible, so
    /// a sign that is already showing is not replayed.
    /// </summary>
    IEnumerator ShowUpgradeSignCoriutine()
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        var state = mUpgradeSignAnimator.GetCurrentAnimatorStateInfo(0);

        if (state.IsTag("Hide") || state.IsTag("Invisible"))
        {
            mUpgradeSignAnimator.SetTrigger("Show");
        }
    }

    /// <summary>
    /// Fires Hide only from a state tagged Active.
    /// </summary>
    void HideUpgradeSign()
    {
        if (mUpgradeSignAnimator)
        {
            if (mUpgradeSignAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Active"))
            {
                mUpgradeSignAnimator.SetTrigger("Hide");
            }
        }
    }

    /// <summary>
    /// The resource sign appears only once the mine is full.
    /// </summary>
    void TryShowResourceSign()
    {
        if (GetCollectedResourcePercent() >= 1f)
        {
            ShowResourceSign();
        }
    }

    public void ShowResourceSign()
    {
        if (mResourceSignAnimator)
        {
            StartCoroutine(ShowResourceSignCoroutine());;    
        }
    }

    /// <summary>
    /// Waits for map UI animations, then fires Show only from a state tagged Hide or Invisible, so
    /// a sign that is already showing is not replayed.
    /// </summary>
    IEnumerator ShowResourceSignCoroutine()
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        var state = mResourceSignAnimator.GetCurrentAnimatorStateInfo(0);

        if (state.IsTag("Hide") || state.IsTag("Invisible"))
        {
            mResourceSignAnimator.SetTrigger("Show");
        }
    }

    void HideResourceSign()
    {
        if (mResourceSignAnimator)
        {
            if (mResourceSignAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Active"))
            {
                mResourceSignAnimator.SetTrigger("Hide");
            }
        }
    }

    /// <summary>
    /// True once at least one whole unit has accrued, the same point at which OnClick collects
    /// instead of opening the upgrade page.
    /// </summary>
    public bool CanTakeResources()
    {
        return GetCollectedResourceCount() >= 1f;
    }
}
