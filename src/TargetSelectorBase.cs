using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the slots an object or booster may act on.
/// </summary>
public class TargetSelectorBase : MonoBehaviour
{
    [Serializable]
    public class Settings
    {
        // Object names never picked.
        public List<string> IgnoreList = new List<string>();
        // At most this many slots are picked; 0 for no limit.
        public int MaxCount;
    }

    public Settings SearchSettings = new Settings();

    /// <summary>
    /// The slots, other than from and the excluded, whose top object may be picked, in random order,
    /// at most MaxCount of them.
    /// </summary>
    public virtual List<Slot> FindSlots(Slot from = null, List<Slot> exclude = null)
    {
        return Slot.all.Values
            .Where(x => x != from && (exclude == null || !exclude.Contains(x)))
            .Where(x => x.GetTopFieldObject() && !SearchSettings.IgnoreList.Contains(x.GetTopFieldObject().ObjectName) && CanSelectObject(null, x.GetTopFieldObject(), true))
            .OrderBy(x => UnityEngine.Random.value)
            .Take(SearchSettings.MaxCount > 0 ? SearchSettings.MaxCount : int.MaxValue)
            .ToList();
    }

    /// <summary>
    /// Whether an object may be picked: not already going, and destroyable when destroyableOnly.
    /// </summary>
    public static bool CanSelectObject(string by, FieldObject obj, bool destroyableOnly)
    {
        return obj && !obj.destroying && (!destroyableOnly || obj.Destroyable);
    }
}
