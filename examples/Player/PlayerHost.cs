/*
 * Runs a game scene without a player, driven by text commands. The constructor resets the engine
 * host, sets a 720x1280 screen, points the save folder at a full path and adds each named
 * MonoBehaviour to its own new GameObject. Main reads standard input line by line. Each line goes
 * to Execute, which first runs frames for the wall time since the last command, then splits the
 * line into arguments and hands them to Run. Run finds objects by path through Find, which prints
 * an error for a missing path. The idleWatch stopwatch is the state shared between commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Examples
{
    /// <summary>
    /// Does the player's part: creates a scene's root scripts, then runs input commands between frames.
    /// </summary>
    public class PlayerHost
    {
        /// <summary>
        /// Length of the single frame run after an input command, so its effect is processed before
        /// the next command.
        /// </summary>
        private const float FRAME_F = 1f / 30f;
        /// <summary>
        /// Cap on idle catch-up: a 45 second gap between commands runs only 10 seconds of frames.
        /// </summary>
        private const float MAX_IDLE_F = 10f;

        /// <summary>
        /// Started at the end of the constructor and restarted after each handled command, so it
        /// measures the gap between commands.
        /// </summary>
        private readonly Stopwatch idleWatch = new Stopwatch();

        /// <summary>
        /// Sets the screen and the save folder, then creates one GameObject per script class name.
        /// </summary>
        public PlayerHost(string InDataDir, params string[] InScripts)
        {
            EngineHost.Reset();
            EngineHost.SetScreen(720, 1280);
            // GetFullPath resolves a relative folder against the working directory, so the default
            // "save" becomes an absolute path.
            Application.persistentDataPath = Path.GetFullPath(InDataDir);
            Directory.CreateDirectory(Application.persistentDataPath);
            foreach (var script in InScripts)
            {
                var type = FindScript(script);
                // An unknown script name is reported and skipped, and the remaining scripts are
                // still created.
                if (null == type)
                {
                    Console.WriteLine("error: no script " + script);
                    continue;
                }
                new GameObject(script).AddComponent(type);
            }
            idleWatch.Start();
        }

        /// <summary>
        /// Runs frames for the wall time since the last command, then the command; false on quit.
        /// </summary>
        public bool Execute(string InLine)
        {
            // Frames run before the command is parsed, so timers and animations catch up first.
            EngineHost.Run(Math.Min((float)idleWatch.Elapsed.TotalSeconds, MAX_IDLE_F));
            // A quoted run becomes one argument without its quotes; anything else splits on
            // whitespace. For example, tap "Canvas/Play Button" gives ["tap", "Canvas/Play
            // Button"].
            var args = Regex.Matches(InLine, "\"([^\"]*)\"|\\S+")
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            // A quit the game requested during the catch-up frames ends the loop before the
            // command runs.
            if (EngineHost.QuitRequested || (args.Count > 0 && args[0] == "quit"))
            {
                return false;
            }
            // A blank line has no arguments and is skipped without an error.
            if (args.Count > 0 && !Run(args))
            {
                Console.WriteLine("error: unknown command: " + InLine);
            }
            // The restart comes after the command's own frames, so the next catch-up does not
            // count them again.
            idleWatch.Restart();
            return !EngineHost.QuitRequested;
        }

        /// <summary>
        /// Runs one command; false when it is not known or malformed.
        /// </summary>
        private static bool Run(List<string> InArgs)
        {
            var count = InArgs.Count;
            // Each case guard checks the argument count and any numeric parse. A failed guard
            // falls through to false, which is reported as an unknown command. A missing object
            // only prints its own error and still returns true.
            switch (InArgs[0])
            {
                case "wait" when count == 2
                    && float.TryParse(InArgs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    EngineHost.Run(seconds);
                    return true;
                case "tap" when count == 2:
                    var target = Find(InArgs[1]);
                    if (null != target)
                    {
                        EngineHost.Tap(target);
                    }
                    return true;
                case "swipe" when count > 1:
                    // Find prints an error for every missing cell. If any cell is missing, no
                    // pointer events are sent at all.
                    var cells = InArgs.Skip(1).Select(Find).ToList();
                    if (cells.All(c => null != c))
                    {
                        // Pointer down on the first cell, enter on each later cell in order, then
                        // up, followed by one frame.
                        EngineHost.PointerDown(cells[0]);
                        foreach (var cell in cells.Skip(1))
                        {
                            EngineHost.PointerEnter(cell);
                        }
                        EngineHost.PointerUp();
                        EngineHost.Frame(FRAME_F);
                    }
                    return true;
                case "drag" when count == 4 && float.TryParse(InArgs[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx)
                    && float.TryParse(InArgs[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy):
                    var dragged = Find(InArgs[1]);
                    if (null != dragged)
                    {
                        EngineHost.Drag(dragged, new Vector2(dx, dy));
                        EngineHost.Frame(FRAME_F);
                    }
                    return true;
                // The second argument must be Component.Method, and any further arguments are the
                // method's parameters.
                case "call" when count > 2 && InArgs[2].Contains('.'):
                    Call(InArgs[1], InArgs[2], InArgs.Skip(3).ToArray());
                    return true;
                case "touch" when count == 2 && int.TryParse(InArgs[1], out var touches):
                    EngineHost.TouchCount = touches;
                    EngineHost.Frame(FRAME_F);
                    return true;
                case "gui" when count == 2:
                case "gui" when count == 3 && int.TryParse(InArgs[2], out _):
                    // int.Parse cannot fail here because the guard already parsed the same text.
                    // The count defaults to 1.
                    EngineHost.PressGui(InArgs[1], count == 3 ? int.Parse(InArgs[2]) : 1);
                    EngineHost.Frame(FRAME_F);
                    return true;
                case "type" when count == 3 && int.TryParse(InArgs[1], out var field):
                    EngineHost.TypeGui(field, InArgs[2]);
                    EngineHost.Frame(FRAME_F);
                    return true;
                case "pause" when count == 1:
                case "resume" when count == 1:
                    // Pause and resume share this call, with true only for pause. No frame is run
                    // afterwards.
                    EngineHost.ApplicationPause(InArgs[0] == "pause");
                    return true;
                case "show" when count == 1:
                    // With no path, the whole hierarchy is listed from the scene roots with an
                    // empty prefix.
                    ShowAll(EngineHost.Roots, "", 0);
                    return true;
                case "show" when count == 2:
                    var root = Find(InArgs[1]);
                    if (null != root)
                    {
                        Show(root, InArgs[1], 0);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Invokes a public method of the named component on the object at InPath, as a wired button would.
        /// </summary>
        private static void Call(string InPath, string InMethod, string[] InValues)
        {
            var target = Find(InPath);
            if (null == target)
            {
                return;
            }
            // Only the last dot splits: "A.B.C" gives component name "A.B" and method "C".
            var dot = InMethod.LastIndexOf('.');
            // Inactive children are included, but the filter keeps only components on the target
            // itself.
            var component = target.GetComponentsInChildren<Component>(true)
                .FirstOrDefault(c => c.gameObject == target && c.GetType().Name == InMethod.Substring(0, dot));
            // The first public method with that name and the same number of parameters wins.
            // Same-arity overloads are not told apart.
            var method = component?.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == InMethod.Substring(dot + 1) && m.GetParameters().Length == InValues.Length);
            if (null == method)
            {
                Console.WriteLine("error: no method " + InMethod + " on " + InPath);
                return;
            }
            var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
            try
            {
                // Each string is converted to its parameter's type. Enums are parsed by name;
                // other types use invariant culture, so "1.5" becomes 1.5f.
                method.Invoke(component, InValues.Select((v, i) => types[i].IsEnum
                    ? Enum.Parse(types[i], v)
                    : Convert.ChangeType(v, types[i], CultureInfo.InvariantCulture)).ToArray());
            }
            catch (Exception e)
            {
                // Invoke wraps a thrown exception, so the inner message is printed when there is
                // one. Conversion errors land here too.
                Console.WriteLine("error: " + InMethod + ": " + (e.InnerException ?? e).Message);
            }
        }

        private static GameObject Find(string InPath)
        {
            var target = EngineHost.Find(InPath);
            if (null == target)
            {
                Console.WriteLine("error: no object " + InPath);
            }
            return target;
        }

        /// <summary>
        /// Prints an active object (indented path, local position, text) and its active children.
        /// </summary>
        private static void Show(GameObject InObject, string InPath, int InDepth)
        {
            // An inactive object is not printed, and neither is its subtree.
            if (!InObject.activeSelf)
            {
                return;
            }
            var trans = InObject.transform;
            var pos = trans.localPosition;
            // Only a Text on this object counts, not one on a child.
            var text = InObject.GetComponentsInChildren<Text>(true).FirstOrDefault(t => t.gameObject == InObject);
            // At depth 1, path "Canvas/Title" at (0, 120.5, 0) prints "  Canvas/Title (0, 120.5,
            // 0)" plus the quoted text. Newlines are escaped so each object stays on one line.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##}){5}",
                new string(' ', InDepth * 2), InPath, pos.x, pos.y, pos.z,
                null != text ? " \"" + text.text.Replace("\n", "\\n") + "\"" : ""));
            var children = new List<GameObject>();
            for (int i = 0; i < trans.childCount; i++)
            {
                children.Add(trans.GetChild(i).gameObject);
            }
            ShowAll(children, InPath + "/", InDepth + 1);
        }

        /// <summary>
        /// Shows siblings, naming the k-th of a repeated name "name#k".
        /// </summary>
        private static void ShowAll(IList<GameObject> InObjects, string InPrefix, int InDepth)
        {
            for (int i = 0; i < InObjects.Count; i++)
            {
                var name = InObjects[i].name;
                // k is one more than the number of earlier siblings with the same name. Names
                // Item, Item, Other, Item print as Item, Item#2, Other, Item#3.
                var k = InObjects.Take(i).Count(o => o.name == name) + 1;
                Show(InObjects[i], InPrefix + name + (k > 1 ? "#" + k : ""), InDepth);
            }
        }

        /// <summary>
        /// The MonoBehaviour class of that simple name, in the game assembly or any loaded one.
        /// </summary>
        private static Type FindScript(string InName)
        {
            // The Game assembly comes first, so its class wins over a same-named class in another
            // assembly.
            return new[] { Assembly.Load("Game") }.Concat(AppDomain.CurrentDomain.GetAssemblies())
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == InName && typeof(MonoBehaviour).IsAssignableFrom(t));
        }

        /// <summary>
        /// Args: [--data DIR] Script...; commands come from standard input until quit or its end.
        /// </summary>
        public static int Main(string[] InArgs)
        {
            // With "--data dir A B", the folder is "dir" and the scripts are A and B. Both the
            // flag and its value are removed from the script list.
            var data = Array.IndexOf(InArgs, "--data");
            var host = new PlayerHost(data >= 0 && data + 1 < InArgs.Length ? InArgs[data + 1] : "save",
                InArgs.Where((a, i) => data < 0 || (i != data && i != data + 1)).ToArray());
            string line;
            // The loop stops at the end of input (ReadLine returns null) or when Execute returns
            // false.
            while (null != (line = Console.ReadLine()) && host.Execute(line))
            {
            }
            return 0;
        }
    }
}
