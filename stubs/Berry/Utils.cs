// Working replacement for the Berry utility library (Berry.Utils): random picks, deep child lookup,
// waiting helpers for coroutines and easing functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

namespace Berry.Utils
{
    public static class Utils
    {
        public static T GetRandom<T>(this ICollection<T> collection)
        {
            if (collection == null || collection.Count == 0)
                return default(T);
            return collection.ElementAt(UnityEngine.Random.Range(0, collection.Count));
        }

        /// <summary>Searches the whole hierarchy below the transform, breadth first, for a child of that name.</summary>
        public static Transform FindDeepChild(this Transform parent, string name, bool includeInactive = false)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                foreach (Transform child in current)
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

        /// <summary>Waits until the condition holds, checking it every delay seconds.</summary>
        public static IEnumerator WaitFor(Func<bool> condition, float delay)
        {
            while (!condition())
                yield return new WaitForSeconds(delay);
        }

        public static IEnumerator<float> WaitForAction(Func<bool> condition, float delay)
        {
            while (!condition())
                yield return Timing.WaitForSeconds(delay);
        }
    }

    public static class EasingFunctions
    {
        public static float easeOutCubic(float t)
        {
            t -= 1f;
            return t * t * t + 1f;
        }

        public static float easeBackOut(float t)
        {
            const float s = 1.70158f;
            t -= 1f;
            return t * t * ((s + 1f) * t + s) + 1f;
        }
    }
}
