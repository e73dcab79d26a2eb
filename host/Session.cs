// One run of the game: registers the scenes, loads the first one and carries out typed commands, printing
// what the game logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    public class Session
    {
        /// <summary>
        /// Command replies and, through the log handler, the game's own logs are all written here.
        /// </summary>
        readonly TextWriter m_Out;

        public Session(TextWriter output)
        {
            m_Out = output;
            // LogHandler is a static hook, so the Session built last receives the logs; plain logs
            // print bare, other types are prefixed, as in "Warning: msg".
            Engine.LogHandler = (type, msg) =>
            {
                if (m_Out != null) m_Out.WriteLine(type == LogType.Log ? msg : type + ": " + msg);
            };
        }

        public static void RegisterScenes()
        {
            BootScenes.Register();
            MenuScene.Register();
            LevelScenes.Register();
            DevScenes.Register();
        }

        /// <summary>
        /// Scenes have to be registered before LoadFirstScene can find the one named here, hence
        /// the order reset, register, load.
        /// </summary>
        public void Start(string scene = BootScenes.First)
        {
            Engine.Reset();
            RegisterScenes();
            Engine.LoadFirstScene(scene);
        }

        public void Wait(float seconds) { Engine.Run(seconds); }

        /// <summary>
        /// Numbers are parsed with the invariant culture, so "0.5" reads the same on machines whose
        /// decimal separator is a comma.
        /// </summary>
        static CultureInfo Inv { get { return CultureInfo.InvariantCulture; } }

        // Returns false when the game has quit.
        public bool Execute(string line)
        {
            // A missing argument surfaces as ArgumentOutOfRangeException, a subclass of
            // ArgumentException, and a bad number as FormatException; both are printed in
            // parentheses and the session goes on. Other exception types leave Execute.
            try { return Run(line); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is NullReferenceException || e is IndexOutOfRangeException)
            {
                m_Out.WriteLine("(" + e.Message + ")");
                return true;
            }
        }

        bool Run(string line)
        {
            List<string> args = Split(line);
            // Blank lines and lines whose first word starts with "#" do nothing and keep the
            // session running.
            if (args.Count == 0 || args[0].StartsWith("#")) return true;
            switch (args[0])
            {
                case "wait":
                    Wait(float.Parse(args[1], Inv));
                    break;
                // The key is held for the given time and the engine then runs for that same time,
                // so the hold is over before the next command; names ignore case, as in "key space
                // 0.5".
                case "key":
                    Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true), float.Parse(args[2], Inv));
                    Wait(float.Parse(args[2], Inv));
                    break;
                case "axis":
                    Input.SetAxis(args[1], float.Parse(args[2], Inv), float.Parse(args[3], Inv));
                    Wait(float.Parse(args[3], Inv));
                    break;
                case "touch":
                    Input.HoldTouch(new Vector2(float.Parse(args[1], Inv), float.Parse(args[2], Inv)), float.Parse(args[3], Inv));
                    Wait(float.Parse(args[3], Inv));
                    break;
                // The optional fourth word becomes the method's single argument; a single
                // Engine.Step follows instead of a timed wait.
                case "tap":
                    Tap(args[1], args[2], args.Count > 3 ? args[3] : null);
                    Engine.Step();
                    break;
                case "drag":
                    Drag(args[1], float.Parse(args[2], Inv));
                    Engine.Step();
                    break;
                case "play":
                    Play(int.Parse(args[1]), args.Count > 2 ? int.Parse(args[2]) : 1);
                    Engine.Step();
                    break;
                // The fade is started as a coroutine, and the one-second wait lets it run before
                // the next command.
                case "panel":
                    Panel(args[1], args[2]);
                    Wait(1f);
                    break;
                case "load":
                    Application.LoadLevel(args[1]);
                    Engine.Step();
                    break;
                case "show":
                    m_Out.Write(Show(args.Count > 1 ? args[1] : null));
                    break;
                case "quit":
                    return false;
                default:
                    m_Out.WriteLine("unknown command: " + args[0]);
                    break;
            }
            // A quit requested by the game itself during any command also ends the loop in Main.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Whitespace separates words and double quotes group them and are dropped, so `tap "UI
        /// Root/A B" Go` gives three words. A pair of quotes with nothing between them still yields
        /// an empty word, and an unclosed quote runs to the end of the line.
        /// </summary>
        static List<string> Split(string line)
        {
            List<string> parts = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted) { if (any) parts.Add(cur.ToString()); cur.Clear(); any = false; continue; }
                cur.Append(c); any = true;
            }
            if (any) parts.Add(cur.ToString());
            return parts;
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            // A null result becomes an ArgumentException, which Execute prints instead of
            // stopping.
            if (go == null) throw new ArgumentException("no active object at " + path);
            return go;
        }

        // What an NGUI button wired to the method does: the first script on the object that has it is called,
        // unless the object's button is disabled. The object is the button's On Click target, which may be
        // inactive: the path is followed from its active root.
        public void Tap(string path, string method, string argument = null)
        {
            int slash = path.IndexOf('/');
            // Without a slash the whole path must name an active object. With one, only the first
            // segment goes through GameObject.Find and the rest goes through Transform.Find from
            // it, as in "UI Root/MenuShop/ButtonBack".
            Transform target = slash < 0 ? Find(path).transform : Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1));
            if (target == null) throw new ArgumentException("no object at " + path);
            GameObject go = target.gameObject;
            UIButton button = go.GetComponent<UIButton>();
            // A disabled button is reported and skipped without an exception, so a script of
            // commands keeps running.
            if (button != null && !button.isEnabled) { m_Out.WriteLine("(button " + path + " is disabled)"); return; }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                // The method is chosen by name and by parameter count, one when an argument was
                // given and none otherwise, so overloads with other counts are ignored.
                MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
                if (m == null) continue;
                object[] args = argument == null ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
            throw new ArgumentException("no script on " + path + " has a public " + method);
        }

        static object Convert(string value, Type type)
        {
            // Enum arguments are matched by name, ignoring case; other types go through ChangeType
            // with the invariant culture, so "2.5" becomes 2.5f and "abc" for an int throws
            // FormatException.
            if (type.IsEnum) return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, Inv);
        }

        // An NGUI scroll view dragged sideways to the given position.
        public void Drag(string path, float x)
        {
            Transform t = Find(path).transform;
            // Only x changes; y and z keep their current values.
            t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
        }

        // The main menu's buttons switch panels, fading through MainMenu2.fadePanels.
        public void Panel(string from, string to)
        {
            GameObject root = Find("UI Root");
            MainMenu2 main = root.GetComponent<MainMenu2>();
            // Both panel names are looked up as children of UI Root.
            main.StartCoroutine(main.fadePanels(root.transform.Find(from).gameObject, root.transform.Find(to).gameObject));
        }

        // The level panel of the profile's mode, where a level button was pressed.
        public void Play(int world, int level)
        {
            // The profile's mode chooses which level panel receives the press: survival uses
            // MenuLevelSurvival, every other mode uses MenuLevel.
            bool survival = CProfile.Instance.getMode() == CProfile.MODE.MODE_SURVIVAL;
            Find("UI Root").transform.Find(survival ? "MenuLevelSurvival" : "MenuLevel").GetComponent<MenuLevel2>().play(world, level);
        }

        // The screen: active objects under the path with their texts and sprites.
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            // The first line is the loaded scene's name in brackets; without a path, every object
            // that has no parent is described as a root.
            sb.AppendLine("[" + Application.loadedLevelName + "]");
            IEnumerable<GameObject> roots = path != null
                ? new[] { Find(path) }
                : UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
            foreach (GameObject root in roots) Describe(root.transform, PathOf(root.transform), sb);
            return sb.ToString();
        }

        /// <summary>
        /// The path is built recursively from the root down, joined with "/", as in "UI
        /// Root/MenuShop/labelMoney".
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static void Describe(Transform t, string path, StringBuilder sb)
        {
            // An inactive object is skipped along with its whole subtree, and so is one whose
            // local x is 1500 or more either way.
            if (!t.gameObject.activeInHierarchy || Mathf.Abs(t.localPosition.x) >= 1500f) return;
            UILabel label = t.GetComponent<UILabel>();
            UISprite sprite = t.GetComponent<UISprite>();
            // A label with text wins over a sprite, so each object gives at most one line, as path
            // plus two spaces plus "text" or [sprite]. Its children are described either way.
            if (label != null && label.enabled && label.text.Length > 0) sb.AppendLine(path + "  \"" + label.text + "\"");
            else if (sprite != null && sprite.enabled && sprite.spriteName.Length > 0) sb.AppendLine(path + "  [" + sprite.spriteName + "]");
            foreach (Transform c in t) Describe(c, path + "/" + c.name, sb);
        }
    }
}
