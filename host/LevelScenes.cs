// The level scenes: Lvl_Graveyard_0N, Lvl_Forest_0N and Lvl_Castle_0N for the story (the names
// CLevelManager builds, which Unity matches without case), Lvl_Survival_0N for survival and LoadScene with
// CLoadScene's bat card. Each holds the managers, the HUD with its pause shop, the camera, a floor mapped for
// spawning, the spawn zones and hero respawns the level files name, and the level's traps and decorations.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class LevelScenes
    {
        public static readonly string[] StoryScenes = { "Lvl_Graveyard_0", "Lvl_Forest_0", "Lvl_Castle_0" };
        public const string SurvivalScene = "Lvl_Survival_0";

        public static void Register()
        {
            // The level manager spawns the hero before the bosses of the scene look for it.
            Engine.ExecutionOrder[typeof(CLevelManager)] = -100;
            // The loops register 27 story scenes, from Lvl_Graveyard_01 to Lvl_Castle_09, and
            // three survival scenes, Lvl_Survival_01 to Lvl_Survival_03. Each survival scene is
            // built as level 1 of its world.
            for (int w = 1; w <= 3; w++)
            {
                // The loop variables are copied because a C# for loop shares one variable across
                // all iterations. Without the copies, every lambda would build world 4, level 10.
                int world = w;
                for (int l = 1; l <= 9; l++)
                {
                    int level = l;
                    Engine.RegisterScene(StoryScenes[w - 1] + l, () => BuildLevel(world, level));
                }
                Engine.RegisterScene(SurvivalScene + w, () => BuildLevel(world, 1));
            }
            Engine.RegisterScene("LoadScene", LoadScene);
        }

        public static void BuildLevel(int world, int level)
        {
            // The level's own fade comes before the HUD's, so that Find("Fade") meets it first.
            GameObject fade = Go("Fade");
            // The fade starts fully transparent.
            fade.Add<UISprite>().alpha = 0f;
            fade.Add<Fade>();

            GameObject camera = Go("SinglePlayerCamera").Tag("MainCamera").At(0f, 12f, -12f);
            // ~(1 << layer) sets every bit except the UI one, so this camera draws everything
            // except objects on the UI layer, such as life bars and the hero marker.
            camera.Add<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
            camera.Add<CSinglePlayerCamera>().smooth = 0.3f;
            camera.Add<CCameraIntro>();

            Managers();
            Go("Purchases").Add<GenericBilling>();
            Go("Ads").Add<GMA_Ads>();
            // The argument is true only on level 9 of world 1, which is also the level that gets
            // Sarkon.
            Hud.Build(world == 1 && level == 9);

            GameObject floor = Go("Floor");
            floor.transform.localScale = new Vector3(100f, 1f, 100f);
            floor.Add<MeshRenderer>();
            floor.Add<CollisionMapper>();
            // Each Add returns the new component, so .gameObject steps back to the object before
            // the next Add.
            BulletsRenderer bullets = Go("BulletsRenderer").At(0f, 1f, 0f).Add<MeshFilter>().gameObject.Add<MeshRenderer>().gameObject.Add<BulletsRenderer>();
            bullets.blue = Color.blue; bullets.green = Color.green; bullets.red = Color.red; bullets.yellow = Color.yellow;
            Go("CrystalsRenderer").Add<MeshFilter>().gameObject.Add<MeshRenderer>().gameObject.Add<CrystalsRenderer>();

            Zone(0, new Vector3(0f, 0f, 0f), 60f);
            // Both modes respawn the hero at the same point, 5 units behind the origin.
            Respawn(CGameManager.MODES.MODE_HISTORY, new Vector3(0f, 0f, -5f));
            Respawn(CGameManager.MODES.MODE_SURVIVAL_SP, new Vector3(0f, 0f, -5f));
            // Traps appear on levels 2 to 8 only. Level 1 has none, and level 9 gets its world's
            // boss instead.
            if (level > 1 && level < 9) Traps.Build();
            Ambience.Build(world);
            if (level == 9 && world == 1) Bosses.Sarkon();
            if (level == 9 && world == 2) Bosses.Ornak();
            if (level == 9 && world == 3) Bosses.MutantSpider();
            // In world 2, levels 1 to 8 each get two ghost trees.
            if (world == 2 && level < 9) { Bosses.GhostTree("GhostTree1", new Vector3(-12f, 0f, 12f)); Bosses.GhostTree("GhostTree2", new Vector3(14f, 0f, 20f)); }
            // Three crystal groups sit at (15, 15), (-15, 15) and (15, -15) on the ground plane,
            // each with its own respawn tag.
            Go("CrystalsGroup1").Tag("crystalsGroup1Respawn").At(15f, 0f, 15f);
            Go("CrystalsGroup2").Tag("crystalsGroup2Respawn").At(-15f, 0f, 15f);
            Go("CrystalsGroup3").Tag("crystalsGroup3Respawn").At(15f, 0f, -15f);
        }

        static void Managers()
        {
            GameObject managers = Go("Managers");
            CGameManager gm = managers.Add<CGameManager>();
            // Three level managers: index 1 is the survival one, and indexes 0 and 2 are history
            // ones.
            gm.vgoLevelManager = new[] { LevelPrefabs.LevelManager(false), LevelPrefabs.LevelManager(true), LevelPrefabs.LevelManager(false) };
            Prefabs.SoundManager(managers);
            managers.Add<CEventManager>();
            managers.Add<CInputManager>().StickVisible = LevelPrefabs.Sticks();
            Prefabs.WeaponManager(managers);
            LevelPrefabs.ItemManager(managers);
            CHeroManager hm = managers.Add<CHeroManager>();
            hm.goHeroPrefabs = new[] { LevelPrefabs.Hero("Uriel"), LevelPrefabs.Hero("Lyda") };
            hm.goBatPrefabs = new[] { LevelPrefabs.Bat("BatUriel"), LevelPrefabs.Bat("BatLyda") };
            hm.goBatSmokeParticles = LevelPrefabs.Particles("BatSmoke");
            LevelPrefabs.EnemyManager(managers);
            managers.Add<CTrapManager>();
            // The level reuses the menu's power-up manager setup and adds an inactive test object
            // carrying CItem.
            CPowerUpManager pm = MenuScene.PowerUpManager(managers);
            pm.testObject = Go("PowerUpItem", managers, false);
            pm.testObject.Add<CItem>();
            // The level's quest manager gets an empty quest list.
            managers.Add<CQuestManager>().quests = new CQuestManager.Quest[0];
        }

        static void Zone(int id, Vector3 position, float radius)
        {
            // Every zone made here is general and tagged spawnZone; BuildLevel makes only zone 0,
            // with radius 60 round the origin.
            GameObject zone = Go("SpawnZone" + id).Tag("spawnZone").At(position.x, position.y, position.z);
            CSpawnZone z = zone.Add<CSpawnZone>();
            z.iIdZone = id;
            z.bGeneral = true;
            zone.Add<SphereCollider>().radius = radius;
        }

        static void Respawn(CGameManager.MODES mode, Vector3 position)
        {
            CHeroRespawn r = Go("HeroRespawn_" + mode).Tag("heroRespawn").At(position.x, position.y, position.z).Add<CHeroRespawn>();
            r.mode = mode;
            // Each respawn is marked LEVEL_1, whatever level is being built.
            r.level = CGameManager.LEVELS.LEVEL_1;
        }

        // CLoadScene's card: a flying bat and the logo while the next level loads.
        static void LoadScene()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();
            CLoadScene load = Go("LoadScene").Add<CLoadScene>();
            // Both bats play a one-second Flying clip.
            load.Bats = new[] { Go("Bat1"), Go("Bat2") };
            foreach (GameObject bat in load.Bats) bat.Anim("Flying", 1f);
            load.logo = Go("Logo");
        }
    }
}
