// The start of the game: plays the engine's part. Starts the server stand-in, registers the scenes, loads the
// title, runs the frame loop and takes a person's input as text commands; prints the log and changed texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GamePlayer
{
    public class Player
    {
        /// <summary>Frames run after every command.</summary>
        public int FramesAfterCommand = 3;

        /// <summary>Real milliseconds each frame waits, so answers of the server stand-in (HTTP on 127.0.0.1) arrive in time.</summary>
        public int RealMsPerFrame = 2;

        /// <summary>Where the player prints (the log and the changed texts).</summary>
        public Action<string> Out = Console.WriteLine;

        /// <summary>The server stand-in this player started (null when ALSAVO_SERVER was already set).</summary>
        public AlsaVo.Server.GameServer Server { get; private set; }

        public bool Quit { get; private set; }

        readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

        /// <summary>Prepares everything and loads the title: data folder, server stand-in, scenes.</summary>
        public void Start(string dataDir = "data", string scene = Scenes.Title)
        {
            Engine.Reset();
            Engine.Log = line => Out(line);
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            ResetStatics();

            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(AlsaVo.Request.ServerSetting)))
            {
                // The server keeps its accounts beside the device's data, so the next start logs in.
                Server = new AlsaVo.Server.GameServer(Path.Combine(Application.persistentDataPath, "server.json"));
                string url = Server.Start();
                Environment.SetEnvironmentVariable(AlsaVo.Request.ServerSetting, url);
                Out("(server stand-in at " + url + ")");
            }

            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Frames(FramesAfterCommand);
            PrintChangedTexts();
        }

        /// <summary>Stops the server stand-in this player started.</summary>
        public void Stop()
        {
            // The application ends: the engine writes PlayerPrefs to disk, as it does on quit.
            PlayerPrefs.Save();
            if (Server != null)
            {
                Server.Stop();
                Environment.SetEnvironmentVariable(AlsaVo.Request.ServerSetting, null);
                Server = null;
            }
        }

        // Static state of the game's classes that a fresh start must not inherit (tests start several times).
        static void ResetStatics()
        {
            foreach (Type t in typeof(TankManager).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                    if (!f.IsLiteral && !f.IsInitOnly && typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(null, null);
            }
            // File paths cached from the previous data folder.
            foreach (string name in new[] { "userDataNamePath", "userDataNameHashPath" })
                typeof(FileIOManager).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, null);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++)
            {
                Engine.Frame();
                if (RealMsPerFrame > 0) Thread.Sleep(RealMsPerFrame);
                // The server stand-in answers within the frame, as a quick server would.
                for (int w = 0; AlsaVo.Request.Busy && w < 1000; w++) Thread.Sleep(5);
                if (Engine.QuitRequested) Quit = true;
            }
        }

        public void Wait(float seconds)
        {
            Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameStep)));
        }

        /// <summary>Runs commands until the end or quit.</summary>
        public void Run(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                if (Quit) break;
                Execute(line);
            }
        }

        /// <summary>One command line. Returns false when the program should end.</summary>
        public bool Execute(string line)
        {
            // A comment runs from " #" (or a leading "#") to the end of the line.
            int comment = line.IndexOf(" #", StringComparison.Ordinal);
            string text = (comment < 0 ? line : line.Substring(0, comment)).Trim();
            if (text.Length == 0 || text.StartsWith("#")) return !Quit;
            Out("> " + text);
            string[] parts = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0].ToLowerInvariant();
            string[] args = parts.Skip(1).ToArray();
            int frames = FramesAfterCommand;
            try
            {
                switch (verb)
                {
                    case "click": if (!ClickCommand(args)) frames = 0; break;
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); break;
                    case "drag": Drag(args[0], args[1]); break;
                    case "wait": Wait(float.Parse(args[0], CultureInfo.InvariantCulture)); frames = 0; break;
                    case "press": Facebook.Unity.Example.ConsoleBase.Press(string.Join(" ", args)); break;
                    case "show": frames = 0; ShowAll(); break;
                    case "inspect": frames = 0; Inspect(string.Join(" ", args)); break;
                    case "quit": Quit = true; frames = 0; break;
                    default: Out("(unknown command: " + verb + "; commands: click, key, drag, wait, press, show, inspect, quit)"); frames = 0; break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMemberException || e is OverflowException)
            {
                Out("(bad command: " + text + ": " + e.Message + ")");
            }
            Frames(frames);
            PrintChangedTexts();
            return !Quit;
        }

        /// <summary>A click; false when refused (then no time passes).</summary>
        bool ClickCommand(string[] args)
        {
            string what = args[0];
            string[] rest = args.Skip(1).ToArray();
            int dot = what.IndexOf('.');
            string typeName = dot > 0 ? what.Substring(0, dot) : "";
            int hash = typeName.IndexOf('#');
            if (dot > 0 && Commands.TypeByName(hash > 0 ? typeName.Substring(0, hash) : typeName) != null)
            {
                // Type.Method on the scene's component, or Type#n.Method on the n-th one.
                Component target = hash > 0
                    ? Commands.FindObject(typeName)?.GetComponent(Commands.TypeByName(typeName.Substring(0, hash)))
                    : Commands.Find(typeName);
                if (target == null) { Out("(no active " + what.Substring(0, dot) + " in the scene)"); return true; }
                if (!Commands.IsPersonsInput(target.GetType(), what.Substring(dot + 1)))
                {
                    Out("(refused: " + what + " is not a button's OnClick… handler or an input control's value; press what the scene shows with click NAME, drag or key)");
                    return false;
                }
                Commands.Invoke(target, what.Substring(dot + 1), rest);
                return true;
            }
            GameObject go = Commands.FindObject(string.Join(" ", args));
            if (go == null) { Out("(nothing active named " + what + ")"); return true; }
            if (!Commands.Click(go)) Out("(" + what + " has no button or click handler)");
            return true;
        }

        /// <summary>Press on FROM, a swipe up out of it, a drag over frames to TO, release there.</summary>
        void Drag(string fromName, string toName)
        {
            GameObject from = Commands.FindObject(fromName);
            GameObject to = Commands.FindObject(toName);
            if (from == null || to == null) { Out("(drag: cannot find " + (from == null ? fromName : toName) + ")"); return; }
            Vector2 start = Commands.ScreenPosition(from);
            Vector2 end = Commands.ScreenPosition(to);
            // The press goes to the nearest object above that handles it (a page of a swiper: the swiper).
            for (Transform t = from.transform; t != null; t = t.parent)
                if (t.GetComponents<MonoBehaviour>().Any(c => c is UnityEngine.EventSystems.IPointerDownHandler)) { from = t.gameObject; break; }
            if (SceneBuilder.Debug) Out("(drag " + SceneBuilder.PathOf(from.transform) + " " + start + " -> " + SceneBuilder.PathOf(to.transform) + " " + end + ")");

            Input.SetMousePosition(start);
            Input.SetMouseButton(0, true);
            Input.SetTouches(new Touch { fingerId = 0, position = start, rawPosition = start, phase = TouchPhase.Began });
            Commands.PointerDown(from, start);
            Frames(1);

            Vector2 up = start + new Vector2(0f, 60f);
            Input.SetMousePosition(up);
            Input.SetTouches(new Touch { fingerId = 0, position = up, rawPosition = start, deltaPosition = up - start, phase = TouchPhase.Moved });
            Commands.PointerExit(from, up);
            Frames(3);

            const int steps = 10;
            Vector2 last = up;
            for (int i = 1; i <= steps; i++)
            {
                // The target is read each step: a dragged object may follow the pointer.
                Vector2 p = Vector2.Lerp(up, end, i / (float)steps);
                Input.SetMousePosition(p);
                Input.SetTouches(new Touch { fingerId = 0, position = p, rawPosition = start, deltaPosition = p - last, phase = TouchPhase.Moved });
                last = p;
                Frames(1);
            }
            Frames(3);
            if (SceneBuilder.Debug)
                foreach (DraggingItem d in Object.FindObjectsOfType<DraggingItem>())
                    Out("(dragging " + d.name + " at " + d.transform.position + ")");

            Input.SetMouseButton(0, false);
            Input.SetTouches(new Touch { fingerId = 0, position = end, rawPosition = start, phase = TouchPhase.Ended });
            Commands.PointerUp(from, end);
            Frames(1);
            Input.SetTouches();
        }

        /// <summary>Active texts whose content changed since last printed.</summary>
        public void PrintChangedTexts()
        {
            foreach (Text t in VisibleTexts())
            {
                string value = t.text ?? "";
                if (shown.TryGetValue(t, out string old) && old == value) continue;
                shown[t] = value;
                if (value.Length > 0 || old != null) Out("[" + NameOf(t) + "] " + value);
            }
        }

        public void ShowAll()
        {
            foreach (Text t in VisibleTexts())
            {
                shown[t] = t.text ?? "";
                Out("[" + NameOf(t) + "] " + t.text);
            }
        }

        /// <summary>Prints an object (NAME, a/b path or Type#n): its place, components and their serialized fields.</summary>
        public void Inspect(string name)
        {
            GameObject go = Commands.FindObject(name);
            if (go == null) { Out("(nothing active named " + name + ")"); return; }
            Out(SceneBuilder.PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.position);
            foreach (Component c in go.GetComponents<Component>())
            {
                Out("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
                if (c is Text text) Out("    text = " + text.text);
                foreach (var f in UnityEngine.SerializedFields.Of(c.GetType()))
                {
                    object v = f.GetValue(c);
                    string shownValue = v is Object o ? (o ? o.name + " (" + o.GetType().Name + ")" : "null")
                        : v is System.Collections.IList list && !(v is string) ? "[" + list.Count + "] " + string.Join(", ", list.Cast<object>().Take(8).Select(x => x is Object ox ? (ox ? ox.name : "null") : x?.ToString() ?? "null"))
                        : v?.ToString() ?? "null";
                    Out("    " + f.Name + " = " + shownValue);
                }
            }
        }

        /// <summary>Texts on the screen: active, and no disabled Canvas (or CanvasGroup at alpha 0) above them.</summary>
        public static IEnumerable<Text> VisibleTexts()
        {
            foreach (Text t in Object.FindObjectsOfType<Text>())
            {
                bool visible = t.enabled;
                for (Transform p = t.transform; p != null && visible; p = p.parent)
                {
                    var canvas = p.GetComponent<Canvas>();
                    if (canvas != null && !canvas.enabled) visible = false;
                    var group = p.GetComponent<CanvasGroup>();
                    if (group != null && group.alpha <= 0f) visible = false;
                }
                if (visible) yield return t;
            }
        }

        /// <summary>A text's object name, with its parent's name in front ("coinViewers[0]/coinText").</summary>
        public static string NameOf(Component c)
        {
            Transform p = c.transform.parent;
            return p == null ? c.name : p.name + "/" + c.name;
        }

        /// <summary>The current text of active Texts on objects named name.</summary>
        public static List<string> TextsNamed(string name)
        {
            return VisibleTexts().Where(t => t.name == name).Select(t => t.text).ToList();
        }
    }
}
