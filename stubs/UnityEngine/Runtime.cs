// Stand-in for Unity's static services (UnityEngine): Time on the fixed frame step, Input set by the start
// program, Application scene loading through Engine's builders, Screen, Debug, Resources read from the game's
// Resources folder, and the plain platform calls (movies, screenshots, URLs) that keep their values only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Input keeps held keys, axes and touches in static collections that EndFrame counts down by
    /// Engine.FrameStep, while BeginFrame marks as down only keys that were not held at its
    /// previous call, so GetKeyDown is true for a single BeginFrame per hold.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the message to that object in
        /// the editor console.
        /// </summary>
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        static void Write(LogType type, object message)
        {
            if (Engine.LogHandler != null) Engine.LogHandler(type, message == null ? "Null" : message.ToString());
        }
    }

    public static class Time
    {
        static float s_Time, s_Delta, s_Unscaled, s_Real, s_TimeScale = 1f;
        public static float time { get { return s_Time; } }
        // Physics steps once a frame, so the last fixed step is at the frame's time.
        public static float fixedTime { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_Unscaled; } }
        public static float realtimeSinceStartup { get { return s_Real; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        internal static void Advance(float step)
        {
            s_Unscaled = step;
            s_Real += step;
            s_Delta = step * s_TimeScale;
            s_Time += s_Delta;
        }
        internal static void Reset() { s_Time = s_Delta = s_Unscaled = s_Real = 0f; s_TimeScale = 1f; }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, A = 97, C = 99, D = 100, P = 112, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase { Began, Stationary }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // The start program holds keys, axes and touches down for a time; scripts read them as from a device.
    public static class Input
    {
        static readonly Dictionary<KeyCode, float> s_Held = new Dictionary<KeyCode, float>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Previous = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyValuePair<float, float>> s_Axes = new Dictionary<string, KeyValuePair<float, float>>();
        static readonly List<KeyValuePair<Touch, float>> s_Touches = new List<KeyValuePair<Touch, float>>();

        // Holds a key for the given seconds of game time, starting with the next frame.
        public static void HoldKey(KeyCode key, float seconds) { s_Held[key] = seconds; }
        public static void SetAxis(string name, float value, float seconds) { s_Axes[name] = new KeyValuePair<float, float>(value, seconds); }
        public static void HoldTouch(Vector2 position, float seconds)
        {
            s_Touches.Add(new KeyValuePair<Touch, float>(new Touch { fingerId = s_Touches.Count, position = position, phase = TouchPhase.Began }, seconds));
        }

        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Previous.Clear(); s_Axes.Clear(); s_Touches.Clear(); }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            foreach (KeyCode k in s_Held.Keys) if (!s_Previous.Contains(k)) s_Down.Add(k);
            s_Previous.Clear();
            foreach (KeyCode k in s_Held.Keys) s_Previous.Add(k);
        }

        internal static void EndFrame()
        {
            float dt = Engine.FrameStep;
            foreach (KeyCode k in new List<KeyCode>(s_Held.Keys)) { s_Held[k] -= dt; if (s_Held[k] <= 1e-4f) s_Held.Remove(k); }
            foreach (string a in new List<string>(s_Axes.Keys))
            {
                KeyValuePair<float, float> v = s_Axes[a];
                if (v.Value - dt <= 1e-4f) s_Axes.Remove(a); else s_Axes[a] = new KeyValuePair<float, float>(v.Key, v.Value - dt);
            }
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch t = s_Touches[i].Key;
                t.phase = TouchPhase.Stationary;
                float left = s_Touches[i].Value - dt;
                if (left <= 1e-4f) s_Touches.RemoveAt(i--); else s_Touches[i] = new KeyValuePair<Touch, float>(t, left);
            }
        }

        public static bool GetKey(KeyCode key) { return s_Held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        // Unity's default axes: Horizontal and Vertical follow the arrow keys and WASD; any axis can be set directly.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName)
        {
            KeyValuePair<float, float> v;
            if (s_Axes.TryGetValue(axisName, out v)) return v.Key;
            if (axisName == "Horizontal") return Dir(KeyCode.D, KeyCode.RightArrow) - Dir(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Dir(KeyCode.W, KeyCode.UpArrow) - Dir(KeyCode.S, KeyCode.DownArrow);
            return 0f;
        }
        static float Dir(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ConvertAll(t => t.Key).ToArray(); } }
    }

    public enum SystemLanguage { English, Spanish }
    public enum ThreadPriority { Low }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;

        // What the device reports; the start program may set it.
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static void LoadLevel(int index) { Engine.RequestLevel(Engine.SceneName(index)); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (!Engine.HasScene(levelName))
            {
                Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation { m_Level = levelName };
            Engine.s_AsyncOps.Add(op);
            return op;
        }

        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Records and logs the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only logs the call and writes no file, unlike Unity, which saves a PNG screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot " + filename + " x" + superSize); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum FullScreenMovieControlMode { CancelOnInput }

    // Movies play on the device only; here the call returns at once, as when the player skips it.
    public static class Handheld
    {
        public static readonly List<string> PlayedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            PlayedMovies.Add(path);
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public sealed class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    // Reads the game's Resources folder, copied beside the program; text files come back as TextAssets.
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>
        /// Only text files with the listed extensions are found, so any other asset type gives null
        /// here, unlike Unity, which also loads prefabs, textures and other assets.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar) + ext);
                if (File.Exists(file) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here, unlike Unity's gizmo drawing in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
