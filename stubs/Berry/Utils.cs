// Working replacement for the Berry utility library (Berry.Utils): random picks, waiting helpers
// for coroutines, field directions and easing functions.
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

        /// <summary>Waits until the condition holds, checking it every delay seconds (else every frame).</summary>
        public static IEnumerator WaitFor(Func<bool> condition, float delay = 0f)
        {
            while (!condition())
                yield return new WaitForSeconds(delay);
        }

        public static readonly Side[] allSides = { Side.Top, Side.Bottom, Side.Right, Side.Left };

        /// <summary>The coordinate step toward the side; y grows upward.</summary>
        public static int2 SideOffset(Side side)
        {
            switch (side)
            {
                case Side.Top: return new int2(0, 1);
                case Side.Bottom: return new int2(0, -1);
                case Side.Right: return new int2(1, 0);
                case Side.Left: return new int2(-1, 0);
                default: return new int2(0, 0);
            }
        }

        public static Side MirrorSide(Side side)
        {
            switch (side)
            {
                case Side.Top: return Side.Bottom;
                case Side.Bottom: return Side.Top;
                case Side.Right: return Side.Left;
                case Side.Left: return Side.Right;
                default: return Side.Null;
            }
        }

        /// <summary>Degrees counterclockwise from the right.</summary>
        public static float SideToAngle(Side side)
        {
            switch (side)
            {
                case Side.Top: return 90f;
                case Side.Left: return 180f;
                case Side.Bottom: return 270f;
                default: return 0f;
            }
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
