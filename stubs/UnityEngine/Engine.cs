// The engine stand-in's loop: the scene's roots, the lifecycle messages as Unity calls them (Awake and
// OnEnable on activation, Start before the first Update, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines, deferred Destroy and the frame step that the player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal float m_WaitUntil;
        internal bool m_EndOfFrame;
        internal Func<bool> m_Wait;
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs once a frame after Update: MEC's segment hooks in here.</summary>
        public static event Action OnUpdate;

        /// <summary>Runs when Reset forgets all state.</summary>
        public static event Action OnReset;

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
                s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return s_Roots.IndexOf(go);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return s_Roots.Where(r => !r.m_Destroyed).ToArray();
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return Roots().SelectMany(r => r.transform.Walk()).Select(t => t.gameObject).ToArray();
        }

        internal static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
                return AllGameObjects().Where(g => includeInactive || g.activeInHierarchy).Cast<Object>().ToArray();
            return AllGameObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents(type)).Cast<Object>().ToArray();
        }

        internal static void Register(Component component)
        {
            if (component is Behaviour b)
                s_Behaviours.Add(b);
        }

        static MethodInfo Message(Type type, string name)
        {
            MethodInfo method;
            if (!s_Messages.TryGetValue((type, name), out method))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, name)] = method;
            }
            return method;
        }

        internal static void Call(Behaviour b, string name)
        {
            var method = Message(b.GetType(), name);
            if (method == null)
                return;
            try
            {
                var result = method.Invoke(b, null);
                // Any message that returns an IEnumerator starts a coroutine here, Awake and
                // Update included; Unity accepts a coroutine Start but reports an error for a
                // coroutine Awake or Update and does not run it.
                if (result is IEnumerator routine && b is MonoBehaviour mb)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.m_Destroyed)
                return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.m_EnableCount++;
            Call(b, "OnEnable");
        }

        /// <summary>Wakes a newly active hierarchy: every Awake first, then the OnEnables, so a parent's OnEnable finds its children awake.</summary>
        internal static void Activate(GameObject go)
        {
            // Unity instead calls each script's OnEnable right after that script's own Awake,
            // before the next script wakes, so here an Awake can see other scripts of the
            // hierarchy awake yet not enabled, which Unity's order would not give.
            var active = new List<Component>();
            Collect(go, active);
            var enables = active.Select(c => c is Behaviour b ? b.m_EnableCount : 0).ToList();
            foreach (var c in active)
            {
                if (c is Behaviour b && !b.m_Awoken && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake");
                }
            }
            for (int i = 0; i < active.Count; i++)
            {
                if (active[i] is Behaviour b && b.m_Awoken && b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy && b.m_EnableCount == enables[i])
                    Enable(b);
            }
        }

        static void Collect(GameObject go, List<Component> result)
        {
            result.AddRange(go.m_Components);
            foreach (var child in go.transform.m_Children)
            {
                if (child.gameObject.m_ActiveSelf)
                    Collect(child.gameObject, result);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                {
                    if (b is MonoBehaviour mb)
                        StopCoroutines(mb, x => true);
                    if (b.m_Enabled)
                        Call(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                    Deactivate(child.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (var t in go.transform.Walk().Reverse().ToArray())
                {
                    foreach (var c in t.gameObject.m_Components.ToArray())
                        DestroyComponent(c, active && t.gameObject.activeInHierarchy);
                    t.gameObject.m_Destroyed = true;
                }
                var parent = go.transform.m_Parent;
                if (parent is null)
                    RemoveRoot(go);
                else
                    parent.m_Children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.m_GameObject.activeInHierarchy);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.m_Destroyed)
                return;
            if (c is Behaviour b && b.m_Awoken)
            {
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                }
                if (active && b.m_Enabled)
                    Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (c is Behaviour behaviour)
                s_Behaviours.Remove(behaviour);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (routine == null)
            {
                coroutine.m_Done = true;
                return coroutine;
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.m_Done = true;
                return coroutine;
            }
            coroutine.m_Stack.Push(routine);
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner) && which(c)).ToArray())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.m_Wait = null;
            c.m_EndOfFrame = false;
            c.m_WaitUntil = 0f;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    return;
                }
                var top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    return;
                }
                if (c.m_Done)
                    return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                var current = top.Current;
                switch (current)
                {
                    case WaitForSeconds w:
                        c.m_WaitUntil = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_EndOfFrame = true;
                        return;
                    case Coroutine other:
                        c.m_Wait = () => other.m_Done;
                        return;
                    case CustomYieldInstruction custom:
                        c.m_Wait = () => !custom.keepWaiting;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_EndOfFrame != endOfFrame)
                    continue;
                if (Object.IsNull(c.m_Owner))
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (c.m_Wait != null && !c.m_Wait())
                    continue;
                if (c.m_WaitUntil > Time.time)
                    continue;
                Advance(c);
            }
        }

        static bool Running(Behaviour b)
        {
            return !b.m_Destroyed && b.m_Awoken && b.m_Enabled && b.m_GameObject.activeInHierarchy;
        }

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            foreach (var b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && Running(b))
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started && Running(b))
                    Call(b, "Update");
            }
            RunCoroutines(false);
            OnUpdate?.Invoke();
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started && Running(b))
                    Call(b, "LateUpdate");
            }
            RunCoroutines(true);
            // Deferred destroys run only after the end-of-frame coroutines, so those coroutines
            // still see the object; Unity destroys before rendering, which comes ahead of its
            // WaitForEndOfFrame coroutines.
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.time <= Time.time)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Destroys every object and forgets all state: a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray())
                DestroyNow(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            OnReset?.Invoke();
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Reload();
        }
    }
}
