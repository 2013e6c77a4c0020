// Working replacement for MEC (More Effective Coroutines): float coroutines that run to their first
// yield at once, then once a frame on the engine's loop; seconds, waiting on other coroutines,
// CancelWith, tags and layers, pause, resume and kill.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle : IEquatable<CoroutineHandle>
    {
        internal readonly int m_Id;

        internal CoroutineHandle(int id)
        {
            m_Id = id;
        }

        public bool Equals(CoroutineHandle other)
        {
            return m_Id == other.m_Id;
        }

        public override bool Equals(object other)
        {
            return other is CoroutineHandle h && Equals(h);
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public static bool operator ==(CoroutineHandle a, CoroutineHandle b)
        {
            return a.m_Id == b.m_Id;
        }

        public static bool operator !=(CoroutineHandle a, CoroutineHandle b)
        {
            return a.m_Id != b.m_Id;
        }
    }

    public static class Timing
    {
        public const float WaitForOneFrame = float.NegativeInfinity;

        class Routine
        {
            public CoroutineHandle handle;
            public IEnumerator<float> body;
            public float resumeAt;
            public Func<bool> waitUntil;
            public int? layer;
            public string tag;
            public bool paused;
        }

        static readonly List<Routine> s_Routines = new List<Routine>();
        static int s_NextId = 1;
        static bool s_Paused;
        static bool s_Hooked;
        static Func<bool> s_PendingWait;

        public static float LocalTime
        {
            get { return Time.time; }
        }

        static void Hook()
        {
            if (s_Hooked)
                return;
            s_Hooked = true;
            Engine.OnUpdate += Update;
            Engine.OnReset += () =>
            {
                s_Routines.Clear();
                s_Paused = false;
            };
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return Run(coroutine, null, null);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            return Run(coroutine, null, tag);
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, int layer, string tag)
        {
            return Run(coroutine, layer, tag);
        }

        static CoroutineHandle Run(IEnumerator<float> coroutine, int? layer, string tag)
        {
            Hook();
            if (coroutine == null)
                return new CoroutineHandle();
            var routine = new Routine { handle = new CoroutineHandle(s_NextId++), body = coroutine, layer = layer, tag = tag };
            s_Routines.Add(routine);
            Step(routine);
            return routine.handle;
        }

        static void Step(Routine routine)
        {
            routine.waitUntil = null;
            bool more;
            try
            {
                s_PendingWait = null;
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                s_Routines.Remove(routine);
                return;
            }
            var value = routine.body.Current;
            if (float.IsNaN(value) && s_PendingWait != null)
            {
                routine.waitUntil = s_PendingWait;
                routine.resumeAt = 0f;
            }
            else
            {
                routine.resumeAt = value;
            }
            s_PendingWait = null;
        }

        /// <summary>
        /// MEC's Update segment is the only one this stub has, and it runs after every behaviour's
        /// Update and Unity's own coroutines of the frame. In Unity, MEC runs its Update segment
        /// from its own MonoBehaviour's Update, among the other scripts' Updates, and MEC also
        /// offers LateUpdate, FixedUpdate and other segments.
        /// </summary>
        static void Update()
        {
            if (s_Paused)
                return;
            foreach (var routine in s_Routines.ToArray())
            {
                if (routine.paused || !s_Routines.Contains(routine))
                    continue;
                if (routine.waitUntil != null)
                {
                    if (!routine.waitUntil())
                        continue;
                }
                else if (routine.resumeAt > LocalTime)
                {
                    continue;
                }
                Step(routine);
            }
        }

        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime))
                waitTime = 0f;
            return LocalTime + waitTime;
        }

        public static float WaitUntilDone(CoroutineHandle otherCoroutine)
        {
            if (!IsRunning(otherCoroutine))
                return 0f;
            s_PendingWait = () => !IsRunning(otherCoroutine);
            return float.NaN;
        }

        public static float WaitUntilDone(IEnumerator<float> newCoroutine)
        {
            var handle = RunCoroutine(newCoroutine);
            return WaitUntilDone(handle);
        }

        public static float WaitUntilTrue(Func<bool> evaluatorFunc)
        {
            if (evaluatorFunc())
                return 0f;
            s_PendingWait = evaluatorFunc;
            return float.NaN;
        }

        public static float WaitUntilFalse(Func<bool> evaluatorFunc)
        {
            return WaitUntilTrue(() => !evaluatorFunc());
        }

        public static bool IsRunning(CoroutineHandle handle)
        {
            return s_Routines.Any(r => r.handle == handle);
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            return s_Routines.RemoveAll(r => r.handle == handle);
        }

        public static int KillCoroutines(int layer, string tag)
        {
            return s_Routines.RemoveAll(r => r.layer == layer && r.tag == tag);
        }

        public static void PauseCoroutines()
        {
            s_Paused = true;
        }

        public static void ResumeCoroutines()
        {
            s_Paused = false;
        }
    }
}

// The extension methods stand outside the namespace, so a file need not import MEC to use them.
public static class MECExtensionMethods
{
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        return CancelWith(coroutine, () => gameObject && gameObject.activeInHierarchy);
    }

    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, Func<bool> condition)
    {
        while (condition() && coroutine.MoveNext())
            yield return coroutine.Current;
    }
}
