// The stand-in Unity player: boots the first scene like a new process of the game, advances frames
// and runs the typed commands of the README (frames, wait, tap, drag, click, back, pause, resume,
// show, player, quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Clicker;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace StandInPlayer
{
    public class Session
    {
        private readonly TextWriter output;
        public bool Quit { get; private set; }

        private Session(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Starts the game as a new process would: no objects, fresh statics, the first scene.</summary>
        public static Session Boot(TextWriter output)
        {
            foreach (var assembly in new[] { typeof(Core).Assembly, typeof(GameObject).Assembly }) ResetStatics(assembly);
            Debug.Output = output;
            Scenes.Register();
            Engine.LoadNow("First");
            var session = new Session(output);
            session.Frames(1);
            return session;
        }

        private static void ResetStatics(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer == null) continue;
                var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && !Quit; i++)
            {
                Engine.Frame();
                if (Application.isQuitting) Quit = true;
            }
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public string Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            string result;
            switch (parts[0])
            {
                case "frames": Frames(int.Parse(arg)); result = "ok"; break;
                case "wait": result = Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "tap": result = Tap(arg); break;
                case "drag": result = Drag(arg); break;
                case "click": result = Click(arg); break;
                case "back": Input.PressKey(KeyCode.Escape); Frames(1); result = "ok"; break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); Frames(1); result = "ok"; break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); Frames(1); result = "ok"; break;
                case "show": result = Show(arg); break;
                case "player": result = JsonConvert.SerializeObject(Core.Player, Formatting.Indented); break;
                case "quit": Quit = true; result = "bye"; break;
                default: result = "unknown command: " + parts[0]; break;
            }
            output.WriteLine(result);
            return result;
        }

        private string Wait(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int frames = (int)Math.Round(seconds / Time.Step);
            for (int i = 0; i < frames && !Quit; i++)
            {
                Frames(1);
                int ahead = (int)((i + 1) * Time.Step * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
            return "ok";
        }

        private static IEnumerable<GameObject> All(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (var g in All(child.gameObject)) yield return g;
        }

        /// <summary>
        /// An object by its name or the end of its path (a/b/c). NAME#K is the K-th: within a path, among
        /// the siblings of that name; at the end, among all the active objects found (both from 1).
        /// </summary>
        public static GameObject Find(string spec, bool activeOnly = true)
        {
            var segments = spec.Split('/');
            int k = 1;
            int hash = segments[segments.Length - 1].IndexOf('#');
            if (hash > 0)
            {
                k = int.Parse(segments[segments.Length - 1].Substring(hash + 1));
                segments[segments.Length - 1] = segments[segments.Length - 1].Substring(0, hash);
            }
            var found = Engine.Roots.SelectMany(All).Where(g => (!activeOnly || g.activeInHierarchy) && Matches(g, segments, segments.Length - 1)).ToList();
            return found.Count >= k ? found[k - 1] : null;
        }

        private static bool Matches(GameObject go, string[] segments, int i)
        {
            var parts = segments[i].Split('#');
            if (go.name != parts[0]) return false;
            if (parts.Length > 1)
            {
                var siblings = go.transform.parent == null ? Engine.Roots : go.transform.parent.Cast<Transform>().Select(t => t.gameObject);
                if (siblings.Where(g => g.name == parts[0]).ToList().IndexOf(go) != int.Parse(parts[1]) - 1) return false;
            }
            return i == 0 || (go.transform.parent != null && Matches(go.transform.parent.gameObject, segments, i - 1));
        }

        public static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        private Vector2 ScreenPoint(GameObject go)
        {
            var p = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        private string Tap(string spec)
        {
            var go = Find(spec);
            if (go == null) return "not found: " + spec;
            var point = ScreenPoint(go);
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = point });
            Frames(1);
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = point });
            Frames(2);
            return "ok";
        }

        private string Drag(string arg)
        {
            var specs = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var from = Find(specs[0]);
            var to = specs.Length > 1 ? Find(specs[1]) : null;
            if (from == null || to == null) return "not found: " + arg;
            Vector3 a = ScreenPoint(from), b = ScreenPoint(to);
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = a });
            Frames(1);
            for (int i = 1; i <= 5; i++)
            {
                Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = Vector3.Lerp(a, b, i / 5f) });
                Frames(1);
            }
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = b });
            Frames(2);
            return "ok";
        }

        private string Click(string spec)
        {
            var go = Find(spec);
            var button = go?.GetComponent<Button>();
            if (button == null) return "not found: " + spec;
            if (!button.interactable || !button.enabled) return "not interactable: " + spec;
            button.onClick.Invoke();
            Frames(1);
            return "ok";
        }

        private string Show(string spec)
        {
            var roots = string.IsNullOrEmpty(spec) ? Engine.Roots.Where(r => r.activeInHierarchy).ToList() : new List<GameObject> { Find(spec) };
            if (roots[0] == null) return "not found: " + spec;
            var text = new StringBuilder();
            foreach (var root in roots) Describe(root, "", text);
            return text.ToString().TrimEnd();
        }

        private static void Describe(GameObject go, string indent, StringBuilder text)
        {
            if (!go.activeInHierarchy) return;
            text.Append(indent).Append(go.name);
            var label = go.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text)) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            var button = go.GetComponent<Button>();
            if (button != null) text.Append(button.interactable ? " [button]" : " [button, disabled]");
            text.AppendLine();
            foreach (Transform child in go.transform) Describe(child.gameObject, indent + "  ", text);
        }
    }
}
