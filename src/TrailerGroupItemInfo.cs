using System;
using System.Collections.Generic;

/// <summary>
/// A named group of trailers (sub-chips) and the levels that use it.
/// </summary>
[Serializable]
public class TrailerGroupItemInfo
{
    public string Name;
    // Levels as "path.level" or "level", single or "start-end", comma separated.
    public string LevelsRange = string.Empty;
    public List<TrailerItemInfo> TrailerItemInfoArray = new List<TrailerItemInfo>();

    public bool Exists(string itemId)
    {
        return TrailerItemInfoArray.Exists(x => x.ItemId == itemId);
    }
}
