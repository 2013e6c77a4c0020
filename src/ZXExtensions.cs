/*
 * Transform and GameObject helpers for searching and switching child hierarchies, plus a short
 * clock format for TimeSpan.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ZXExtensions
{
    /// <summary>
    /// Searches the whole hierarchy below the transform, breadth first, for a child of that name.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name, bool includeInactive = false)
    {
        var queue = new Queue<Transform>();
        // Only descendants are tested, never the parent; a near child is found before a deeper one
        // with the same name.
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
                // A skipped inactive child is never enqueued, so nothing under it is searched
                // either.
                if (!includeInactive && !child.gameObject.activeSelf)
                    continue;
                if (child.name == name)
                    return child;
                queue.Enqueue(child);
            }
        }
        return null;
    }

    public static void ActivateAllChilds(this Transform parent, bool active)
    {
        foreach (Transform child in parent)
            child.gameObject.SetActive(active);
    }

    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform)
            child.gameObject.SetLayerRecursively(layer);
    }

    /// <summary>
    /// "h:mm:ss" from an hour on, else "mm:ss".
    /// </summary>
    public static string ToShortString(this System.TimeSpan span)
    {
        // Example: 1 h 5 min 7 s gives "1:05:07" and 90 s gives "01:30"; 26 hours show as "26:"
        // followed by minutes and seconds.
        return span.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds) : string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
    }
}
