// Stand-in for Unity's static services (UnityEngine): Time on the fixed frame step, Input set by the start
// program, Application scene loading through Engine's builders, Screen, Debug, Resources read from the game's
// Resources folder, and the plain platform calls (movies, screenshots, URLs) that keep their values only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
        public static bool isDebugBuild { get { return true; } }
        static void Write(LogType type, object message)
        {
            if (Engine.LogHandler != null) Engine.LogHandler(type, message == null ? "Null" : message.ToString());
        }
    }

    public static class Time
    {
        static float s_Time, s_Delta, s_Unscaled, s_Real, s_TimeScale = 1f;
        static int s_Frame;
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_Unscaled; } }
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float fixedDeltaTime { get { return Engine.FrameStep; } set { } }
        public static float realtimeSinceStartup { get { return s_Real; } }
        public static float timeSinceLevelLoad { get { return s_Time; } }
        public static int frameCount { get { return s_Frame; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
        internal static void Advance(float step)
        {
            s_Frame++;
            s_Unscaled = step;
            s_Real += step;
            s_Delta = step * s_TimeScale;
            s_Time += s_Delta;
        }
        internal static void Reset() { s_Time = s_Delta = s_Unscaled = s_Real = 0f; s_TimeScale = 1f; s_Frame = 0; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1 = 324
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The start program holds keys, axes and touches down for a time; scripts read them as from a device.
    public static class Input
    {
        static readonly Dictionary<KeyCode, float> s_Held = new Dictionary<KeyCode, float>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(), s_Previous = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyValuePair<float, float>> s_Axes = new Dictionary<string, KeyValuePair<float, float>>();
        static readonly List<KeyValuePair<Touch, float>> s_Touches = new List<KeyValuePair<Touch, float>>();

        // Holds a key for the given seconds of game time, starting with the next frame.
        public static void HoldKey(KeyCode key, float seconds) { s_Held[key] = seconds; }
        public static void SetAxis(string name, float value, float seconds) { s_Axes[name] = new KeyValuePair<float, float>(value, seconds); }
        public static void HoldTouch(Vector2 position, float seconds)
        {
            s_Touches.Add(new KeyValuePair<Touch, float>(new Touch { fingerId = s_Touches.Count, position = position, phase = TouchPhase.Began }, seconds));
        }

        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Previous.Clear(); s_Axes.Clear(); s_Touches.Clear(); }

        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in s_Held.Keys) if (!s_Previous.Contains(k)) s_Down.Add(k);
            foreach (KeyCode k in s_Previous) if (!s_Held.ContainsKey(k)) s_Up.Add(k);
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
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1); }
        public static bool GetButton(string name) { return GetAxisRaw(name) != 0f; }
        public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }
        public static bool anyKey { get { return s_Held.Count > 0 || s_Touches.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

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
        public static Touch GetTouch(int index) { return s_Touches[index].Key; }
        public static bool multiTouchEnabled { get; set; }
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11, LinuxPlayer = 13 }
    public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;

        // What the device reports; the start program may set it.
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static int levelCount { get { return Engine.SceneCount; } }
        public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "player"); } }
        public static string streamingAssetsPath { get { return "StreamingAssets"; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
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
        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index)); }

        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot " + filename + " x" + superSize); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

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
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scaling)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode);
        }
        public static void Vibrate() { }
    }

    public sealed class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
    }

    // Reads the game's Resources folder, copied beside the program; text files come back as TextAssets.
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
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
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static void UnloadUnusedAssets() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
