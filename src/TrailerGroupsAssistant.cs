/*
 * Keeps a static registry of trailer groups, each covering the levels described by a range string,
 * and picks a group for a level profile. Lookup first tries the profile's group name, then scans
 * the list in order for the first group whose LevelsRange contains the profile's path and level.
 * MixMessage and TrailerItemInfo are plain data holders; TrailerItemInfo is serializable and Clone
 * copies it shallowly.
 */
using System.Collections.Generic;
using UnityEngine;

public class MixMessage
{
    public Chip Secondary;
    public string EffectKey;
    public Chip ChipFrom;
    public Chip ChipTo;
}

public class TrailerGroupsAssistant : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; Exists also needs a non-empty list.
    /// </summary>
    public static TrailerGroupsAssistant main;
    public List<TrailerGroupItemInfo> TrailerGroupInfoList;
    public int percentOnField = 50;

    void Awake()
    {
        main = this;
    }

    public void InitGroups()
    {
        if (TrailerGroupInfoList == null)
        {
            TrailerGroupInfoList = new List<TrailerGroupItemInfo>();
        }
    }

    public TrailerGroupItemInfo GetSubChipGroupByLevel(int path, int levelNumber)
    {
        foreach (TrailerGroupItemInfo item in TrailerGroupInfoList)
        {
            if (HasLevel(path, levelNumber, item.LevelsRange)) return item;
        }
        // No group matched, so the error is logged and callers receive null.
        Debug.LogErrorFormat("Нет группы подфишек для уровня в настройках бери панели for path {0} levelID {1}", path, levelNumber);

        return null;
    }

    public TrailerGroupItemInfo GetGroupByName(string inputName)
    {
        return TrailerGroupInfoList.Find(x => x.Name == inputName);
    }

    public TrailerGroupItemInfo GetGroupForLevelProfile(LevelProfile levelProfile)
    {
        // A name match wins even if a range group would also match; the range scan only runs when
        // no name matches.
        TrailerGroupItemInfo groupInfo = GetGroupByName(levelProfile.SubChipGroupName);

        if (groupInfo == null)
        {
            groupInfo = GetSubChipGroupByLevel(levelProfile.path, levelProfile.levelNumber);
        }

        return groupInfo;
    }

    private bool HasLevel(int path, int levelNumber, string levelsRange)
    {
        levelsRange.Replace(" ", string.Empty);
        // Entries are comma-separated, each a single bound or "start-end"; a bound is
        // "path.level", or a bare level meaning path 0.
        var levelsArr = levelsRange.Split(',');
        foreach (string range in levelsArr)
        {
            var rangesArr = range.Split('-');
            int numStart = 0;
            int numFinish = 0;
            int rangesIndex = 0;
            foreach (string bound in rangesArr)
            {
                var levelArr = bound.Split('.');
                int pathCurr = 0;
                int levelCurr = 0;
                if (levelArr.Length == 2)
                {
                    pathCurr = int.Parse(levelArr[0]);
                    levelCurr = int.Parse(levelArr[1]);
                }
                else if (levelArr.Length == 1)
                {
                    pathCurr = 0;
                    levelCurr = int.Parse(levelArr[0]);
                }

                if (rangesIndex == 0)
                {
                    numStart = levelCurr;
                }
                else
                {
                    numFinish = levelCurr;
                }

                // End levels match by equality and inner levels by the open interval. E.g.
                // "1.5-1.10" with path 1, level 7: the first bound sets numStart to 5 and fails;
                // the second sets numFinish to 10, and 5 < 7 < 10 matches. The path is compared
                // with the bound currently being read.
                var levelMatches = (levelNumber == levelCurr) || (levelNumber > numStart && levelNumber < numFinish);
                if (path == pathCurr && levelMatches)
                {
                    return true;
                }
                // A single-bound entry keeps numFinish at 0, so only the equality test can match
                // it.
                if (rangesArr.Length == 1)
                {
                    continue;
                }
                rangesIndex++;
            }
        }
        return false;
    }

    public static bool Exists { get { return main != null && main.TrailerGroupInfoList != null && main.TrailerGroupInfoList.Count > 0; } }
}

[System.Serializable]
public class TrailerItemInfo
{
    public string ItemId;
    public int FieldPortion;

    public TrailerItemInfo()
    {
        ItemId = "Empty";
        FieldPortion = 0;
    }

    public TrailerItemInfo(string name, int percent)
    {
        ItemId = name;
        FieldPortion = percent;
    }

    public TrailerItemInfo Clone()
    {
        return (TrailerItemInfo)MemberwiseClone();
    }

    public override string ToString()
    {
        return string.Format("[TrailerItemInfo] name - {0}, percent - {1}", ItemId, FieldPortion);
    }
}
