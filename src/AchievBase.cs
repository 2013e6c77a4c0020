/*
 * Tracks a three-tier cup achievement: aimArray holds each tier's increment, isRewardToken marks
 * claimed tiers, and NeedTakeCup flags a claimable tier. Progress and text methods derive the
 * current tier's count from GetUsageQ. TakeReward credits seed gold through WinGold and keeps the
 * close button locked until the reward flyer finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AchievBase
{
	[Serializable]
	public class AchieveRequirements
	{
		public achievGlobalTypes globalType;
		public achievTypes type;
		public string stringID = string.Empty;
		public string typeParam = string.Empty;
		public string map = string.Empty;
		public string title = string.Empty;
		public string description = string.Empty;
		public int[] aimArray = new int[3];

		public AchieveRequirements()
		{
		}

		public void CreateStringId()
		{
			// Joins the four parts with underscores, so an empty typeParam and map leave trailing
			// separators, e.g. "A_B__".
			stringID = string.Format("{0}_{1}_{2}_{3}",
				globalType.ToString(),
				type.ToString(),
				typeParam,
				map);
		}
	}

	public AchieveRequirements requirement = new AchieveRequirements();
	public object currState;
	/// <summary>
	/// 1-based index of the cup waiting to be claimed, 0 when none is pending, -1 once the third is
	/// claimed.
	/// </summary>
	public int NeedTakeCup;
	protected Button mCloseButton;
	public bool[] isRewardToken = new bool[3];

	public AchievBase()
	{
	}


	protected virtual int GetUsageQ()
	{
		return default(int);
	}

	public virtual int Check()
	{
		return default(int);
	}

	public virtual int initFromJsonObj(object param)
	{
		return default(int);
	}

	public virtual int SetNewData(object param)
	{
		return default(int);
	}

	public virtual void TakeReward(GameObject rewardicon, Button closeBtn,int globalRewardValue = 0)
	{
		// Stored first because WinGold's completion callback re-enables this button.
		mCloseButton = closeBtn;
		if (NeedTakeCup > 0)
		{
			this.EnableCloseButton(false);
			isRewardToken[NeedTakeCup - 1] = true;
			// WorldPrimary achievements use the caller's value; the others take the local reward
			// for the tier, e.g. NeedTakeCup 2 reads localRewards[1].
			int reward = (requirement.globalType==achievGlobalTypes.WorldPrimary)? globalRewardValue: AchievAssistant.main.localRewards[NeedTakeCup - 1];
			this.WinGold(rewardicon, reward);						
			// Claiming the third cup ends the chain with -1; earlier cups reset to 0 so the next
			// tier is tracked.
			NeedTakeCup = (NeedTakeCup == 3) ? -1 : 0;
		}
	}
	
	 public virtual int GetCupProgressInOneDigit()
	{
		int resultInOneDigit = 0; 
		if (NeedTakeCup == 0)
		{
			for (int i = 0; i < isRewardToken.Length; i++)
			{
				// The first unclaimed tier is the current one, and its count excludes the aims of
				// earlier tiers.
				if (!isRewardToken[i])
				{
					 int aim = requirement.aimArray[i];
					 int q = GetUsageQForCupByInd(i, GetUsageQ());
                    resultInOneDigit = q ;
                    return resultInOneDigit;
				}
			}
		}
		else if (NeedTakeCup == -1)
		{
			resultInOneDigit = requirement.aimArray[requirement.aimArray.Length -1];
		}
		else if (NeedTakeCup > 0)
			resultInOneDigit = requirement.aimArray[NeedTakeCup - 1];
		return resultInOneDigit;

	}

	  public virtual float GetCupCompletionPercent()
    {
        if (NeedTakeCup == 0)
        {
            for (int i = 0; i < isRewardToken.Length; i++)
            {
                if (!isRewardToken[i])
                {
                    int aim = requirement.aimArray[i];
                        int q = GetUsageQForCupByInd(i, GetUsageQ());
                    // Integer arithmetic truncates before the float conversion: 5*100/30 gives 16,
                    // not 16.67.
                    float percents = q * 100 / aim;

                    return percents;
                }
            }
        }
        else if ((NeedTakeCup == -1) || (NeedTakeCup > 0))
        {
            return 100;
        }

        return 0;
    }

      /// <summary>
      /// Subtracts the aims of every tier below ind; e.g. aims {10,20,30}, usageQ 35 and ind 2 give
      /// 35-30=5.
      /// </summary>
      protected virtual int GetUsageQForCupByInd(int ind, int usageQ)
        {
            int s = 0;
            for (int i = ind - 1; i >= 0; i--)
            {
                s += requirement.aimArray[i];
            }
            int q = usageQ - s;
            return q;
        }

	public virtual string GetCupCompletionText()
	{
		int aim = 0;
		if (NeedTakeCup == 0)
		{
			for (int i = 0; i < isRewardToken.Length; i++)
			{
				if (!isRewardToken[i])
				{
					aim = requirement.aimArray[i];
					break;
				}
			}
		}
		// If every token is set while NeedTakeCup is 0, aim stays 0.
		if (NeedTakeCup == -1)
		{
			aim = requirement.aimArray[requirement.aimArray.Length - 1] ;
		}
		else if (NeedTakeCup > 0)
		{
			aim = requirement.aimArray[NeedTakeCup - 1];
		}
		return string.Format("{0} / {1}", GetCupProgressInOneDigit(), aim);
	}

	public void WinGold(GameObject rewardIcon, int inventoryValue)
	{
		// The profile is saved right after crediting, before the flyer animation runs.
		ProfileAssistant.main.RealLocalProfile["seed"] += inventoryValue;
		UserProfileUtils.WriteLocalProfileOnDevice();
		FlyerHelper.LaunchHangingFromTemplate(new IconFlyerData
		{
			key = "seed",
			startPos = rewardIcon.transform.position,
			itemCount = inventoryValue
		},
		null,
		 null,
		() =>
		{			
			this.EnableCloseButton(true);
			
		});
	}

	protected void EnableCloseButton(bool enable)
	{
		// Relies on mCloseButton, which only TakeReward assigns.
		this.mCloseButton.interactable = enable;
	}

	public virtual bool isStemTextIsActive()
	{
		return true;
	}

}
