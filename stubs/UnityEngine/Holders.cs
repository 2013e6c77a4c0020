// Plain holders for what only a renderer or a device would use: renderers, sprites, materials, the camera
// (screen to world is the identity), particles, animations (a played clip ends after its length; an
// animator's controller shows and hides children by the state entered), sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        /// <summary>A named blank placeholder for missing art.</summary>
        public static Sprite Blank(string name)
        {
            return new Sprite { m_Name = name, rect = new Rect(0f, 0f, 100f, 100f) };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // pixelsPerUnit is ignored here; Unity keeps it on the sprite.
            return Create(texture, rect, pivot);
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        public override Bounds bounds
        {
            // The offset is added without scale or rotation and the box ignores rotation, while
            // Unity places the offset through the transform.
            get { return new Bounds(transform.position + (Vector3)offset, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Screen and world points are the same here; Unity maps them through the camera's
            // projection.
            return position;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] float m_PlayedAt = float.NegativeInfinity;
        [NonSerialized] bool m_Stopped = true;
        public float duration = 1f;
        public float startLifetime = 1f;
        public Color startColor = Color.white;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            m_PlayedAt = Time.time;
            m_Stopped = false;
            if (withChildren)
            {
                foreach (var child in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
                    child.Play(false);
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            m_Stopped = true;
            if (withChildren)
            {
                foreach (var child in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
                    child.Stop(false);
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get { return m_System.duration; }
                set { m_System.duration = value; }
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length = 0f)
        {
            m_Name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;

        public string name
        {
            get { return clip.name; }
        }

        public float length
        {
            get { return clip.length; }
        }
    }

    public enum QueueMode
    {
        CompleteOthers,
        PlayNow
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> m_States;
        [NonSerialized] AnimationState m_Playing;
        [NonSerialized] float m_PlayedAt;
        [NonSerialized] readonly Queue<string> m_Queue = new Queue<string>();

        /// <summary>The names of the clips played, in order; the player's record of what ran.</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new Dictionary<string, AnimationState>();
                    foreach (var c in clips.Concat(new[] { clip }).Where(c => c != null))
                        m_States[c.name] = new AnimationState { clip = c };
                }
                return m_States;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // An unknown name gets a new zero-length state here, where Unity's indexer gives
                // null.
                if (!States.TryGetValue(name, out state))
                {
                    state = new AnimationState { clip = new AnimationClip(name) };
                    States[name] = state;
                }
                return state;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return States.TryGetValue(name, out state) ? state.clip : null;
        }

        public void AddClip(AnimationClip c, string name)
        {
            var copy = new AnimationClip(name, c.length);
            States[name] = new AnimationState { clip = copy };
        }

        public void RemoveClip(string name)
        {
            States.Remove(name);
        }

        public bool isPlaying
        {
            get { return m_Playing != null && Elapsed() < m_Playing.length; }
        }

        float Elapsed()
        {
            return (Time.time - m_PlayedAt) * Mathf.Abs(m_Playing.speed == 0f ? 1f : m_Playing.speed) + m_Playing.time;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && m_Playing.name == name;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string name)
        {
            // Any name plays and true is returned, even with no such clip; Unity returns false for
            // a state it can't find.
            m_Playing = this[name];
            m_Playing.enabled = true;
            m_PlayedAt = Time.time;
            played.Add(name);
            return true;
        }

        public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers)
        {
            if (queue == QueueMode.PlayNow || !isPlaying)
                Play(name);
            else
                m_Queue.Enqueue(name);
            return this[name];
        }

        public void Stop()
        {
            m_Playing = null;
            m_Queue.Clear();
        }

        public void Stop(string name)
        {
            if (m_Playing != null && m_Playing.name == name)
                m_Playing = null;
        }

        /// <summary>
        /// Does nothing here; Unity applies the current animation state to the object.
        /// </summary>
        public void Sample()
        {
        }

        void Update()
        {
            if (m_Playing != null && !isPlaying && m_Queue.Count > 0)
                Play(m_Queue.Dequeue());
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return States.Values.ToList().GetEnumerator();
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return m_Name == name;
        }

        public bool IsTag(string tag)
        {
            // The state's name stands in for its tag here; Unity compares against the tag set on
            // the state, and since GetCurrentAnimatorStateInfo fixes normalizedTime at 1, this is
            // false for that info.
            return m_Name == tag && normalizedTime < 1f;
        }
    }

    /// <summary>
    /// An animator controller: the states a trigger or a parameter's value ("State=1") enters, each
    /// with the children (paths under the animator) its clip shows and hides.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public string enteredBy;
            public string[] shown = new string[0];
            public string[] hidden = new string[0];
        }

        public List<State> states = new List<State>();

        internal void Enter(Transform root, string key)
        {
            foreach (var state in states.Where(x => x.enteredBy == key))
            {
                foreach (var path in state.shown)
                    root.Find(path).gameObject.SetActive(true);
                foreach (var path in state.hidden)
                    root.Find(path).gameObject.SetActive(false);
            }
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        [NonSerialized] string m_State = "";

        /// <summary>The triggers, states and parameters set, in order; the player's record of what ran.</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        public void SetTrigger(string name)
        {
            played.Add(name);
            m_State = name;
            Enter(name);
        }

        void Enter(string key)
        {
            if (runtimeAnimatorController != null)
                runtimeAnimatorController.Enter(transform, key);
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
            played.Add(name + "=" + value);
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[name] = value;
            played.Add(name + "=" + value);
            Enter(name + "=" + value);
        }

        public void SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            played.Add(stateName);
            m_State = stateName;
        }

        /// <summary>The int parameters and the state last set, as the player shows them.</summary>
        internal string Shown
        {
            get { return string.Join(" ", m_Parameters.Where(p => p.Value is int).Select(p => p.Key + "=" + p.Value).Concat(new[] { m_State }.Where(x => x != ""))); }
        }

        public int GetLayerIndex(string layerName)
        {
            // Every name gives 0 here; Unity gives -1 for a layer name the animator doesn't have.
            return 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, normalizedTime = 1f };
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { m_Name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        [NonSerialized] float m_PlayedAt = float.NegativeInfinity;
        [NonSerialized] float m_Length;

        /// <summary>The clips this source played, in order; the player's record of the sound.</summary>
        [NonSerialized] public readonly List<string> played = new List<string>();

        public void Play()
        {
            if (clip == null)
                return;
            PlayClip(clip);
        }

        /// <summary>
        /// volumeScale is ignored and a null clip is skipped silently; Unity scales the volume and
        /// logs an error for a null clip.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f)
        {
            if (c != null)
                PlayClip(c);
        }

        void PlayClip(AudioClip c)
        {
            m_PlayedAt = Time.time;
            m_Length = c.length;
            if (!mute)
                played.Add(c.name);
        }

        public void Stop()
        {
            m_PlayedAt = float.NegativeInfinity;
        }

        public void Pause()
        {
            // Pausing stops here, so nothing resumes; Unity's Pause keeps the position for
            // UnPause.
            Stop();
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            // The world point is returned as is, dropping z; Unity projects it through the camera.
            return worldPoint;
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
