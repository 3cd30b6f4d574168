// Stand-in for the Unity engine: Input (with the host's Press, Release and SetAxis), KeyCode, Time,
// Cursor, PlayerPrefs, Debug and Application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift = 304,
        LeftControl = 306,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_released = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        // Host side: a key goes down or up before the next frame.
        public static void Press(KeyCode key)
        {
            if (s_held.Add(key))
            {
                s_pressed.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            if (s_held.Remove(key))
            {
                s_released.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_axes[axisName] = value;
        }

        internal static void NextFrame()
        {
            s_down = new HashSet<KeyCode>(s_pressed);
            s_up = new HashSet<KeyCode>(s_released);
            s_pressed.Clear();
            s_released.Clear();
        }

        internal static void Clear()
        {
            s_held.Clear();
            s_pressed.Clear();
            s_released.Clear();
            s_down.Clear();
            s_up.Clear();
            s_axes.Clear();
        }

        // Lower-case key names; an unknown or empty name is false.
        public static bool GetKey(string name)
        {
            return name != null && name.Length == 1 && name[0] >= 'a' && name[0] <= 'z' && s_held.Contains((KeyCode)name[0]);
        }

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down.Contains(KeyCode.Mouse0); }

        public static bool GetButton(string buttonName) { return Button(buttonName, s_held); }
        public static bool GetButtonDown(string buttonName) { return Button(buttonName, s_down); }
        public static bool GetButtonUp(string buttonName) { return Button(buttonName, s_up); }

        // The Input Manager's defaults.
        static bool Button(string buttonName, HashSet<KeyCode> keys)
        {
            switch (buttonName)
            {
                case "Fire1": return keys.Contains(KeyCode.Mouse0) || keys.Contains(KeyCode.LeftControl);
                case "Jump": return keys.Contains(KeyCode.Space);
                // Unity's Input Manager also defines defaults such as Fire2, Fire3, Submit and
                // Cancel, and in this stub those throw as an unset button would.
                default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            }
        }

        public static float GetAxis(string axisName)
        {
            // An axis the host never set reads 0, with no smoothing; Unity throws
            // ArgumentException for an axis that is not set up.
            return s_axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public static class Time
    {
        internal static double s_time;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)s_time; } }
        public static int frameCount { get { return Engine.s_frame; } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_time += deltaTime;
        }

        internal static void Clear()
        {
            s_time = 0;
            timeScale = 1;
            deltaTime = 0;
            unscaledDeltaTime = 0;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only; Unity writes preferences to disk and keeps them between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

        public static void SetFloat(string key, float value) { s_prefs[key] = value; }
        public static void SetString(string key, string value) { s_prefs[key] = value; }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return s_prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
        public static void DeleteAll() { s_prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static void Quit() { Engine.QuitRequested = true; }
    }
}
