// Stand-in for Unity's static services: Time, Input, Screen, Application, PlayerPrefs, Resources,
// TextAsset and Debug. Unity cannot be had here; the console host sets the clock, keys, touches
// and screen, and PlayerPrefs are kept in a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float frameDelta = 1f / 60f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts whole frames of frameDelta, so it follows the host's fixed step, not wall-clock
        /// time as it does in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Advance()
        {
            unscaledDeltaTime = frameDelta;
            deltaTime = frameDelta * timeScale;
            unscaledTime += frameDelta;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; frameDelta = 1f / 60f; deltaTime = 0; unscaledDeltaTime = 0; time = 0; unscaledTime = 0; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly List<Touch> current = new List<Touch>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }

        // host side
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else held.Remove(key);
        }
        public static void SetTouches(params Touch[] touches) { current.Clear(); current.AddRange(touches); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); current.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that the host may set; Unity reports the real window or display size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "lacrosse-data");

        public static void LoadLevel(int index) { Engine.QueueLoad(index); }
        public static void LoadLevel(string name) { Engine.QueueLoad(name); }
        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); QuitRequested = true; }
        public static bool QuitRequested;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            Object registered = Engine.LoadResource(path);
            if (registered != null) return registered;
            foreach (string ext in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = FilePath;
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length < 3) continue;
                            string v = Uri.UnescapeDataString(p[2]);
                            values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                                : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                        }
                }
                return values;
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t"
                + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// <summary>Every key with its value, for the host's `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(kv => kv.Key, StringComparer.Ordinal); }
        internal static void Forget() { values = null; }
    }

    public static class Debug
    {
        /// <summary>
        /// Prints only when Engine.LogEnabled is set; Unity always sends the message to its log.
        /// </summary>
        public static void Log(object message) { if (Engine.LogEnabled) Console.WriteLine("[log] " + message); }
        /// <summary>
        /// Warnings and errors go through Log unchanged, so they lose the severity that Unity gives
        /// them.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
        /// <summary>
        /// Empty body: nothing is drawn, whereas Unity shows the line in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
