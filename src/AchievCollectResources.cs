/*
 * Tracks three resource counters, keyed by lower-cased BuildingResourceType names, and reaches a
 * tier only when every counter reaches it. initFromJsonObj parses a JSON object into a
 * string-to-int dictionary and hands it to SetNewData. SetNewData adds it onto resourcesQ, caps
 * the result, copies it to currState and calls Check. Progress is the smallest counter, so the
 * slowest resource decides.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievCollectResources : AchievBase
{
    /// <summary>
    /// Keys are compared case-sensitively, so incoming keys must be lower-case to count; SumOfDict
    /// drops any other key.
    /// </summary>
    public Dictionary<string, int> resourcesQ = new Dictionary<string, int>()
    {
        { BuildingResourceType.Wood.ToString().ToLower(), 0 },
        { BuildingResourceType.Mana.ToString().ToLower(), 0 },
        { BuildingResourceType.Gem.ToString().ToLower(), 0 }
    };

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

                // This is the same cumulative-tier scan as the single-count achievements, but a
                // tier counts as reached only if all three counters meet it.
                if (CompareResult(ResAim, resourcesQ) && isRewardToken[i] == false)
                {
                    NeedTakeCup = i + 1;
                    break;
                }
            }
        }

        return NeedTakeCup;
    }

    /// <summary>
    /// Returns true unless some value is below digitToCompare; an empty dictionary yields true.
    /// </summary>
    private bool CompareResult(int digitToCompare, Dictionary<string, int> dictToCompare)
    {
        bool result = true;

        foreach(var essence in dictToCompare)
        {
            if(essence.Value < digitToCompare)
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// The result has exactly the keys of first; keys found only in second are discarded, and keys
    /// missing from second count as 0.
    /// </summary>
    private Dictionary<string, int> SumOfDict(Dictionary<string, int> first, Dictionary<string, int> second)
    {
        Dictionary<string, int> result = new Dictionary<string, int>();

        foreach (var ess in first)
        {
            int secondValue = 0;

            if (second.ContainsKey(ess.Key))
            {
                secondValue = second[ess.Key];
            }
            
            result.Add(ess.Key, ess.Value + secondValue);
        }
       
        return result;
    }

    public override int initFromJsonObj(object param)
    {
        Dictionary<string, int> jsonDict;

        if (param != null)
        {
            jsonDict = JsonConvert.DeserializeObject<Dictionary<string, int>>(param.ToString());
        }
        else
        {
            // A null param becomes an empty dictionary, which adds nothing but still re-runs
            // Check.
            jsonDict = new Dictionary<string, int>();
        }

        return SetNewData(jsonDict);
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

            // The counters clamp to the final aim only once every summed counter reaches it.
            // Otherwise the plain sum is kept, so a single counter may go past it: with final aim
            // 35, {30,10,0} plus {10,0,0} stays {40,10,0}.
            if(CompareResult(finalAim, SumOfDict(resourcesQ, (Dictionary<string, int>)param)))
            {
                resourcesQ = GetFinalAimDict(finalAim);
            }
            else
            {
                resourcesQ = SumOfDict(resourcesQ, (Dictionary<string, int>)param);
            }

            currState = resourcesQ;

            return Check();
        }
        else
        {
            Debug.Log("AchievBooster param == null");
            return 0;
        }
    }

    private Dictionary<string,int> GetFinalAimDict(int finalAim)
    {
        Dictionary<string, int> result = new Dictionary<string, int>();

        foreach (var essence in resourcesQ)
        {
            result.Add(essence.Key, finalAim);
        }

        return result;
    }

    protected override int GetUsageQ()
    {
        // Returns the lowest of the three values; for example, {40,10,0} reports 0.
        return resourcesQ.Values.Min();
    }
}
