// Stand-in for the Unity engine's Time, Screen, Input, Application, PlayerPrefs, Debug and SystemInfo (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Simulated clock: each frame is a fixed step, scaled by timeScale for game time.</summary>
    public static class Time
    {
        static double gameTime, realTime;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time => (float)gameTime;
        /// <summary>
        /// Unity measures deltaTime from each real frame; here it is always the fixed
        /// EngineLoop.Step times timeScale, so runs give the same numbers every time.
        /// </summary>
        public static float deltaTime => EngineLoop.Step * timeScale;
        /// <summary>
        /// Unity reads a real clock; here the value is only the sum of the simulated steps and
        /// ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup => (float)realTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            gameTime += step * timeScale;
            realTime += step;
            frameCount++;
        }

        internal static void Reset()
        {
            gameTime = realTime = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>The phone's screen: portrait, fixed size.</summary>
    public static class Screen
    {
        /// <summary>
        /// Unity reports the current display resolution; here the size is fixed.
        /// </summary>
        public static int width => 480;
        public static int height => 800;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Input fed by the player: a key press or one touch, visible during the next frame only.</summary>
    public static class Input
    {
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static Touch? pendingTouch, touch;

        public static void PressKey(KeyCode key) => pendingKeys.Add(key);
        public static void SetTouch(Vector2 screenPosition, TouchPhase phase) =>
            pendingTouch = new Touch { position = screenPosition, phase = phase };

        internal static void BeginFrame()
        {
            keysUp = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
            touch = pendingTouch;
            pendingTouch = null;
        }

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Unity reports every finger touching the screen; here there is at most one touch.
        /// </summary>
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "persistent");

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The folder for saved data (prefs, database); the player and tests set it.</summary>
        public static string persistentDataPath { get { return dataPath; } set { dataPath = value; } }

        /// <summary>Switches to the registered scene at the start of the next frame.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            EngineLoop.RequestScene(levelName, op);
            return op;
        }

        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    /// <summary>Key-value settings kept in prefs.txt under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        internal static void Forget() => values = null;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        /// <summary>The values of the current file; read again when persistentDataPath has changed.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unity writes PlayerPrefs to disk on Save or when the application quits; here every
            // change rewrites the whole file at once.
            Save();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var lines = Values.Select(kv => string.Join("\t",
                kv.Value is int ? "i" : kv.Value is float ? "f" : "s", Escape(kv.Key),
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>Writes one line per message to standard error.</summary>
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string kind, object message)
        {
            string text = (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | ");
            lock (gate) Console.Error.WriteLine($"[{kind}] {text}");
        }

        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
    }

    /// <summary>This machine's processor count and memory size.</summary>
    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>Memory in megabytes.</summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static bool supportsImageEffects => true;
    }
}
