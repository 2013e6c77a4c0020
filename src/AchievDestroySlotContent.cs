/*
 * Counts destroyed slot contents, capped at the sum of all tiers, and works out the claimable tier
 * from that count. SetNewData adds the increment, stores the count in currState and calls Check,
 * which sets NeedTakeCup from the isRewardToken flags.
 */
using Newtonsoft.Json;
using UnityEngine;

public class AchievDestroySlotContent : AchievBase
{
    private int destroingQ;

    /// <summary>
    /// The first unclaimed tier whose running total (aimArray[0] through aimArray[i]) is met wins,
    /// and its index is returned 1-based. The result is -1 only when the leading claimed flags span
    /// the whole array.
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

                if (destroingQ >= ResAim && isRewardToken[i] == false)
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
        int destroyed = System.Convert.ToInt32(param);

        return SetNewData(destroyed);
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

            // With aims {3,7} the cap is 10: 8 plus 5 stores 10, and 8 plus 1 stores 9.
            if (destroingQ + System.Convert.ToInt32(param) >= finalAim)
            {
                destroingQ = finalAim;
            }
            else
            {
                destroingQ = destroingQ + System.Convert.ToInt32(param);
            }

            currState = destroingQ;

            return Check();
        }
        else
        {
            // A null param logs and returns 0 without touching the count or NeedTakeCup.
            Debug.Log("AchievBooster param == null");
            return 0;
        }
    }
    protected override int GetUsageQ()
    {
        return destroingQ;
    }
}
