// The console host: does the engine's part for the game scripts. It builds the scenes as the Unity
// editor would hold them, runs frames, and turns typed commands (one a line, from standard input)
// into the clicks, keys and touches a player would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A fresh engine with the game's scenes registered and the main menu loaded.</summary>
    public static void Start(string dataDir, int seed)
    {
        // Order matters: the engine and statics are cleared before content and scenes are
        // registered, and scene 0 loads only after all three scenes exist.
        Engine.Reset();
        FreshStatics();
        Application.persistentDataPath = dataDir;
        Directory.CreateDirectory(dataDir);
        // The seed makes random choices repeat from run to run with the same input.
        UnityEngine.Random.InitState(seed);
        Content.Build();
        Engine.RegisterScene(0, "MainMenu", MainMenuScene.Build);
        Engine.RegisterScene(1, "Arena_Scene", ArenaScene.Build);
        Engine.RegisterScene(2, "Football_Match", FootballScene.Build);
        Engine.LoadSceneNow(0);
    }

    // The game scripts' static fields as a new process has them: singleton instances and other
    // references empty, values (tuning numbers, ids) as first read, so no start sees another's.
    static Dictionary<FieldInfo, object> freshStatics;
    /// <summary>
    /// The snapshot is taken on the first call only, which happens in Start before any content is
    /// built; later calls restore it.
    /// </summary>
    static void FreshStatics()
    {
        // A quit from an earlier session would otherwise stop Frames and Main at once.
        Application.QuitRequested = false;
        if (freshStatics == null)
            freshStatics = typeof(mGameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .ToDictionary(f => f, f => f.FieldType.IsValueType || f.FieldType == typeof(string) ? f.GetValue(null) : null);
        foreach (var kv in freshStatics) kv.Key.SetValue(null, kv.Value);
    }

    /// <summary>
    /// Stops early once the game asks to quit, so no frames run after it.
    /// </summary>
    public static void Frames(int n) { for (int i = 0; i < n && !Application.QuitRequested; i++) Engine.Frame(); }
    /// <summary>
    /// Rounds up, so a partial frame counts as a whole one: 0.05 s at a delta of 0.02 runs 3
    /// frames.
    /// </summary>
    public static void Seconds(float s) { Frames(Mathf.CeilToInt(s / Time.frameDelta)); }

    public static int Main(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "lacrosse-data");
        int seed = 1;
        // A flag given as the last argument, with no value after it, is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
        }
        Start(data, seed);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are neither echoed nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { if (!Run(line)) break; }
            catch (Exception ex) { Console.WriteLine("error: " + (ex.InnerException ?? ex).Message); }
            if (Application.QuitRequested) break;
        }
        return 0;
    }

    /// <summary>Runs one command; false ends the session.</summary>
    public static bool Run(string line)
    {
        string[] w = Split(line);
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); break;
            case "seconds": Seconds(Float(w[1])); break;
            case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
            case "type": Type(w[1], string.Join(" ", w.Skip(2))); break;
            // The second word is a connecting word and is skipped.
            case "drag": Drag(w[1], w[3]); break;
            case "key": Key(w[1], int.Parse(w[2])); break;
            case "stick": Stick(Float(w[1]), Float(w[2]), int.Parse(w[3])); break;
            // Any direction other than "left" counts as right; the same holds for hold.
            case "swipe": Swipe(w[1] == "left" ? -1 : 1); break;
            case "hold": Hold(w[1] == "left" ? -1 : 1, int.Parse(w[2])); break;
            case "show": Console.Write(Show()); break;
            case "arena": Console.Write(ArenaReport()); break;
            case "prefs": foreach (var kv in PlayerPrefs.All()) Console.WriteLine(kv.Key + " = " + kv.Value); break;
            case "log": Engine.LogEnabled = w[1] == "on"; break;
            case "inspect": Console.Write(Inspect(Find(w[1]))); break;
            case "remote": Console.Write(Remote(w.Skip(1).ToArray())); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "quit": Engine.Broadcast("OnApplicationQuit"); return false;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        return true;
    }

    /// <summary>
    /// Quotes group words with spaces, and "" yields an empty argument; runs of unquoted spaces
    /// yield no empty words.
    /// </summary>
    static string[] Split(string line)
    {
        var parts = new List<string>();
        var cur = new System.Text.StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any || cur.Length > 0) parts.Add(cur.ToString()); cur.Clear(); any = false; }
            else cur.Append(c);
        }
        if (any || cur.Length > 0) parts.Add(cur.ToString());
        return parts.ToArray();
    }
    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The i-th active, enabled component of a type named TYPE[#i] in the loaded scenes.</summary>
    public static Component Find(string spec)
    {
        string[] p = spec.Split('#');
        // With no #i, the first match is used; order is whatever FindObjectsOfType returns.
        int index = p.Length > 1 ? int.Parse(p[1]) : 0;
        var all = AllOfType(p[0]);
        if (index >= all.Count) throw new Exception("no active " + spec + " (" + all.Count + " found)");
        return all[index];
    }
    static List<Component> AllOfType(string typeName)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Component)).Cast<Component>()
            .Where(c => c.GetType().Name == typeName).ToList();
    }

    public static object Call(string spec, string method, params string[] args)
    {
        Component c = Find(spec);
        // Overloads are told apart only by argument count; the first public one with the name and
        // count wins.
        var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
            ?? throw new Exception(spec + " has no public " + method + "/" + args.Length);
        var ps = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
        object r = m.Invoke(c, values);
        // A returned IEnumerator is started as a coroutine on that component, or its body would
        // never run.
        if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
        return r;
    }
    static object Convert(string s, System.Type t)
    {
        if (s == "null") return null;
        if (t == typeof(int)) return int.Parse(s);
        if (t == typeof(float)) return Float(s);
        // Any word other than "true" passes false.
        if (t == typeof(bool)) return s == "true";
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(string)) return s;
        // Component arguments use the same TYPE#i spec as the target.
        if (typeof(Component).IsAssignableFrom(t)) return Find(s);
        throw new Exception("can't pass " + s + " as " + t.Name);
    }

    static void Type(string typeField, string text)
    {
        string[] p = typeField.Split('.');
        Component c = Find(p[0]);
        // The field may be private; it must hold an InputField.
        var f = c.GetType().GetField(p[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        ((InputField)f.GetValue(c)).text = text;
    }

    static void Drag(string from, string onto)
    {
        Component a = Find(from), b = Find(onto);
        var data = new PointerEventData(null) { pointerDrag = a.gameObject, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        foreach (var h in a.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        // One frame between begin and drag lets the game react to the drag starting.
        Frames(1);
        foreach (var h in a.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (var h in b.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (var h in a.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Frames(1);
    }

    static readonly Dictionary<string, KeyCode> keys = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().ToDictionary(k => k.ToString().ToLowerInvariant());
    static void Key(string key, int n)
    {
        KeyCode k = keys[key.ToLowerInvariant()];
        // Held for n frames, then one frame with the key up so the release is seen.
        Input.SetKey(k, true);
        Frames(n);
        Input.SetKey(k, false);
        Frames(1);
    }

    /// <summary>Holds a touch on the on-screen stick, offset by (x, y) of its radius, for n frames.</summary>
    static void Stick(float x, float y, int n)
    {
        var js = (Joystick_Script)Find("Joystick_Script");
        // x and y are fractions of the stick's radius: (1, 0) puts the finger at the right edge.
        Vector2 at = js.center + new Vector2(x, y) * js.radius;
        // The touch begins on the stick's centre and only then moves to the offset.
        Input.SetTouches(new Touch { fingerId = 5, position = js.center, phase = TouchPhase.Began });
        Frames(1);
        for (int i = 0; i < n; i++) { Input.SetTouches(new Touch { fingerId = 5, position = at, phase = TouchPhase.Moved }); Frames(1); }
        Lift(5, at);
    }

    static void Swipe(int dir)
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouches(new Touch { fingerId = 1, position = start, phase = TouchPhase.Began });
        Frames(1);
        for (int i = 1; i <= 5; i++)
        {
            // Five 60-pixel steps, 300 in all, which is where Lift ends the touch.
            Input.SetTouches(new Touch { fingerId = 1, position = start + new Vector2(dir * 60f * i, 0), deltaPosition = new Vector2(dir * 60f, 0), phase = TouchPhase.Moved });
            Frames(1);
        }
        Lift(1, start + new Vector2(dir * 300f, 0));
    }

    static void Hold(int side, int n)
    {
        // Each side's touch sits at 10% or 90% of the screen width, halfway up.
        Vector2 at = new Vector2(side < 0 ? Screen.width * 0.1f : Screen.width * 0.9f, Screen.height / 2f);
        Input.SetTouches(new Touch { fingerId = 2, position = at, phase = TouchPhase.Began });
        Frames(1);
        // a short slide toward the side first: a held touch turns the way it last moved
        at += new Vector2(side * 20f, 0f);
        Input.SetTouches(new Touch { fingerId = 2, position = at, deltaPosition = new Vector2(side * 20f, 0f), phase = TouchPhase.Moved });
        Frames(1);
        // After the slide the finger stays still, reported as Stationary each frame.
        for (int i = 0; i < n; i++) { Input.SetTouches(new Touch { fingerId = 2, position = at, phase = TouchPhase.Stationary }); Frames(1); }
        Lift(2, at);
    }

    /// <summary>The finger leaves the screen at `at`: one frame with the touch Ended, then one with no touch.</summary>
    static void Lift(int finger, Vector2 at)
    {
        Input.SetTouches(new Touch { fingerId = finger, position = at, phase = TouchPhase.Ended });
        Frames(1);
        // No touches at all, so no finger is left down.
        Input.SetTouches();
        Frames(1);
    }

    static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    /// <summary>The screen: every active Text, Image, Button and GUI label (font size), with its object path; what is heard.</summary>
    public static string Show()
    {
        var sb = new System.Text.StringBuilder();
        foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)).Cast<Component>())
        {
            // Newlines are escaped so each entry stays on one output line.
            if (c is Text t) sb.AppendLine(PathOf(t.transform) + " [Text] \"" + t.text.Replace("\n", "\\n") + "\"");
            else if (c is Image i) sb.AppendLine(PathOf(i.transform) + " [Image] sprite=" + (i.sprite == null ? "none" : i.sprite.name)
                + " color=" + i.color + (i.fillAmount < 1f ? " fill=" + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            else if (c is Button b) sb.AppendLine(PathOf(b.transform) + " [Button] " + (b.interactable ? "interactable" : "disabled"));
            else if (c is AudioSource a && a.isPlaying) sb.AppendLine(PathOf(a.transform) + " [Audio] playing " + (a.clip == null ? "none" : a.clip.name));
        }
        for (int n = 0; n < GUI.Labels.Count; n++) sb.AppendLine("[GUI] size " + GUI.FontSizes[n] + " \"" + GUI.Labels[n] + "\"");
        sb.AppendLine("[Audio] listener volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
        return sb.ToString();
    }

    /// <summary>Public fields and properties of a component (materials with their colours).</summary>
    public static string Inspect(Component c)
    {
        var sb = new System.Text.StringBuilder(PathOf(c.transform) + " " + c.GetType().Name
            + " position=" + c.transform.position + " rotation=" + c.transform.eulerAngles + "\n");
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            sb.AppendLine("  " + f.Name + " = " + Describe(f.GetValue(c)));
        foreach (var p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            // Indexers and the properties every component shares are left out.
            if (p.GetIndexParameters().Length > 0 || p.DeclaringType == typeof(Component) || p.DeclaringType == typeof(UnityEngine.Object)) continue;
            object v;
            // Properties whose getters throw are left out instead of ending the listing.
            try { v = p.GetValue(c); } catch { continue; }
            sb.AppendLine("  " + p.Name + " = " + Describe(v));
        }
        return sb.ToString();
    }
    static string Describe(object v)
    {
        // A destroyed Unity object compares equal to null through Unity's own ==, although the
        // reference itself is not null.
        if (v == null || (v is UnityEngine.Object o && o == null)) return "null";
        if (v is Material m) return "Material " + m.name + " " + m.color;
        if (v is UnityEngine.Object uo) return uo.name + " (" + uo.GetType().Name + ")";
        // Strings are handled before IEnumerable so they aren't listed char by char.
        if (v is string s) return "\"" + s + "\"";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
        return System.Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static string ArenaReport() { return Arena.Report(); }
    static string Remote(string[] w) { return RemoteCommands.Run(w); }
}
