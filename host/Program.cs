// The player: starts a scene, reads commands from standard input (one a line), runs them in order
// with at least one frame after each, prints what they show, and exits at the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Arguments are read left to right. "--data DIR" takes the next argument as the data
    /// directory, and any other argument replaces the scene name. For example, "--data saves
    /// BonzaHome" gives data "saves" and scene "BonzaHome", and with no arguments the scene is
    /// SelectGame.
    /// </summary>
    public static int Main(string[] args)
    {
        string data = null, scene = "SelectGame";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else scene = args[i];
        }
        Start(data, scene);
        string line;
        while ((line = Console.ReadLine()) != null && !EngineLoop.QuitRequested) Run(line);
        EngineLoop.Quit();
        return 0;
    }

    /// <summary>A fresh play session: the engine reset, the scenes registered in build order, the first one loaded.</summary>
    public static void Start(string dataDir, string scene)
    {
        EngineLoop.Reset();
        // The data directory is replaced only when --data was given, and GetFullPath resolves a
        // relative one against the working directory.
        if (dataDir != null) Application.persistentDataPath = Path.GetFullPath(dataDir);
        // Builders yields scenes sorted by ascending Order, so registration follows the
        // attributes' Order values rather than the order of the types in the assembly.
        foreach (var build in Builders()) EngineLoop.RegisterScene(build.Scene.Name, build.Build);
        EngineLoop.LoadSceneNow(scene);
        // One frame runs right after loading, as Run does after each command.
        EngineLoop.Frame();
    }

    /// <summary>
    /// Scans every type of this assembly for static methods, public or not, that carry
    /// SceneAttribute, sorts them by Order (ties keep the order reflection returns) and binds each
    /// as an Action. Delegate.CreateDelegate throws if a marked method takes parameters or returns
    /// a value.
    /// </summary>
    static IEnumerable<(SceneAttribute Scene, Action Build)> Builders() =>
        typeof(Program).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Select(m => (Scene: m.GetCustomAttribute<SceneAttribute>(), Method: m))
            .Where(p => p.Scene != null)
            .OrderBy(p => p.Scene.Order)
            .Select(p => (p.Scene, (Action)Delegate.CreateDelegate(typeof(Action), p.Method)));

    /// <summary>Runs one command line, then at least one frame.</summary>
    public static void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' are skipped without an echo and without a frame.
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        // The command is the text before the first space and the rest is its argument: "click
        // Canvas/Play" gives cmd "click" and rest "Canvas/Play". Command names are matched
        // case-sensitively.
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        int frames = 1;
        switch (cmd)
        {
            case "show":
                // With no argument every root is shown, from a snapshot array. With a path, Active
                // prints why and yields null when the object is missing or inactive, and the null
                // check skips it.
                foreach (var root in rest.Length == 0 ? EngineLoop.Roots().ToArray() : new[] { Active(rest) })
                    if (root != null) Show(root.transform, 0);
                break;
            case "click":
                if (Active(rest) is GameObject target) EngineLoop.PointerClick(target);
                break;
            case "down":
                if (Point(rest) is Vector2 down) EngineLoop.PointerDown(down);
                break;
            case "move":
                if (Point(rest) is Vector2 move) EngineLoop.PointerMove(move);
                break;
            case "up":
                EngineLoop.PointerUp();
                break;
            case "key":
                // Key names are parsed ignoring case, so "key escape" and "key Escape" both give
                // KeyCode.Escape.
                if (Enum.TryParse(rest, true, out KeyCode key)) EngineLoop.KeyDown(key);
                else Console.WriteLine("no key: " + rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "wait":
                // The frame count is the seconds divided by the frame step, rounded up. The 1e-4
                // keeps a float quotient such as 3.0000002 at 3 frames rather than 4, and Math.Max
                // makes "wait 0" still run one frame.
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
                    frames = Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameStep - 1e-4));
                else Console.WriteLine("not a number of seconds: " + rest);
                break;
            case "scene":
                Console.WriteLine(SceneManager.GetActiveScene().name);
                break;
            case "pause":
            case "resume":
                EngineLoop.Pause(cmd == "pause");
                break;
            default:
                Console.WriteLine("unknown command: " + cmd);
                break;
        }
        // A quit requested partway through a wait stops the remaining frames.
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
    }

    /// <summary>An object by its path of names from a root, joined by '/'.</summary>
    public static GameObject Find(string path)
    {
        // The first part names a root. When several roots share that name, each is tried in turn
        // and the first that resolves the whole path wins; a name that itself contains '/' cannot
        // be reached.
        string[] parts = path.Split('/');
        foreach (var root in EngineLoop.Roots().Where(r => r.name == parts[0]))
        {
            var t = parts.Length == 1 ? root.transform : FindIn(root.transform, parts, 1);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // Prefers an active object where names repeat.
    static Transform FindIn(Transform t, string[] parts, int i)
    {
        if (i == parts.Length) return t;
        Transform found = null;
        // A matching child that resolves the rest of the path is kept if nothing is kept yet. It
        // is replaced only by a later active match while the kept one is inactive, so the result
        // is the first active match, else the first match.
        foreach (Transform c in t)
            if (c.name == parts[i] && FindIn(c, parts, i + 1) is Transform r && (found == null || (!found.gameObject.activeInHierarchy && r.gameObject.activeInHierarchy)))
                found = r;
        return found;
    }

    /// <summary>
    /// Callers act only on a non-null result, so a missing or inactive object is reported here and
    /// the command does nothing with it.
    /// </summary>
    static GameObject Active(string path)
    {
        var go = Find(path);
        if (go == null) Console.WriteLine("no object: " + path);
        else if (!go.activeInHierarchy) { Console.WriteLine("inactive: " + path); return null; }
        return go;
    }

    static Vector2? Point(string rest)
    {
        // Exactly two invariant-culture numbers are read as screen coordinates, as in "down 120
        // 340.5". Anything else is taken as an object path and turned into that object's screen
        // point.
        var parts = rest.Split(' ');
        if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            return new Vector2(x, y);
        return Active(rest) is GameObject go ? EngineLoop.ScreenPointOf(go) : (Vector2?)null;
    }

    // type PATH TEXT: the longest leading part that names an object is the path.
    static void TypeText(string rest)
    {
        // Trying the longest prefix first lets paths contain spaces. For "A/b c hello world", if
        // "A/b c" names an object, the prefixes of five, four and three words are tried first, and
        // the text becomes "hello world". Unlike the other commands, Find here also accepts
        // inactive objects.
        var words = rest.Split(' ');
        for (int n = words.Length; n >= 1; n--)
        {
            var go = Find(string.Join(" ", words.Take(n)));
            if (go == null) continue;
            string text = string.Join(" ", words.Skip(n));
            // The component is matched by type name, so both UnityEngine.UI.InputField and
            // TMP_InputField are found, and their text and onEndEdit are reached through
            // reflection.
            var field = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name.Contains("InputField"));
            if (field == null) { Console.WriteLine("no input field: " + go.name); return; }
            field.GetType().GetProperty("text").SetValue(field, text);
            // onEndEdit is looked up first as a field and then as a property. If neither exists,
            // only the text is set; otherwise the event is invoked with the new text.
            var endEdit = field.GetType().GetField("onEndEdit")?.GetValue(field) ?? field.GetType().GetProperty("onEndEdit")?.GetValue(field);
            endEdit?.GetType().GetMethod("Invoke").Invoke(endEdit, new object[] { text });
            return;
        }
        Console.WriteLine("no object: " + rest);
    }

    static void Show(Transform t, int depth)
    {
        // Each object gets one line, indented two spaces per depth and followed by marks from its
        // components. For example, a Toggle that is on at depth 1 prints two spaces, its name,
        // then " [x]".
        var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        foreach (var c in t.GetComponents<Component>())
        {
            switch (c)
            {
                // An Image shows its sprite even when the Image is disabled, while a
                // SpriteRenderer shows it only when enabled.
                case Image image when image.sprite != null: sb.Append(" <").Append(image.sprite.name).Append('>'); break;
                case SpriteRenderer sr when sr.sprite != null && sr.enabled: sb.Append(" <").Append(sr.sprite.name).Append('>'); break;
                case Toggle toggle: sb.Append(toggle.isOn ? " [x]" : " [ ]"); break;
                // An enabled, interactable button falls through to the default case, which adds
                // nothing for it because Button has no string text property.
                case Button button when !button.enabled || !button.IsInteractable(): sb.Append(" (off)"); break;
                default:
                    // Text is printed for UI Text and for any TMPro component with a string text
                    // property, unless it is a disabled Behaviour. A null text becomes "", and
                    // newlines are written as \n so each object stays on one line.
                    if (!(c is Behaviour b && !b.enabled) && c.GetType().GetProperty("text", typeof(string)) is PropertyInfo p && (c is Text || c.GetType().Namespace == "TMPro"))
                        sb.Append(" \"").Append(((string)p.GetValue(c) ?? "").Replace("\n", "\\n")).Append('"');
                    break;
            }
        }
        Console.WriteLine(sb.ToString());
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, depth + 1);
    }
}

/// <summary>Marks a static method that builds one scene; Order is its place in the build order.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class SceneAttribute : Attribute
{
    /// <summary>
    /// Name is the key the scene is registered and loaded under; the scene argument and the default
    /// SelectGame refer to it.
    /// </summary>
    public string Name { get; }
    public int Order { get; }
    public SceneAttribute(string name, int order) { Name = name; Order = order; }
}
