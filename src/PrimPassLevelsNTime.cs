/*
 * Achievement that counts how many levels of one world the player has passed at stage QToPass or
 * higher and grants its reward once all of them are passed. UpdateStatus recounts against the
 * level buttons in the map and the local profile, and Check, SetNewData and
 * GetCupCompletionPercent each call it first so they read fresh counts. NeedTakeCup carries the
 * state: 3 means the reward is ready, and -1 means it has been taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PrimPassLevelsNTime : AchievBase
{
    protected int QToPass = 1;

    protected int passLevelsQ;

    protected int totalLevQ;

    public PrimPassLevelsNTime(int quantityPass)
    {
        QToPass = quantityPass;
    }

    public virtual void UpdateStatus()
    {
        int worldId = Convert.ToInt32(requirement.map);
        List<LevelButton> worldLevels = (from x in LevelMap.main.GetComponentsInChildren<LevelButton>(true)
                              where x.path == 0 && x.GetComponentInParent<MapLocation>(true).world == worldId
                              select x).ToList();
        // A profile entry counts only if its stage reaches QToPass and its key matches one of this
        // world's level buttons.
        passLevelsQ = ProfileAssistant.main.local_profile.levels.container.Count((KeyValuePair<int, LevelInfo> x) => x.Value.Stage >= QToPass && worldLevels.Exists(lvl => lvl.level == x.Key));
        totalLevQ = worldLevels.Count;
    }

    public override int Check()
    {
        UpdateStatus();
        int currTokenCount = 0;
        // Counts only the leading run of taken tokens; an empty token array counts as all taken.
        for (int i = 0; i < isRewardToken.Length; i++)
        {
            if (isRewardToken[i])
            {
                currTokenCount++;
            }
            else
            {
                break;
            }
        }
        if (currTokenCount == isRewardToken.Length)
        {
            NeedTakeCup = -1;
        }
        else if (totalLevQ > 0 && passLevelsQ >= totalLevQ)
        {
            NeedTakeCup = 3;
        }
        return NeedTakeCup;
    }

    public override void TakeReward(GameObject rewardicon, Button closeBtn, int globalRewardValue = 0)
    {
        mCloseButton = closeBtn;
        if (NeedTakeCup > 0)
        {
            EnableCloseButton(false);
            for (int i = 0; i < isRewardToken.Length; i++)
            {
                isRewardToken[i] = true;
            }
            WinGold(rewardicon, globalRewardValue);
            // A ready reward (3) moves to taken (-1); any other positive value resets to 0.
            NeedTakeCup = ((NeedTakeCup == 3) ? (-1) : 0);
        }
    }

    public override int initFromJsonObj(object param)
    {
        int passed = Convert.ToInt32(param);
        // The parsed value is passed on, but SetNewData derives its state from UpdateStatus.
        return SetNewData(passed);
    }

    public override int SetNewData(object param)
    {
        UpdateStatus();
        // Caps the passed count at the world total before it is stored in currState.
        if (passLevelsQ >= totalLevQ)
        {
            passLevelsQ = totalLevQ;
        }
        currState = passLevelsQ;
        return Check();
    }

    public override float GetCupCompletionPercent()
    {
        UpdateStatus();
        float percent;
        if (NeedTakeCup == 0)
        {
            for (int i = 0; i < isRewardToken.Length; i++)
            {
                if (!isRewardToken[i])
                {
                    int need = totalLevQ;
                    float curr = passLevelsQ;
                    // For example, 6 of 24 levels gives 25; a world with 0 levels gives NaN from
                    // the 0/0 float division.
                    percent = curr * 100f / need;
                    return percent;
                }
            }
        }
        if (NeedTakeCup == -1 || NeedTakeCup > 0)
        {
            return 100f;
        }
        return 0f;
    }

    public override int GetCupProgressInOneDigit()
    {
        return passLevelsQ;
    }

    public override string GetCupCompletionText()
    {
        return $"{passLevelsQ} / {totalLevQ}";
    }

    protected override int GetUsageQForCupByInd(int ind, int usageQ)
    {
        // Has no per-index usage and always returns 0.
        return 0;
    }
}
