using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TinyLight.Example
{
    /// <summary>
    /// Does the host's part: loads the title scene, then carries out one command line at a time
    /// (clicks, typing, keys, axes, mouse, trigger contacts, hovering, waiting, showing the screen),
    /// runs frames until no coroutine is pending and returns what was printed.
    /// </summary>
    public class Host
    {
        const int MaxIdleFrames = 250;

        public Host()
        {
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(Scenes.Title);
            RunFrames(1);
        }

        /// <summary>Application.Quit was called: the command loop ends.</summary>
        public bool Quit => Engine.quitRequested;

        public string Run(string line)
        {
            TextWriter stdout = System.Console.Out;
            buffer = new StringWriter();
            System.Console.SetOut(buffer);
            before = Lines(Screen());
            appeared.Clear();
            Engine.instantiated.Clear();
            try
            {
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) return "";
                if (Execute(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null))
                    RunFrames(1);
            }
            catch (CommandError e)
            {
                System.Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
            finally { System.Console.SetOut(stdout); }
            // a text that appeared and went again within the frames is put where it appeared
            HashSet<string> after = Lines(Screen());
            StringBuilder printed = buffer.GetStringBuilder();
            for (int i = appeared.Count - 1; i >= 0; i--)
                if (!after.Contains(appeared[i].line)) printed.Insert(appeared[i].at, appeared[i].line + "\n");
            return printed.ToString();
        }

        StringWriter buffer = new StringWriter();
        HashSet<string> before = new HashSet<string>();
        readonly List<(GameObject copy, string line, int at)> appeared = new List<(GameObject, string, int)>();

        /// <summary>What the whole screen shows: every object but the canvases behind the front room's.</summary>
        static string Screen()
        {
            var lines = new StringBuilder();
            int front = Front(true);
            foreach (var go in Engine.All())
                if (go.transform.parent == null) Print(go.transform, go.name, front, lines);
            return lines.ToString();
        }
        static HashSet<string> Lines(string text) => new HashSet<string>(text.Split('\n'));

        /// <summary>Notes, with the place in the output, what the copies made since the command began show for the first time.</summary>
        void Watch()
        {
            if (Engine.instantiated.Count == 0) return;
            int front = Front(true);
            foreach (var copy in Engine.instantiated)
            {
                if (copy == null || Order(copy.transform) < front) continue;
                var lines = new StringBuilder();
                Print(copy.transform, Path(copy.transform), int.MinValue, lines);
                foreach (string line in lines.ToString().Split('\n'))
                    if (line != "" && !before.Contains(line) && !appeared.Exists(a => a.copy == copy && a.line == line))
                        appeared.Add((copy, line, buffer.GetStringBuilder().Length));
            }
        }

        /// <summary>Runs at least the given frames, then on until no coroutine or scene load is pending.</summary>
        void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) { Engine.Frame(); Watch(); }
            for (int i = 0; i < MaxIdleFrames && Engine.HasPendingCoroutines; i++) { Engine.Frame(); Watch(); }
        }

        bool Execute(string command, string target, string rest)
        {
            switch (command)
            {
                case "call":
                    Call(Need(target), rest);
                    return true;
                case "input":
                    GameObject field = Need(target);
                    if (field.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = Parse<bool>(rest);
                    else field.GetComponent<TMP_InputField>().text = rest ?? "";
                    return true;
                case "key":
                    Input.keysDown.Add(Parse<KeyCode>(target));
                    return true;
                case "axis":
                    Input.axes[target.Replace('_', ' ')] = Parse<float>(rest);
                    return true;
                case "mouse":
                    string[] parts = (rest ?? "").Split(' ');
                    Input.mousePosition = new Vector3(Parse<float>(target), Parse<float>(parts[0]), 0);
                    if (parts.Length > 1) Input.mouseButtonsDown.Add(Parse<int>(parts[1]));
                    return true;
                case "enter":
                case "exit":
                    GameObject one = Need(target), other = Need(rest);
                    if (Shown(one) && Shown(other) && !Engine.Touch(one, other, command == "enter"))
                        System.Console.WriteLine(one.name + " does not touch " + other.name + ": nothing happens");
                    return true;
                case "stay":
                    GameObject staying = Need(target), touched = Need(rest);
                    if (Shown(staying) && Shown(touched)) staying.SendMessage("OnTriggerStay2D", touched.GetComponent<Collider2D>());
                    return true;
                case "hover":
                case "leave":
                    GameObject pointed = Need(rest == null ? target : target + " " + rest);
                    if (Shown(pointed) && !Covered(pointed)) pointed.SendMessage(command == "hover" ? "OnMouseEnter" : "OnMouseExit");
                    return true;
                case "wait":
                    RunFrames((int)Math.Ceiling(Parse<float>(target) / Engine.FrameTime));
                    return false;
                case "show":
                    Show(target == null ? null : Need(target));
                    return false;
                default:
                    System.Console.WriteLine("unknown command: " + command + " (call, input, key, axis, mouse, enter, stay, exit, hover, leave, wait, show)");
                    return false;
            }
        }

        /// <summary>An object by name or path, inactive ones included; its first part may stand at any depth.</summary>
        public static GameObject Lookup(string path)
        {
            string[] parts = path.Split('/', 2);
            foreach (var go in Engine.All())
            {
                if (go.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static GameObject Need(string path)
        {
            if (path == null) throw new CommandError("an object path is needed");
            return Lookup(path) ?? throw new CommandError("nothing found at " + path);
        }

        /// <summary>What a click or a UnityEvent does: calls the method on the object's components, or its parents' as the event bubbles up.</summary>
        static void Call(GameObject go, string methodAndArg)
        {
            if (methodAndArg == null) throw new CommandError("a method is needed");
            string[] words = methodAndArg.Split(' ', 2);
            if (words[0] == "SetActive") { go.SetActive(Parse<bool>(words.Length > 1 ? words[1] : null)); return; }
            if (!Shown(go)) return;
            if (go.GetComponent<Selectable>() is Selectable s && !s.interactable) { System.Console.WriteLine(go.name + " is not interactable: nothing happens"); return; }
            if (Covered(go)) return;
            for (Transform t = go.transform; t != null; t = t.parent)
            foreach (var c in t.gameObject.Components)
            {
                MethodInfo m = c.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Parse(words.Length > 1 ? words[1] : "", ps[0].ParameterType) };
                if (Engine.Invoke(m, c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                return;
            }
            throw new CommandError("no method " + words[0] + " on " + go.name);
        }

        /// <summary>A hidden object takes no click, pointer or contact: said.</summary>
        static bool Shown(GameObject go)
        {
            if (!go.activeInHierarchy) System.Console.WriteLine(go.name + " is not shown: nothing happens");
            return go.activeInHierarchy;
        }

        /// <summary>An object behind the front canvas or under a covering panel takes no click or pointer: said.</summary>
        static bool Covered(GameObject go)
        {
            bool behind = Behind(go.transform);
            if (behind) System.Console.WriteLine(go.name + " is covered by what is in front: nothing happens");
            return behind;
        }

        /// <summary>The object stands on a canvas drawn behind the front one, or is covered by a panel on a canvas of its own
        /// (an object on no canvas stands with the room in front).</summary>
        static bool Behind(Transform t) => Order(t) < Front(false);
        static int Order(Transform t)
        {
            while (t != null && t.GetComponent<Canvas>() == null) t = t.parent;
            return t == null ? 1 : t.GetComponent<Canvas>().sortingOrder;
        }

        /// <summary>The sorting order of the front canvas: of the rooms' canvases only, or of every canvas, the panels drawn over them too.</summary>
        static int Front(bool rooms)
        {
            int front = int.MinValue;
            foreach (var go in Engine.All())
                if (go.activeInHierarchy && go.GetComponent<Canvas>() is Canvas c && (!rooms || go.transform.parent == null)) front = Math.Max(front, c.sortingOrder);
            return front;
        }

        /// <summary>A value typed in a command; a mistyped one is the command's error, not the game's.</summary>
        static object Parse(string value, Type type)
        {
            try { return type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                throw new CommandError("not a " + type.Name + ": " + value);
            }
        }
        static T Parse<T>(string value) => (T)Parse(value, typeof(T));

        /// <summary>A mistyped command or a path that finds nothing: said, and the game goes on.</summary>
        class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }

        /// <summary>Prints the shown texts, fields and pictures (on the whole screen, pictured buttons and icons to point at only) under the object, or the whole screen but the canvases hidden behind the front one.</summary>
        static void Show(GameObject root)
        {
            var output = new StringBuilder();
            if (root != null)
            {
                Transform t = root.transform;
                output.Append(Path(t)).Append(" at ").Append(t.position).Append(", turned ").Append(t.rotation.eulerAngles.z.ToString("F0"));
                if (root.GetComponent<Camera>() is Camera camera) output.Append(", field of view ").Append(camera.fieldOfView.ToString("F1"));
                output.AppendLine(root.activeInHierarchy ? "" : ", hidden");
                Print(t, Path(t), int.MaxValue, output);
            }
            else output.Append(Screen());
            System.Console.Write(output.ToString());
        }

        static void Print(Transform t, string path, int front, StringBuilder output)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t.GetComponent<Canvas>() is Canvas canvas && canvas.sortingOrder < front && front != int.MaxValue) return;
            if (t.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text && text.enabled && text.text != "")
                output.Append(path).Append(": ").AppendLine(text.text.Replace("\n", " / "));
            if ((front == int.MaxValue || t.GetComponent<Button>() != null || t.GetComponent<ShowDescriptionByMouseOver>() != null) && t.GetComponent<Image>() is Image image && image.enabled && image.sprite != null)
                output.Append(path).Append(": (").Append(image.sprite.name).AppendLine(image.color.r < 1 ? ", greyed)" : ")");
            if (t.GetComponent<TMP_InputField>() is TMP_InputField field)
                output.Append(path).Append(": [").Append(field.text).AppendLine("]");
            if (t.GetComponent<Toggle>() is Toggle toggle)
                output.Append(path).Append(": ").AppendLine(toggle.isOn ? "[x]" : "[ ]");
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), path + "/" + t.GetChild(i).name, front, output);
        }

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
