// Stand-in for the Unity engine (UnityEngine): time, input fed by the host, application, screen, log,
// PlayerPrefs kept in a file and Resources from the host's prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Space = 32, A = 97, D = 100, P = 112, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, Escape = 27 }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly Dictionary<int, int> buttons = new Dictionary<int, int>();
        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }

        // A press is down (and held) for the next frame, and up on the frame after.
        internal static void Press(KeyCode key) { keys[key] = Time.frameCount + 1; }
        internal static void PressMouse(int button, Vector3 position) { buttons[button] = Time.frameCount + 1; mousePosition = position; }
        internal static void Clear() { keys.Clear(); buttons.Clear(); held = false; }
        // The left button held down (a finger on the screen) until let go, wherever the pointer is moved meanwhile;
        // letting go is the button's up on the next frame.
        static bool held;
        internal static void Hold(bool down, Vector3 position) { if (held && !down) buttons[0] = Time.frameCount; held = down; mousePosition = position; }

        static bool At(int? frame, int offset) { return frame.HasValue && Time.frameCount == frame.Value + offset; }
        static int? Of<T>(Dictionary<T, int> d, T k) { int f; return d.TryGetValue(k, out f) ? f : (int?)null; }
        public static bool GetKeyDown(KeyCode key) { return At(Of(keys, key), 0); }
        public static bool GetKey(KeyCode key) { return At(Of(keys, key), 0); }
        public static bool GetKeyUp(KeyCode key) { return At(Of(keys, key), 1); }
        public static bool GetMouseButtonDown(int button) { return At(Of(buttons, button), 0); }
        public static bool GetMouseButton(int button) { return button == 0 && held || At(Of(buttons, button), 0); }
        public static bool GetMouseButtonUp(int button) { return At(Of(buttons, button), 1); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool isQuitting { get; internal set; }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void LoadLevel(int index) { Engine.LoadLevel(index >= 0 && index < Engine.Scenes.Count ? Engine.Scenes[index] : index.ToString()); }
        /// <summary>
        /// Only a flag is set and a line logged, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// The address is only logged, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
        public static void LogException(Exception e) { Engine.Write("Exception: " + e); }
        /// <summary>
        /// No line is drawn by any overload, unlike Unity, which draws it in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration) { }
    }

    /// <summary>Kept in memory; Save writes them to File when File is set (the host sets it and saves).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;
        public static string File
        {
            get { return file; }
            set { if (value != file) values = null; file = value; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (file != null && System.IO.File.Exists(file))
                    foreach (string line in System.IO.File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static void Set(string key, string value) { Values[key] = value; }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
        public static void Save()
        {
            if (file != null)
                System.IO.File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return Engine.Prefabs.TryGetValue(path, out o) ? o : null;
        }
    }
}
