// The prefabs of the level scenes: the hero and its bat, the enemies of each kind, the items, rewards and
// supports, and the level managers that CGameManager picks by mode. Their art is blank; their animation
// clips have the names and rough lengths the scripts play.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class LevelPrefabs
    {
        /// <summary>
        /// Makes a one-shot effect prefab. The particle system does not loop and runs for one
        /// second, so a burst made from it plays once.
        /// </summary>
        public static GameObject Particles(string name)
        {
            return Asset(name, go => { ParticleSystem p = go.Add<ParticleSystem>(); p.loop = false; p.duration = 1f; });
        }

        /// <summary>
        /// Gives a unit its physics: a rigidbody with rotation frozen so collisions cannot tip it
        /// over, and an upright capsule. The capsule is 2 high with its centre at y 1, so it runs
        /// from the pivot at y 0 up to y 2 and the unit stands on its pivot. Only the hero passes
        /// gravity true; enemies stay at the height they are placed.
        /// </summary>
        static void Body(GameObject go, float radius, bool gravity)
        {
            Rigidbody rb = go.Add<Rigidbody>();
            rb.useGravity = gravity;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            CapsuleCollider c = go.Add<CapsuleCollider>();
            c.radius = radius;
            c.height = 2f;
            c.center = new Vector3(0, 1f, 0);
        }

        public static GameObject LifeBar()
        {
            // The bar sits on the UI layer. The level camera's culling mask leaves that layer out,
            // so only a camera that renders UI shows the bar.
            return Asset("LifeBar", go =>
            {
                go.layer = LayerMask.NameToLayer("UI");
                go.Add<UIScrollBar>();
                Sprite(go, "Color", "life_bar");
                go.Add<LifeBarManager>();
            });
        }

        public static GameObject ExpNumber()
        {
            return Asset("ExpNumberLog", go => { go.layer = LayerMask.NameToLayer("UI"); go.Add<UILabel>(); go.Add<ExpNumberLog>(); });
        }

        // ---- hero ----

        public static GameObject Trigger(CTrigger.TRIGGER_TYPE type)
        {
            // Each trigger weapon gets its own prefab named from the enum value, such as
            // Trigger_TYPE_FREEZER, and its hit burst is named the same way.
            return Asset("Trigger_" + type, go =>
            {
                CTrigger t = go.Add<CTrigger>();
                t.type = type;
                t.timeBetweenDamage = 0.5f;
                t.goTrigger = Particles("TriggerFx_" + type);
                BoxCollider c = go.Add<BoxCollider>();
                c.isTrigger = true;
                // The box is 2 wide, 2 high and 8 long, centred at (0, 1, 4). It covers z 0 to 8
                // ahead of its pivot and y 0 to 2.
                c.size = new Vector3(2f, 2f, 8f);
                c.center = new Vector3(0f, 1f, 4f);
                Rigidbody rb = go.Add<Rigidbody>();
                // A kinematic rigidbody lets the trigger report overlaps while physics never
                // pushes it.
                rb.isKinematic = true;
                Go("Stream", go).Add<ParticleSystem>();
            });
        }

        public static GameObject Hero(string name)
        {
            return Asset(name, go =>
            {
                go.Tag("hero");
                Body(go, 0.5f, true);
                CHero hero = go.Add<CHero>();
                go.Anim("Standby", 1f, "Walk", 1f, "Victory", 2f, "Death", 1.5f, "ContinueNo", 2f, "Odin", 1f);
                Go("CH_" + name, go).Add<MeshRenderer>();
                // The muzzle sits 0.3 right, 1 up and 0.5 ahead of the pivot. The effect bone and
                // the flash hang under it, and the flash starts inactive.
                GameObject shotgun = Go("Bn_Shotgun", go).At(0.3f, 1f, 0.5f);
                Go("Bn_ShotgunFX", shotgun);
                hero.goFlash = Go("Flash", shotgun, false);
                hero.goFlash.Add<MeshRenderer>();
                // Eight flash colours; the two built by hand are cyan and magenta.
                hero.vFlashColors = new[] { Color.white, Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f), new Color(1f, 0f, 1f), Color.gray };
                GameObject odin = Go("Odin", go);
                odin.Add<CWeaponOdin>().iDamage = 100;
                BoxCollider hammer = odin.Add<BoxCollider>();
                hammer.isTrigger = true;
                hammer.size = new Vector3(4f, 2f, 4f);
                // The hammer trigger is 4 by 2 by 4, centred at (0, 1, 2). It covers z 0 to 4 in
                // front of the hero and 2 units to either side.
                hammer.center = new Vector3(0f, 1f, 2f);
                hero.goOdin = odin;
                // The triggers go in the order freezer, flamethrower, lightning wave, and each is
                // a new prefab.
                hero.goTriggers = new[] { Trigger(CTrigger.TRIGGER_TYPE.TYPE_FREEZER), Trigger(CTrigger.TRIGGER_TYPE.TYPE_FLAMETHROWER), Trigger(CTrigger.TRIGGER_TYPE.TYPE_LIGHTNINGWAVE) };
                // The hero keeps the ExpNumberLog component of the new prefab, not the prefab's
                // GameObject.
                hero.expNumberLogPrefab = ExpNumber().GetComponent<ExpNumberLog>();
                // The marker over the hero, on the HUD's camera.
                go.Add<AddUnitHUD>().prefab = Asset("HeroMarker", m => { m.layer = LayerMask.NameToLayer("UI"); Sprite(m, "Arrow", "hero_marker"); m.Add<UnitHUD>(); });
            });
        }

        public static GameObject Bat(string name)
        {
            return Asset(name, go =>
            {
                CBatPlayer bat = go.Add<CBatPlayer>();
                // Each name in the list is used twice: as the field name passed to Set and as the
                // texture name. So each bat field gets the texture of the same name.
                foreach (string f in new[] { "urielGreen", "urielBlue", "urielRed", "urielYellow", "lydaGreen", "lydaBlue", "lydaRed", "lydaYellow" })
                    Set(bat, f, Texture(f));
                go.Anim("IntroA", 2f, "IntroB", 2f, "IntroC", 2f, "OutroA", 1.5f, "OutroB", 1.5f, "OutroC", 1.5f);
                Go("Body", go).Add<MeshRenderer>();
                // The head renderer carries two materials, body first and then head.
                Go("Head", go).Add<MeshRenderer>().materials = new[] { Material("bat_body"), Material("bat_head") };
            });
        }

        // ---- enemies ----

        public static GameObject EnemyBullet(bool tree)
        {
            // Tree bullets and bone bullets differ only in their script and prefab name. Both last
            // 3 seconds, ignore gravity and hit through a trigger sphere.
            return Asset(tree ? "EnemyTreeBullet" : "EnemyBone", go =>
            {
                go.Tag("enemyShoot");
                if (tree) go.Add<CBulletTree>().fDuration = 3f;
                else go.Add<CBulletBone>().fDuration = 3f;
                Go("Mesh", go).Add<MeshRenderer>();
                Rigidbody rb = go.Add<Rigidbody>();
                rb.useGravity = false;
                go.Add<SphereCollider>().isTrigger = true;
            });
        }

        // The parts every enemy has: body, clips, pathfinding, particles, skin and life bar.
        static void EnemyBase(GameObject go, string clipsOf)
        {
            // Enemies go on their own layer and get the gravity-free capsule from Body, then the
            // steering, navigation and path components.
            go.layer = LayerMask.NameToLayer("EnemiesLayer");
            go.Tag("enemy");
            Body(go, 0.6f, false);
            go.Add<SteeringAgentComponent>();
            go.Add<NavigationAgentComponent>();
            go.Add<PathAgentComponent>();
            // Any clipsOf other than "big" gets the generic set, which has Inmolation and DeadB.
            // The big set has WalkB and Attack3 instead, and a longer Attack1 (1 s against 0.8 s).
            if (clipsOf == "big") go.Anim("Spawn", 1f, "Walk", 1f, "WalkB", 1f, "Idle", 1.5f, "Attack1", 1f, "Attack2", 1.2f, "Attack3", 1.2f, "Dead", 1f);
            else go.Anim("Spawn", 1f, "Walk", 1f, "Idle", 1.5f, "Attack1", 0.8f, "Attack2", 1f, "Inmolation", 1.2f, "Dead", 1f, "DeadB", 1f);
        }

        /// <summary>
        /// Fills the shared enemy fields by name through Set, then sets the life bar directly. The
        /// final cast throws an InvalidCastException if the component is not a CEnemy.
        /// </summary>
        public static void Skins(GameObject go, Component enemy)
        {
            Set(enemy, "goSpawnParticles", Particles("SpawnParticles"));
            Set(enemy, "goRedDeathParticles", Particles("RedDeathParticles"));
            Set(enemy, "goGreenDeathParticles", Particles("GreenDeathParticles"));
            Set(enemy, "mSkinMaterials", new[] { Material("skin_a"), Material("skin_b") });
            Set(enemy, "fMass", 1f);
            Set(enemy, "fIADistance", 60f);
            ((CEnemy)enemy).lifeBarManagerPrefab = LifeBar().GetComponent<LifeBarManager>();
        }

        static void Effects(GameObject go, CEnemy enemy)
        {
            // Both effects start inactive. Fire carries a particle system; lightning is an empty
            // object.
            enemy.fireEffect = Go("Fire", go, false);
            enemy.fireEffect.Add<ParticleSystem>();
            enemy.lightningEffect = Go("Lightning", go, false);
        }

        public static GameObject Generic(string name, bool shooter = false)
        {
            return Asset("P_" + name, go =>
            {
                EnemyBase(go, "generic");
                Go("CH_" + name, go).Add<MeshRenderer>();
                CEnemyGeneric e = go.Add<CEnemyGeneric>();
                Skins(go, e);
                Effects(go, e);
                e._goBullet = EnemyBullet(false);
                // Only the shooter variants get a bullet speed of 12; the others keep the bone
                // bullet at speed 0.
                e._fBulletSpeed = shooter ? 12f : 0f;
                // The name decides the extras. FatZombie gets an explosion model and a blast burst
                // as children; Gnome gets the Gnome tag and a CEnemyFinder.
                if (name == "FatZombie")
                {
                    GameObject explosion = Go("FatZombieExplosion", go);
                    Go("CH_FatZombieExplosion", explosion).Add<MeshRenderer>();
                    Go("BlastBombExplosion", go).Add<ParticleSystem>();
                }
                if (name == "Gnome") { go.Tag("Gnome"); go.Add<CEnemyFinder>(); }
            });
        }

        public static GameObject Spider(string name)
        {
            return Asset("P_" + name, go =>
            {
                EnemyBase(go, "generic");
                Go("CH_" + name, go).Add<MeshRenderer>();
                CEnemyGenericSpider e = go.Add<CEnemyGenericSpider>();
                Skins(go, e);
                Effects(go, e);
                Set(e, "_goBullet", EnemyBullet(false));
                e.radiusExplosion = 3f;
                e.explosionCharge = Particles("ExplosionCharge");
                e.chargeTime = 0.6f;
                e.distanceJump = 4f;
                e.hopHeight = 1.5f;
                e.timeFirstStop = 0.4f;
                e.timeSecondStop = 0.6f;
            });
        }

        public static GameObject Big(string name)
        {
            return Asset("P_" + name, go =>
            {
                EnemyBase(go, "big");
                Go("CH_" + name, go).Add<MeshRenderer>();
                CEnemyGenericBig e = go.Add<CEnemyGenericBig>();
                Skins(go, e);
                Effects(go, e);
                // The mace hangs under an arm child. Its trigger is 1 by 1 by 3, centred at (0, 1,
                // 1.5), so it reaches 3 units ahead of the mace's pivot.
                GameObject arm = Go("Arm", go);
                GameObject mace = Go("Mace", arm);
                mace.Add<CShovel>();
                BoxCollider c = mace.Add<BoxCollider>();
                c.isTrigger = true;
                c.size = new Vector3(1f, 1f, 3f);
                c.center = new Vector3(0f, 1f, 1.5f);
                e.goMaceWeapon = mace;
                e.goParticlesAttack2 = Particles("Attack2Particles");
                e.goParticlesAttack3 = Particles("Attack3Particles");
            });
        }

        public static GameObject Ghost()
        {
            return Asset("P_Ghost", go =>
            {
                // The ghost gets only part of what Skins gives: the two death particles, mass and
                // life bar. It has no spawn particles, skin materials or fIADistance.
                EnemyBase(go, "generic");
                Go("CH_Ghost_Wii", go).Add<MeshRenderer>();
                CEnemyGhost e = go.Add<CEnemyGhost>();
                Set(e, "goRedDeathParticles", Particles("RedDeathParticles"));
                Set(e, "goGreenDeathParticles", Particles("GreenDeathParticles"));
                Set(e, "fMass", 1f);
                Effects(go, e);
                e.lifeBarManagerPrefab = LifeBar().GetComponent<LifeBarManager>();
            });
        }

        public static CEnemyManager EnemyManager(GameObject managers)
        {
            // The manager goes on the shared managers object and gets one prefab per enemy kind.
            // These are the generic walkers, the three shooters (Skeleton2, BigBat and
            // TrollShooter), the big Gravekeeper, BigTroll and Armor, two spiders and the ghost.
            CEnemyManager em = managers.Add<CEnemyManager>();
            em.prefabSkeleton = Generic("Skeleton");
            em.prefabSkeleton2 = Generic("Skeleton2", true);
            em.prefabZombie = Generic("Zombie");
            em.prefabGravekeeper = Big("Gravekeeper");
            em.prefabGhost = Ghost();
            em.prefabFatZombie = Generic("FatZombie");
            em.prefabBigBat = Generic("BigBat", true);
            em.prefabTroll = Generic("Troll");
            em.prefabTroll2 = Generic("TrollShooter", true);
            em.prefabGoblin = Generic("Goblin");
            em.prefabSpider = Spider("Spider");
            em.prefabBigTroll = Big("BigTroll");
            em.prefabGnome = Generic("Gnome");
            em.prefabServant = Generic("Servant");
            em.prefabVampireZombie = Generic("VampireZombie");
            em.prefabMiniDragon = Generic("MiniDragon");
            em.prefabArmor = Big("Armor");
            em.prefabJoker = Generic("Joker");
            em.prefabMiniSpider = Spider("MiniSpider");
            return em;
        }

        // ---- items and rewards ----

        static GameObject Item(string name)
        {
            return Asset(name, go =>
            {
                // Items go on ItemsLayer with a trigger sphere of radius 1. Rewards below use
                // radius 1.5 and set no layer.
                go.layer = LayerMask.NameToLayer("ItemsLayer");
                Go("Mesh", go).Add<MeshRenderer>();
                CItem item = go.Add<CItem>();
                item.goParticleAura = Particles("ItemAura");
                item.mItemMats = new[] { Material("item"), Material("item_fade") };
                item.badItem = Material("bad_item");
                SphereCollider c = go.Add<SphereCollider>();
                c.isTrigger = true;
                c.radius = 1f;
            });
        }

        static GameObject Reward(string name)
        {
            return Asset(name, go =>
            {
                Go("Mesh", go).Add<MeshRenderer>();
                CReward reward = go.Add<CReward>();
                reward.goParticleAura = Particles("RewardAura");
                reward.mItemMats = new[] { Material("reward"), Material("reward_fade") };
                SphereCollider c = go.Add<SphereCollider>();
                c.isTrigger = true;
                c.radius = 1.5f;
            });
        }

        public static CItemManager ItemManager(GameObject managers)
        {
            CItemManager im = managers.Add<CItemManager>();
            // Every public GameObject field of CItemManager whose name starts with prefab gets an
            // item prefab named from the rest of its name. For example, a field prefabBomb gives
            // Substring(6) = "Bomb" and so P_Bomb. Crystal, coin and ammo are skipped here and set
            // after the loop to their own kinds.
            foreach (System.Reflection.FieldInfo f in typeof(CItemManager).GetFields())
                if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("prefab") && f.Name != "prefabCrystal" && f.Name != "prefabCoin" && f.Name != "prefabAmmo")
                    f.SetValue(im, Item("P_" + f.Name.Substring(6)));
            im.prefabCrystal = Asset("P_Crystal", go => go.Add<CCrystal>());
            im.prefabCoin = Reward("P_Coin");
            im.prefabAmmo = Reward("P_Ammo");
            return im;
        }

        // ---- supports and level managers ----

        static GameObject Support(CSupport.SUPPORT_TYPE type)
        {
            return Asset("Support_" + type, go =>
            {
                CSupport s = go.Add<CSupport>();
                s.type = type;
                // Every support lasts 20 seconds and has its own satellite model named after its
                // type.
                s.fDuration = 20f;
                s.goSupport = Asset("Satellite_" + type, sat => sat.Add<MeshRenderer>());
                // Only OPTION1 gets a weapon: 8 damage every 0.5 s, with bullets at speed 25 for
                // 1.5 s, so speed times duration is 37.5 units.
                if (type == CSupport.SUPPORT_TYPE.TYPE_OPTION1)
                {
                    CWeapon w = go.Add<CWeapon>();
                    w.goBullet = Prefabs.Bullet(CBullet.BULLET_TYPE.TYPE_OPTION1);
                    w.iDamage = 8;
                    w.fBetweenShootTime = 0.5f;
                    w.fBulletDuration = 1.5f;
                    w.fBulletSpeed = 25f;
                    w.fDuration = 20f;
                }
            });
        }

        public static GameObject LevelManager(bool survival)
        {
            return Asset(survival ? "SurvivalLevelManager" : "HistoryLevelManager", go =>
            {
                // The cast to CLevelManager gives both branches of the conditional one type; the
                // history branch converts to it without a cast.
                CLevelManager lm = survival ? (CLevelManager)go.Add<CSurvivalSPLevelManager>() : go.Add<CHistoryLevelManager>();
                // Both level managers get the same two supports, OPTION1 and TORCH.
                lm.goSupport = new[] { Support(CSupport.SUPPORT_TYPE.TYPE_OPTION1), Support(CSupport.SUPPORT_TYPE.TYPE_TORCH) };
            });
        }

        // The touch sticks: the left one walks, the right one shoots.
        public static GameObject Sticks()
        {
            return Asset("StickVisible", go =>
            {
                TouchController tc = go.Add<TouchController>();
                TouchStick left = Go("StickLeft", go).Add<TouchStick>();
                TouchStick right = Go("StickRight", go).Add<TouchStick>();
                // Only the right stick is given the fire axes; the left keeps its default axis
                // names. The sticks array holds left, then right.
                right.axisHorzName = "FireHorizontal";
                right.axisVertName = "FireVertical";
                tc.sticks = new[] { left, right };
            });
        }
    }
}
