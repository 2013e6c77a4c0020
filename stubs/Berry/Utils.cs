// Working replacement for the Berry utility library (Berry.Utils): random picks, waiting helpers
// for coroutines and easing functions.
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
