// The host's screen and touch, in text: steps frames of 1/30 s and reads one command a line
// (wait, click, press, slide, tap, drag, key, screen, show, quit); `show` prints the active hierarchy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class TextPlayer
    {
        readonly TextWriter mOut;

        public TextPlayer(TextWriter output)
        {
            mOut = output;
        }

        /// <summary>Reads commands until quit or the end of input.</summary>
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                    break;
            }
        }

        /// <summary>Runs one command; false at quit.</summary>
        public bool Execute(string line)
        {
            var args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
                return true;
            switch (args[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Engine.Run(Number(args[1]));
                    break;
                case "click":
                    Press(Arg(args, 1), 0f);
                    break;
                case "press":
                    Press(args[1], Number(args[2]));
                    break;
                case "slide":
                    Slide(args[1], Number(args[2]));
                    break;
                case "tap":
                    Touch(new Vector2(Number(args[1]), Number(args[2])), TouchPhase.Began);
                    Touch(new Vector2(Number(args[1]), Number(args[2])), TouchPhase.Ended);
                    break;
                case "drag":
                    Drag(new Vector2(Number(args[1]), Number(args[2])), new Vector2(Number(args[3]), Number(args[4])));
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true));
                    Engine.Step();
                    break;
                case "screen":
                    Screen.SetResolution((int)Number(args[1]), (int)Number(args[2]), true);
                    Engine.Step();
                    break;
                case "show":
                    mOut.Write(Show(args.Length > 1 ? args[1] : null));
                    break;
                default:
                    mOut.WriteLine("unknown command: " + args[0]);
                    break;
            }
            return true;
        }

        static string Arg(string[] args, int index)
        {
            return string.Join(" ", args.Skip(index));
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.SetTouch(position, phase);
            Engine.Step();
        }

        static void Drag(Vector2 from, Vector2 to)
        {
            const int steps = 5;
            Touch(from, TouchPhase.Began);
            for (int i = 1; i <= steps; i++)
                Touch(Vector2.Lerp(from, to, i / (float)steps), TouchPhase.Moved);
            Touch(to, TouchPhase.Ended);
        }

        /// <summary>The object at a path of names from a root down, preferring active ones.</summary>
        public static GameObject Find(string path)
        {
            var names = path.Trim('/').Split('/');
            var candidates = Engine.Roots().Where(r => r.name == names[0]).Select(r => r.transform);
            foreach (var segment in names.Skip(1))
            {
                // "Name#N" picks the Nth of several children with that name.
                var parts = segment.Split('#');
                candidates = candidates.SelectMany(c => c.Cast<Transform>()).Where(c => c.name == parts[0]).ToArray();
                if (parts.Length > 1)
                    candidates = candidates.Skip(int.Parse(parts[1]) - 1).Take(1).ToArray();
            }
            var found = candidates.OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
            return found == null ? null : found.gameObject;
        }

        /// <summary>The object at the path if a touch can reach it, else null with the reason printed.</summary>
        GameObject Reach(string path)
        {
            var go = Find(path);
            if (go == null)
            {
                mOut.WriteLine("no object: " + path);
                return null;
            }
            if (!go.activeInHierarchy)
            {
                mOut.WriteLine("not active: " + path);
                return null;
            }
            if (go.GetComponentsInParent<CanvasGroup>().Any(g => !g.blocksRaycasts))
            {
                mOut.WriteLine("blocked: " + path);
                return null;
            }
            return go;
        }

        /// <summary>
        /// Unity's EventSystem sends a press to the topmost object a raycast hits. This sends it
        /// straight to the object named by the path. Reach checks only whether the object is active
        /// and CanvasGroup.blocksRaycasts, so an object covered by another graphic, or with
        /// raycastTarget off, is still pressed.
        /// </summary>
        void Press(string path, float seconds)
        {
            var go = Reach(path);
            if (go == null)
                return;
            var data = new PointerEventData(EventSystem.current) { position = go.transform.position, pressPosition = go.transform.position, pointerPress = go };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (seconds > 0f)
                Engine.Run(seconds);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Engine.Step();
        }

        /// <summary>Moves a slider, if interactable, to the value as a drag of its handle would.</summary>
        void Slide(string path, float value)
        {
            var go = Reach(path);
            if (go == null)
                return;
            var slider = go.GetComponent<Slider>();
            // Only the slider's own interactable flag is checked. A drag in Unity also needs
            // IsInteractable, which is false under a parent CanvasGroup with interactable off, so
            // such a slider still moves here.
            if (slider == null || !slider.interactable)
            {
                mOut.WriteLine("no slider to move: " + path);
                return;
            }
            slider.value = value;
            Engine.Step();
        }

        /// <summary>Sends a pointer event to the nearest object, from the target up, that handles it.</summary>
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (var h in handlers)
                {
                    // As the engine's event system does, a handler's exception is logged and play goes on.
                    try
                    {
                        call(h);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                    }
                }
                return;
            }
        }

        /// <summary>The active hierarchy under the path (or every root), one line an object.</summary>
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            if (path == null)
            {
                foreach (var root in Engine.Roots().Where(r => r.activeInHierarchy))
                    Print(root.transform, 0, sb);
            }
            else
            {
                var go = Find(path);
                if (go == null)
                    sb.AppendLine("no object: " + path);
                else if (!go.activeInHierarchy)
                    sb.AppendLine("not active: " + path);
                else
                    Print(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (var c in t.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text text when text.enabled:
                        sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case TMP_Text tmp when tmp.enabled:
                        sb.Append(" \"").Append(tmp.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case Image image when image.enabled && image.sprite != null:
                        sb.Append(" [").Append(image.sprite.name).Append(']');
                        break;
                    case SpriteRenderer sprite when sprite.enabled && sprite.sprite != null:
                        sb.Append(" [").Append(sprite.sprite.name).Append(']');
                        break;
                    case Slider slider:
                        sb.Append(" slider=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case Toggle toggle:
                        sb.Append(toggle.isOn ? " (on" : " (off").Append(toggle.interactable ? ")" : ", disabled)");
                        break;
                    case Animator animator when animator.Shown.Length > 0:
                        sb.Append(" {").Append(animator.Shown).Append('}');
                        break;
                    case Camera camera:
                        sb.Append(" at ").Append(camera.transform.position.x.ToString(CultureInfo.InvariantCulture)).Append(',').Append(camera.transform.position.y.ToString(CultureInfo.InvariantCulture));
                        break;
                    case Button button:
                        sb.Append(button.interactable ? " (button)" : " (button off)");
                        break;
                }
            }
            sb.AppendLine();
            foreach (Transform child in t)
            {
                if (child.gameObject.activeSelf)
                    Print(child, depth + 1, sb);
            }
        }
    }
}
