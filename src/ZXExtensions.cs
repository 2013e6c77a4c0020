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
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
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
}
