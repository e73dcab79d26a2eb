// Stand-in for the Unity player loop (not a Unity API): it keeps the scene's objects, sends Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable and OnDestroy, steps coroutines, runs physics and animation, applies
// Destroy at the end of the frame and loads scenes through builders that the start program registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Step advances Time and Input and runs physics. It then sends Start and Update to a snapshot
    /// of scripts sorted by ExecutionOrder, steps coroutines and tickers, and sends LateUpdate.
    /// EndOfFrame then applies due destroys, ticks async loads and loads any requested level.
    /// Components added while a scene builder runs are not woken until LoadLevelNow calls Activated
    /// on the root objects after the builder returns. Message methods are found by reflection and
    /// cached per type and name, and their exceptions go to Errors and LogHandler. Cloner serves
    /// Instantiate by creating every component of the copy before copying fields, so references can
    /// be remapped to the copy.
    /// </summary>
    public static class Engine
    {
        // The fixed step of every frame, in seconds.
        public static float FrameStep = 1f / 30f;

        internal static bool s_AssetMode, s_Loading;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> s_Tickers = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> s_SceneOrder = new List<string>();
        static string s_PendingLevel;
        internal static readonly List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // Exceptions thrown by scripts; Unity logs them and goes on, so does this loop.
        public static readonly List<string> Errors = new List<string>();
        public static Action<LogType, string> LogHandler = (type, msg) => Console.WriteLine(msg);
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }
        public static int Frame { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
            s_Scenes[name] = build;
        }
        internal static string SceneName(int index) { return index >= 0 && index < s_SceneOrder.Count ? s_SceneOrder[index] : null; }
        internal static int SceneIndex(string name) { return s_SceneOrder.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)); }
        internal static bool HasScene(string name) { return name != null && s_Scenes.ContainsKey(name); }

        // Builds objects that are assets (prefabs): they are not in the scene and get no messages.
        public static T Asset<T>(Func<T> build)
        {
            bool prev = s_AssetMode;
            s_AssetMode = true;
            try { return build(); } finally { s_AssetMode = prev; }
        }

        // Forgets every object and timer, as a new run of the player would start.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) MarkDestroyed(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Tickers.Clear(); s_Coroutines.Clear();
            s_PendingDestroy.Clear(); s_AsyncOps.Clear(); s_PendingLevel = null;
            Errors.Clear(); QuitRequested = false; Frame = 0;
            Time.Reset(); Input.Reset(); Random.seed = 0;
            Application.s_LoadedLevelName = ""; Application.s_LoadedLevel = -1;
            Application.OpenedUrls.Clear(); Handheld.PlayedMovies.Clear();
            if (Resetting != null) Resetting();
        }

        public static void LoadFirstScene(string name) { LoadLevelNow(name); }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Frame++;
            Time.Advance(FrameStep);
            Input.BeginFrame();
            // Unlike Unity, this stub sends no FixedUpdate message. Physics also runs once per
            // frame with the frame's delta, whereas Unity steps it at its fixed timestep, as many
            // times as the elapsed time requires.
            Physics.Simulate(Time.deltaTime);

            MonoBehaviour[] snapshot = s_Behaviours.OrderBy(Order).ToArray();
            foreach (MonoBehaviour mb in snapshot) if (Runnable(mb) && !mb.m_Started) CallStart(mb);
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!Runnable(mb)) continue;
                if (!mb.m_Started) CallStart(mb);
                if (Runnable(mb)) Call(mb, "Update", null);
            }
            StepCoroutines();
            foreach (Component t in s_Tickers.ToArray()) if (!t.m_Destroyed && t.gameObject.activeInHierarchy) ((ITicker)t).Tick(Time.deltaTime);
            foreach (MonoBehaviour mb in snapshot) if (Runnable(mb) && mb.m_Started) Call(mb, "LateUpdate", null);

            EndOfFrame();
            Input.EndFrame();
        }

        // The project's script execution order: classes with a lower number run first, the rest in the
        // order they were created.
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        static int Order(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != null; t = t.BaseType)
            {
                int order;
                if (ExecutionOrder.TryGetValue(t, out order)) return order;
            }
            return 0;
        }

        static bool Runnable(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void CallStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            object r = Call(mb, "Start", null);
            if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                KeyValuePair<Object, float> p = s_PendingDestroy[i];
                if (p.Value <= Time.time + 1e-4f)
                {
                    s_PendingDestroy.RemoveAt(i--);
                    if (!p.Key.m_Destroyed) DestroyNow(p.Key);
                }
            }
            foreach (AsyncOperation op in s_AsyncOps.ToArray()) op.Tick();
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                LoadLevelNow(level);
            }
        }

        // ---- scenes ----

        internal static void RequestLevel(string name)
        {
            if (!HasScene(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLevel = name;
        }

        internal static void LoadLevelNow(string name)
        {
            Action build;
            if (name == null || !s_Scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded."); return; }
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            s_Loading = true;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { s_Loading = false; }
            Application.s_LoadedLevelName = s_SceneOrder[SceneIndex(name)];
            Application.s_LoadedLevel = SceneIndex(name);
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && go.activeInHierarchy) Activated(go);
        }

        // ---- object registry and messages ----

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.ToArray(); }

        internal static void Track(Component c)
        {
            if (c.gameObject.m_IsAsset) return;
            if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
            if (c is ITicker) s_Tickers.Add(c);
        }

        internal static void ComponentAdded(Component c)
        {
            Track(c);
            if (!s_Loading && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                if (!(c is Behaviour) || ((Behaviour)c).enabled) c.OnEngineEnable();
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_EnableSent && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnableSent = true;
                Call(mb, "OnEnable", null);
            }
        }

        internal static void Activated(GameObject go)
        {
            if (s_Loading || go.m_IsAsset) return;
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (!c.m_Destroyed && t.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            if (go.m_IsAsset) return;
            DisableTree(go);
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Sleep(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) DisableTree(child.gameObject);
        }

        static void Sleep(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) { c.OnEngineDisable(); return; }
            StopCoroutines(mb, null);
            if (mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (s_Loading || !b.gameObject.activeInHierarchy) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) { if (b.enabled) b.OnEngineEnable(); else b.OnEngineDisable(); return; }
            if (!mb.m_Awoken) return;
            if (mb.enabled && !mb.m_EnableSent) { mb.m_EnableSent = true; Call(mb, "OnEnable", null); }
            else if (!mb.enabled && mb.m_EnableSent) { mb.m_EnableSent = false; Call(mb, "OnDisable", null); }
        }

        internal static void ScheduleDestroy(Object obj, float t) { s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) DisableTree(go);
                foreach (Transform t in go.transform.SelfAndDescendants())
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, "OnDestroy", null);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (comp != null && !(comp is Transform))
            {
                if (comp.gameObject.activeInHierarchy) Sleep(comp);
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).m_Awoken) Call((MonoBehaviour)comp, "OnDestroy", null);
                comp.gameObject.m_Components.Remove(comp);
                Forget(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                foreach (Component c in t.gameObject.m_Components) Forget(c);
                t.gameObject.m_Destroyed = true;
                s_Objects.Remove(t.gameObject);
            }
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour) { s_Behaviours.Remove((MonoBehaviour)c); StopCoroutines((MonoBehaviour)c, null); }
            if (c is ITicker) s_Tickers.Remove(c);
        }

        // ---- reflection messaging ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static object Call(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        // SendMessage: every script on the object that has the method gets it.
        internal static bool Send(GameObject go, string method, object arg)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (FindMethod(mb.GetType(), method) == null) continue;
                received = true;
                Call(mb, method, arg);
            }
            return received;
        }

        internal static void LogException(Exception e)
        {
            string msg = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Errors.Add(msg);
            if (LogHandler != null) LogHandler(LogType.Exception, msg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.m_Routine.MoveNext()) { co.m_Finished = true; return; }
            }
            catch (Exception e) { co.m_Finished = true; LogException(e); return; }
            object y = co.m_Routine.Current;
            co.m_LastFrame = Frame;
            co.m_Wait = y;
            if (y is WaitForSeconds) co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
            else if (y is IEnumerator) co.m_Wait = StartCoroutine(co.m_Owner, (IEnumerator)y, null);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is Coroutine) return ((Coroutine)w).m_Finished;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (Frame <= co.m_LastFrame) return false;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= co.m_ResumeAt;
            return true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Finished || co.m_Owner.m_Destroyed) { co.m_Finished = true; s_Coroutines.Remove(co); continue; }
                if (Ready(co)) Advance(co);
                if (co.m_Finished) s_Coroutines.Remove(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && (name == null || co.m_Name == name)) { co.m_Finished = true; s_Coroutines.Remove(co); }
        }
    }

    // Engine components that advance with time (animations, particles).
    internal interface ITicker { void Tick(float dt); }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal bool m_Finished;
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_LastFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_Level;
        int m_Frames;
        bool m_Done;
        public bool allowSceneActivation = true;
        public bool isDone { get { return m_Done; } }
        // Loads over a few frames, stops at 0.9 until activation is allowed, then the scene comes in.
        public float progress { get { return m_Done ? 1f : Math.Min(0.9f, m_Frames * 0.3f); } }
        internal void Tick()
        {
            if (m_Done) return;
            m_Frames++;
            // Unlike Unity, where loading time depends on the scene, loading here always completes
            // on the third tick once activation is allowed. Example: progress reads 0.3, then 0.6,
            // then the level loads in EndOfFrame.
            if (m_Frames >= 3 && allowSceneActivation)
            {
                m_Done = true;
                Engine.s_AsyncOps.Remove(this);
                Engine.LoadLevelNow(m_Level);
            }
        }
    }

    // Copies an object and its children on Instantiate, as Unity does: serialized fields are copied,
    // references inside the copy point at the copy, other fields start from their initial values.
    internal sealed class Cloner
    {
        readonly Dictionary<Object, Object> m_Map = new Dictionary<Object, Object>();
        readonly List<KeyValuePair<Component, Component>> m_Components = new List<KeyValuePair<Component, Component>>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null) return original.FreshCopy();
            Cloner cloner = new Cloner();
            bool prev = Engine.s_AssetMode;
            Engine.s_AssetMode = false;
            GameObject root;
            try { root = cloner.CloneTree(source, null); }
            finally { Engine.s_AssetMode = prev; }
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in cloner.m_Components) p.Value.CopyFrom(p.Key, cloner);
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            if (root.activeInHierarchy) Engine.Activated(root);
            return original is Component ? cloner.m_Map[original] : root;
        }

        GameObject CloneTree(GameObject src, Transform parent)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            m_Map[src] = go;
            m_Map[src.transform] = go.transform;
            m_Components.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component s = src.m_Components[i];
                Component c = (Component)Activator.CreateInstance(s.GetType(), true);
                c.m_GameObject = go;
                go.m_Components.Add(c);
                Engine.Track(c);
                m_Map[s] = c;
                m_Components.Add(new KeyValuePair<Component, Component>(s, c));
            }
            foreach (Transform child in src.transform.m_Children) CloneTree(child.gameObject, go.transform);
            return go;
        }

        internal Object Remap(Object o)
        {
            Object r;
            return !ReferenceEquals(o, null) && m_Map.TryGetValue(o, out r) ? r : o;
        }

        static readonly Type[] s_UnityStructs = { typeof(Vector2), typeof(Vector3), typeof(Quaternion), typeof(Color), typeof(Color32), typeof(Bounds), typeof(LayerMask) };

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || Array.IndexOf(s_UnityStructs, t) >= 0) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Unlike Unity, custom [Serializable] structs fail this test, because they are not
            // classes. Unity structs missing from s_UnityStructs, such as Rect, also fail it.
            // Fields of those types keep their initial values in the copy, while Unity copies
            // them.
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
            return Serializable(f.FieldType);
        }

        internal void CopySerializedFields(object src, object dst) { CopySerializedFields(src, dst, 0); }

        void CopySerializedFields(object src, object dst, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), depth));
        }

        object CopyValue(object v, int depth)
        {
            // A null field of a serializable class stays null in the copy. Unity serializes such
            // fields inline and gives the clone a default instance instead.
            if (v == null) return null;
            if (v is Object) return Remap((Object)v);
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7) return null;
            if (v is Array)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), depth + 1), i);
                return copy;
            }
            if (v is IList)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, depth + 1));
                return copy;
            }
            object o = Activator.CreateInstance(t, true);
            CopySerializedFields(v, o, depth + 1);
            return o;
        }
    }
}
