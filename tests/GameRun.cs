// One run of the game for a test: the statics of the game's code start again as in a new process, the
// backend and leaderboard services can start empty, and the host's session carries out commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class GameRun
    {
        static List<KeyValuePair<FieldInfo, object>> s_Statics;

        public readonly Session Session;
        public readonly StringWriter Log = new StringWriter();

        public GameRun(string firstScene = BootScenes.First, bool newServer = true)
        {
            RestoreStatics();
            if (newServer)
            {
                Parse.ParseObject.ClearServer();
                GooglePlayManager.ClearService();
            }
            Session = new Session(Log);
            Session.Start(firstScene);
        }

        // The game's static fields as the process first had them.
        static void RestoreStatics()
        {
            if (s_Statics == null)
            {
                s_Statics = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type t in typeof(CProfile).Assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                }
            }
            foreach (KeyValuePair<FieldInfo, object> p in s_Statics) p.Key.SetValue(null, Copy(p.Value));
        }

        static object Copy(object v) { return v is Array ? ((Array)v).Clone() : v; }

        public GameRun Do(params string[] commands)
        {
            foreach (string c in commands) Session.Execute(c);
            return this;
        }

        public GameRun Wait(float seconds) { Session.Wait(seconds); return this; }

        // From the logo to the menu, through the login and the backend's loading screen.
        public GameRun Login()
        {
            return Do("wait 5", "tap \"UI Root/ButtonLogin\" LoginAccept", "wait 1");
        }

        // From the menu into a story level, through the tutorial the first time.
        public GameRun PlayLevel(int world, int level)
        {
            Do("play " + world + " " + level);
            if (GameObject.Find("UI Root/PanelTutorial") != null)
                Do("tap \"UI Root/PanelTutorial\" buttonNext1", "tap \"UI Root/PanelTutorial\" buttonNext2",
                   "tap \"UI Root/PanelTutorial\" checkFirst", "tap \"UI Root/PanelTutorial\" buttonAutoshootNO");
            return Wait(1);
        }

        // Logs in and plays a story level, opened first as the earlier levels would open it, with a hero
        // sturdy enough for a long fight.
        public static GameRun InLevel(int world, int level)
        {
            GameRun run = new GameRun().Login();
            Profile.setUnlockedLevel(world - 1, level - 1, 0);
            run.PlayLevel(world, level);
            Hero.setMaxLife(100000);
            Hero.setCurrentLife(100000);
            return run;
        }

        // Stands still while the enemies attack, until the hero dies (two minutes at most).
        public GameRun StandUntilDead()
        {
            for (int i = 0; i < 3600 && Hero.isAlive(); i++) Engine.Step();
            return this;
        }

        // Holds the left stick toward a point for the given time.
        public GameRun WalkToward(Vector3 target, float seconds)
        {
            Vector3 d = target - Hero.transform.position;
            d.y = 0f;
            d.Normalize();
            Input.SetAxis("Horizontal", d.x, seconds);
            Input.SetAxis("Vertical", d.z, seconds);
            return Wait(seconds);
        }

        public static Vector3? NearestCrystal()
        {
            Vector3? best = null;
            foreach (Crystal c in CGameManager.instanceItemManager().getCrystals())
                if (c.isPickable() && (best == null || Vector3.Distance(c.getPosition(), Hero.transform.position) < Vector3.Distance(best.Value, Hero.transform.position)))
                    best = c.getPosition();
            return best;
        }

        public static GameObject NearestEnemy()
        {
            Vector3 h = Hero.transform.position;
            GameObject best = null;
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("enemy"))
                if (e.GetComponent<CEnemyGeneric>() != null && (best == null || Vector3.Distance(e.transform.position, h) < Vector3.Distance(best.transform.position, h)))
                    best = e;
            return best;
        }

        // Holds the right stick toward a point for the given time.
        public static void AimAt(Vector3 target, float seconds)
        {
            Vector3 d = target - Hero.transform.position;
            d.y = 0f;
            d.Normalize();
            Input.SetAxis("FireHorizontal", d.x, seconds);
            Input.SetAxis("FireVertical", d.z, seconds);
        }

        // Holds the right stick toward the nearest enemy for the given time.
        public static void AimAtNearestEnemy(float seconds)
        {
            GameObject e = NearestEnemy();
            if (e != null) AimAt(e.transform.position, seconds);
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, "no active object at " + path);
            return go;
        }

        public static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }

        public static string Text(string path) { return Get<UILabel>(path).text; }

        public static CProfile Profile { get { return CProfile.Instance; } }

        public static CHero Hero { get { return CGameManager.instanceHeroManager().getHero(0).GetComponent<CHero>(); } }

        public static CLevelManager Level { get { return CGameManager.instanceLevelManager(); } }

        public void NoErrors()
        {
            Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
        }
    }
}
