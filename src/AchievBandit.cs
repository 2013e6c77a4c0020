/*
 * Tracks a capped running count of uses and turns it into the reward tier that can be claimed
 * next. initFromJsonObj converts the saved value and passes it to SetNewData, which adds it, caps
 * it, copies it to currState and calls Check. Check then reads the isRewardToken flags and the
 * requirement.aimArray tiers to set NeedTakeCup.
 */
using Newtonsoft.Json;
using UnityEngine;

public class AchievBandit : AchievBase
{
    private int useBandit;

    /// <summary>
    /// Returns -1 when the leading claimed flags cover all of isRewardToken. Otherwise it returns
    /// the 1-based index of the first unclaimed tier whose cumulative target is met. With aimArray
    /// {5,10,20} the targets are 5, 15 and 35, so 16 uses with flags {true,false,false} give 2.
    /// </summary>
    public override int Check()
    {
        int rewardedSteps = 0;

        for (int i = 0; i < isRewardToken.Length; i++)
        {
            if (isRewardToken[i])
            {
                rewardedSteps++;
            }
            else
            {
                break;
            }
        }

        if (rewardedSteps == isRewardToken.Length)
        {
            NeedTakeCup = -1;
        }
        else
        {
            // No step reached and unclaimed leaves nothing to take.
            NeedTakeCup = 0;
            for (int i = 0; i < requirement.aimArray.Length; i++)
            {
                int ResAim = requirement.aimArray[i];

                for (int x = i - 1; x >= 0; x--)
                {
                    ResAim = ResAim + requirement.aimArray[x];
                }

                if (useBandit >= ResAim && isRewardToken[i] == false)
                {
                    NeedTakeCup = i + 1;
                    break;
                }
            }
        }

        return NeedTakeCup;
    }

    public override int initFromJsonObj(object param)
    {
        int uses = System.Convert.ToInt32(param);

        return SetNewData(uses);
    }

    public override int SetNewData(object param)
    {
        if (param != null)
        {
            int finalAim = 0;

            for (int i = requirement.aimArray.Length - 1; i >= 0; i--)
            {
                finalAim = finalAim + requirement.aimArray[i];
            }

            // The cap is the sum of all tiers: aims {5,10,20} give 35, so 30 plus 10 stores 35.
            if(useBandit + System.Convert.ToInt32(param) >= finalAim)
            {
                useBandit = finalAim;
            }
            else
            {
                useBandit = useBandit + System.Convert.ToInt32(param);
            }

            currState = useBandit;

            return Check();
        }
        else
        {
            Debug.Log("AchievBandit param == null");
            return 0;
        }
    }

    protected override int GetUsageQ()
    {
        return useBandit;
    }
}
