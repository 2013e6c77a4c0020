/*
 * Adds up mine harvests into a capped total and maps that total to the claimable reward tier. The
 * file also declares PassMapData, a plain holder of three integer counts. Data flows from
 * initFromJsonObj to SetNewData to Check, and Check writes NeedTakeCup for callers to read.
 */
using Newtonsoft.Json;
using UnityEngine;

public class AchievGetMineResources : AchievBase
{
    private int harvestQ;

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

                // A reached tier that is already claimed is skipped, and the scan moves on to the
                // next one. With aims {10,10}, a harvest of 25 and flags {true,false}, NeedTakeCup
                // becomes 2.
                if (harvestQ >= ResAim && isRewardToken[i] == false)
                {
                    NeedTakeCup = i+1;
                    break;
                }
            }
        }

        return NeedTakeCup;
    }


    public override int initFromJsonObj(object param)
    {
        // Convert.ToInt32 returns 0 for null, so calls from here never take SetNewData's null
        // branch.
        int harvest = System.Convert.ToInt32(param);

        return SetNewData(harvest);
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

            // Negative input lowers the total; only the upper bound is enforced.
            if (harvestQ + System.Convert.ToInt32(param) >= finalAim)
            {
                harvestQ = finalAim;
            }
            else
            {
                harvestQ = harvestQ + System.Convert.ToInt32(param);
            }

            currState = harvestQ;

            return Check();
        }
        else
        {
            Debug.Log("Achiev param == null");
            return 0;
        }
    }

    protected override int GetUsageQ()
    {
        return harvestQ;
    }
}
/// <summary>
/// Three auto-properties with no behaviour of their own.
/// </summary>
public class PassMapData
{
    public int mapQ { get; set; }
    public int totalQ { get; set; }
    public int passedQ { get; set; }
}
