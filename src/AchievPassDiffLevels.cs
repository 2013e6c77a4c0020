/*
 * Counts the local profile's levels that have a stage above zero and turns that count into the
 * next cup to claim. SetNewData refreshes the count, clamps it, stores it as currState and then
 * calls Check. Check sets NeedTakeCup to -1 once the tokens are all taken. Otherwise it sets a
 * 1-based tier whose cumulative aim is met but whose token is unclaimed, or 0.
 */
using System.Linq;
using UnityEngine;

public class AchievPassDiffLevels : AchievBase
{
    private int passLevelsQ;
    public override int Check()
    {
        var levelsDiff = ProfileAssistant.main.local_profile.levels.container;
        passLevelsQ = levelsDiff.Count > 0 ? levelsDiff.Values.Count(x => x.Stage > 0) : 0;

        int HowMuchTokensTaken = 0;
        // Counts only the leading run of taken tokens; the loop stops at the first untaken one.
        for (int i = 0; i < isRewardToken.Length; i++)
            if (isRewardToken[i])
                HowMuchTokensTaken++;
            else
                break;

        if (HowMuchTokensTaken == isRewardToken.Length)
        {
            NeedTakeCup = -1;
            return NeedTakeCup;
        }

        // No stage reached and unclaimed leaves nothing to take.
        NeedTakeCup = 0;
        for (int i = 0; i < requirement.aimArray.Length; i++)
        {
            int toComp = requirement.aimArray[i];
            // Tiers are cumulative: with aimArray {5,10,20}, tier 2 needs 15 passed levels and
            // tier 3 needs 35.
            for (int j = i - 1; j >= 0; j--)
                toComp += requirement.aimArray[j];

            if (passLevelsQ >= toComp && !isRewardToken[i])
            {
                NeedTakeCup = i + 1;
                break;
            }
        }

        return NeedTakeCup;
    }

    public override int initFromJsonObj(object param)
    {
        return 0;
    }

    public override int SetNewData(object param)
    {
        passLevelsQ = ProfileAssistant.main.local_profile.levels.container.Values.Count(x => x.Stage > 0);
        int maxAim = 0;
        for (int i = requirement.aimArray.Length - 1; i >= 0; i--)
        {
            maxAim += requirement.aimArray[i];
        }
        // Clamp so progress never exceeds the sum of all aims; 40 passed levels with aims summing
        // to 35 stores 35.
        if (passLevelsQ >= maxAim)
        {
            passLevelsQ = maxAim;
        }
        currState = passLevelsQ;
        return Check();
    }

    protected override int GetUsageQ()
    {
        return passLevelsQ;
    }
}
