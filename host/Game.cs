/*
 * Drives the engine from text commands. Start resets the engine with the briefing as scene 0 and
 * the named level file as scene 1. After that, each Input line sets key or mouse state and runs
 * the frames in which that input takes effect. RunFrames steps Engine.Frame one frame at a time,
 * stops once Quit is set, and reports each scene load and quit request to Out. Command coordinates
 * are world points that go through the main camera to screen points, while UI targets are found by
 * GameObject name. Print and Texts read the live scene to show players, the selection, units,
 * other placeables and visible texts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Economy;
using Assets.Scripts.Supplies;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does the engine's part: scene list [Briefing, the level], frames, input commands, printed state.
    /// Program and the tests drive the game through this class.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// All reports go here; Start also points Engine.Output at it, so the engine's notes share
        /// the same stream.
        /// </summary>
        readonly TextWriter Out;
        /// <summary>
        /// Set by the quit command or by an engine quit request; once it is true, RunFrames runs no
        /// more frames and Program stops reading input.
        /// </summary>
        public bool Quit { get; private set; }
        /// <summary>
        /// The engine load count as last reported. It starts at 0 and Engine.Start's first load
        /// makes Engine.SceneLoads 1, so the SceneCheck inside Start reports the briefing.
        /// </summary>
        int _sceneLoads;

        /// <summary>
        /// With no writer given, output goes to the console.
        /// </summary>
        public Game(TextWriter output = null) { Out = output ?? Console.Out; }

        /// <summary>The checkout: the folder that holds Game.sln.</summary>
        public static string Root
        {
            get
            {
                // Walks up from the build output folder to the first ancestor that holds Game.sln;
                // if none does, the current directory is used instead.
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln"))) return dir.FullName;
                return Directory.GetCurrentDirectory();
            }
        }

        public string SceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

        /// <summary>Loads scene 0 (the briefing) with host/Scenes/level.txt as scene 1, and runs the first frame.</summary>
        public void Start(string level)
        {
            string scenes = Path.Combine(Root, "host", "Scenes");
            string file = Path.Combine(scenes, level + ".txt");
            // Checked before the engine is touched, so a wrong level name leaves the engine as it
            // was; Program turns this exception into exit code 2.
            if (!File.Exists(file)) throw new FileNotFoundException("no scene " + file);
            // Set before Engine.Start, so anything written or read during the first scene load
            // already uses them.
            Engine.Output = Out;
            Application.dataPath = Root;
            Engine.Start(new[] { Path.Combine(scenes, "Briefing.txt"), file }, Path.Combine(Root, "Resources"));
            SceneCheck();
            RunFrames(1);
        }

        public void RunFrames(int n)
        {
            for (int i = 0; i < n && !Quit; i++)
            {
                Engine.Frame();
                SceneCheck();
                // Checked after every frame, so a quit request cuts short the rest of a
                // multi-frame wait.
                if (Engine.QuitRequested)
                {
                    Quit = true;
                    Out.WriteLine("application quit");
                }
            }
        }

        void SceneCheck()
        {
            if (_sceneLoads == Engine.SceneLoads) return;
            _sceneLoads = Engine.SceneLoads;
            Out.WriteLine("scene loaded: " + SceneName);
        }

        /// <summary>Runs one input command (see README.md); input takes effect on the frame(s) the command runs.</summary>
        public void Input(string line)
        {
            // Splitting on null separators splits on any whitespace. Blank lines and lines
            // starting with # return here without being echoed.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            Out.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "key":
                    // Any word other than down counts as up. A missing word throws
                    // IndexOutOfRangeException, which Program reports as a bad command.
                    if (w[1] == "down") Engine.KeyDown(Key(w[2]));
                    else Engine.KeyUp(Key(w[2]));
                    RunFrames(1);
                    break;
                case "press":
                    // Down and up fall on separate frames, so the key-down and key-up each show on
                    // a frame of their own; a press costs two frames.
                    Engine.KeyDown(Key(w[1]));
                    RunFrames(1);
                    Engine.KeyUp(Key(w[1]));
                    RunFrames(1);
                    break;
                case "mouse":
                    // The remaining words, rejoined with single spaces, form the UI object name,
                    // so names with spaces work but runs of spaces collapse to one.
                    if (w[1] == "ui") Engine.MouseMove(UiCentre(string.Join(" ", w.Skip(2))));
                    else MoveTo(World(w[1], w[2]));
                    RunFrames(1);
                    break;
                case "click":
                    if (w[1] == "ui") Click(0, UiCentre(string.Join(" ", w.Skip(2))));
                    else Click(w[1] == "right" ? 1 : 0, ToScreen(World(w[2], w[3])));
                    break;
                case "drag":
                    // The word after drag is not read: the coordinates are words 2 to 5, and the
                    // drag always uses button 0.
                    Drag(World(w[2], w[3]), World(w[4], w[5]));
                    break;
                case "wait":
                    // A value ending in s is a number of seconds turned into frames at
                    // Engine.FrameTime; for example, wait 1s with FrameTime 0.02 runs 50 frames. A
                    // bare number is a frame count.
                    RunFrames(w[1].EndsWith("s")
                        ? (int)Math.Round(float.Parse(w[1].TrimEnd('s'), CultureInfo.InvariantCulture) / Engine.FrameTime)
                        : int.Parse(w[1]));
                    break;
                case "print":
                    Print();
                    break;
                case "quit":
                    // Quits without running a frame and without the application quit line.
                    Quit = true;
                    break;
                default:
                    Out.WriteLine("unknown command: " + line.Trim());
                    break;
            }
        }

        /// <summary>
        /// Case-insensitive, so space and Space give the same key; an unknown name throws
        /// ArgumentException.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        static Vector3 World(string x, string y)
        {
            // z is always 0. Numbers are parsed in the invariant culture, so the dot is the
            // decimal point on any machine.
            return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
        }

        /// <summary>A world point's place on the screen of the main camera (or the screen point itself without one).</summary>
        static Vector3 ToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(world) : world;
        }

        static void MoveTo(Vector3 world) { Engine.MouseMove(ToScreen(world)); }

        void Click(int button, Vector3 screen)
        {
            Engine.MouseMove(screen);
            Engine.MouseDown(button);
            // Held for a frame as a hand holds it: Command sets the selection box while the button is held.
            RunFrames(2);
            Engine.MouseUp(button);
            // The release frame lets the game see the button going up, so a click costs three
            // frames in all.
            RunFrames(1);
        }

        /// <summary>
        /// The button goes down at the start, the pointer moves over five frames in equal fifths,
        /// and then the button is released: seven frames in all. From (0, 0) to (10, 5) the pointer
        /// visits (2, 1), (4, 2) and so on up to exactly (10, 5).
        /// </summary>
        void Drag(Vector3 from, Vector3 to)
        {
            MoveTo(from);
            Engine.MouseDown(0);
            RunFrames(1);
            for (int i = 1; i <= 5; i++)
            {
                MoveTo(from + (to - from) * (i / 5f));
                RunFrames(1);
            }
            Engine.MouseUp(0);
            RunFrames(1);
        }

        /// <summary>The screen centre of the active UI element with that GameObject name.</summary>
        static Vector3 UiCentre(string name)
        {
            GameObject go = GameObject.Find(name);
            // A missing object, or one without a RectTransform, throws ArgumentException, which
            // Program reports as a bad command.
            if (go == null) throw new ArgumentException("no active UI object " + name);
            RectTransform rect = go.GetComponent<RectTransform>();
            if (rect == null) throw new ArgumentException(name + " has no RectTransform");
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            // World corners come as bottom-left, top-left, top-right, bottom-right, so the
            // midpoint of corners 0 and 2 is the centre.
            return (corners[0] + corners[2]) * 0.5f;
        }

        /// <summary>What a player would see.</summary>
        public void Print()
        {
            Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "== frame {0}, scene {1}, time scale {2}",
                Time.frameCount, SceneName, Time.timeScale));
            Command command = Command.Instance;
            // The camera and player lines need the Command singleton; when it is null, only the
            // lists below are printed.
            if (command != null)
            {
                Out.WriteLine("game state " + command.GameState + ", camera at " + Xy(command.transform.position));
                Out.WriteLine("cursor " + command.CursorState);
                foreach (Player player in command.Players)
                {
                    ResourcesAndPopulationManager rp = player.RpManager;
                    // A player with no resource manager is listed by name only.
                    Out.WriteLine("player " + player.PlayerName + (player.Active ? " (active)" : "") + (rp == null ? "" : string.Format(
                        ": gold {0}, wood {1}, population {2}/{3}", rp.GetResourceStat(EResourceType.GOLD),
                        rp.GetResourceStat(EResourceType.WOOD), rp.GetUsedPopulationLimit(), rp.GetPopulationLimit())));
                }
                if (command.ActivePlayer != null)
                    Out.WriteLine("selected: " + string.Join(", ", command.ActivePlayer.GetSelected().Select(s => s.name)));
            }
            Out.WriteLine("units and buildings:");
            foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
            {
                ABehavior behavior = s.GetActiveBehavior();
                // Hit points print with at most one decimal, so 7.5 shows as 7.5 and 40 as 40; a
                // dash stands for no active behavior.
                Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1}) {2} HP {3:0.#}/{4:0.#} {5} {6}",
                    s.name, s.Player != null ? s.Player.PlayerName : "no owner", Xy(s.transform.position),
                    s.HitPoints, s.GetMaxHitpoints(), s.State, behavior != null ? behavior.GetBehaviorType().ToString() : "-"));
            }
            Out.WriteLine("objects:");
            // Selectables were listed above, so only the other placeables appear here.
            foreach (Placeable p in UnityEngine.Object.FindObjectsOfType<Placeable>().Where(p => !(p is Selectable)))
                Out.WriteLine("  " + p.name + " " + Xy(p.transform.position) + " " + p.GetType().Name);
            Out.WriteLine("texts:");
            // A line ending in ": " has an empty text and is skipped.
            foreach (string text in Texts().Where(t => !t.EndsWith(": "))) Out.WriteLine("  " + text);
        }

        static string Xy(Vector3 v)
        {
            // Prints up to two decimals with trailing zeros dropped: (1.5, 2) rather than (1.50,
            // 2.00).
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);
        }

        static IEnumerable<Component> ActiveComponents(GameObject go)
        {
            // An inactive object hides its whole subtree, because its children are never visited.
            if (!go.activeSelf) yield break;
            foreach (Component c in go.GetComponents<Component>()) yield return c;
            foreach (Transform child in go.transform)
                foreach (Component c in ActiveComponents(child.gameObject)) yield return c;
        }

        /// <summary>The text of every active UI Text and shown TextMesh, "object: text".</summary>
        public IEnumerable<string> Texts()
        {
            foreach (GameObject go in Engine.RootObjects())
                foreach (Component c in ActiveComponents(go))
                {
                    string text = null;
                    // A TextMesh counts only while its Renderer is enabled, and a UI Text only
                    // while the component itself is enabled. Line breaks become " / " so that each
                    // text stays on one output line.
                    if (c is TextMesh mesh && mesh.GetComponent<Renderer>().enabled) text = mesh.text;
                    else if (c is UnityEngine.UI.Text ui && ui.enabled) text = ui.text;
                    if (text != null) yield return c.gameObject.name + ": " + text.Replace("\n", " / ");
                }
        }
    }
}
