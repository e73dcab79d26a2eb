// The scene enemies: Sarkon with its skeleton barrier in the graveyard's last level, Ornak in the forest's,
// the mutant spider in the castle's, and the ghost trees of the forest. Their art is blank; their clips have
// the names and rough lengths the scripts play.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Bosses
    {
        static GameObject Particles(string name) { return LevelPrefabs.Particles(name); }

        static Transform Point(GameObject parent, string name, float x, float y, float z) { return Go(name, parent).At(x, y, z).transform; }

        static GameObject SkeletonBarrier()
        {
            return Asset("P_SkeletonBarrier", go =>
            {
                go.layer = LayerMask.NameToLayer("EnemiesLayer");
                go.Tag("enemy");
                Rigidbody rb = go.Add<Rigidbody>();
                rb.useGravity = false;
                rb.isKinematic = true;
                CapsuleCollider c = go.Add<CapsuleCollider>();
                c.radius = 0.6f;
                c.height = 2f;
                go.Anim("Spawn", 1f, "Idle", 1.5f, "Dead", 1f);
                Go("CH_Skeleton", go).Tag("matToChange").Add<MeshRenderer>();
                LevelPrefabs.Skins(go, go.Add<CEnemySkeletonBarrier>());
            });
        }

        // Sarkon waits in the first of its four holes, north of the hero's respawn.
        public static void Sarkon()
        {
            GameObject holes = Go("SarkonHoles");
            GameObject[] hole = { Go("Hole0", holes).At(0f, 0f, 15f), Go("Hole1", holes).At(-15f, 0f, 10f), Go("Hole2", holes).At(15f, 0f, 10f), Go("Hole3", holes).At(0f, 0f, 25f) };

            GameObject go = Go("Sarkon").At(0f, 0f, 15f);
            go.Add<CapsuleCollider>().radius = 2f;
            go.Anim("IntroB", 2f, "Standby", 2f, "AttackL", 1.2f, "AttackR", 1.2f, "AttackBone", 1.5f, "Phase", 2f, "Appear", 1.5f, "Crawl", 2f, "Death", 2f);
            go.Add<AnimationController>();
            Go("CH_Sarkon_Wii", go).Add<MeshRenderer>().materials = new[] { Material("sarkon_body"), Material("sarkon_head") };
            BoxCollider damage = Go("DamageCollider", go).Add<BoxCollider>();
            damage.isTrigger = true;
            damage.center = new Vector3(0f, 1f, 0f);
            damage.size = new Vector3(6f, 4f, 6f);
            BoxCollider crawl = Go("CrawlDamage", go).Add<BoxCollider>();
            crawl.isTrigger = true;
            crawl.center = new Vector3(0f, 1f, 5f);
            crawl.size = new Vector3(6f, 3f, 10f);
            crawl.gameObject.Add<CSarkonCrawlDamage>();

            CEnemySarkon s = go.Add<CEnemySarkon>();
            s.vgoHoles = hole;
            s.acSarkonRoar = Clip("SarkonRoar", 2f);
            s.acSarkonOutHole = Clip("SarkonOutHole");
            s.acSarkonMeleeAttack = Clip("SarkonMelee");
            s.acSarkonAngry = Clip("SarkonAngry", 2f);
            s.acSarkonRangeAttack = Clip("SarkonRange");
            s.goOutHoleParticles = Particles("OutHoleParticles");
            s.goBreathParticles = Particles("BreathParticles");
            s.goDustWaveAttackParticles = Particles("DustWaveParticles");
            s.goCrawlParticles = Particles("CrawlParticles");
            s.tBreathParticlesPosition = Point(go, "BreathPoint", 0f, 3f, 2f);
            s.tCrawlParticlesPosition = Point(go, "CrawlPoint", 0f, 0f, 2f);
            s.fBetweenTimeMeleeAttack = 3f;
            s.fBetweenTimeRangeAttack = 4f;
            s.goSkeletonBarrier = SkeletonBarrier();
            s.goBullet = LevelPrefabs.EnemyBullet(false);

            GameObject alpha = Go("SarkonAlpha").At(-15f, 0f, 10f);
            alpha.Add<SphereCollider>().isTrigger = true;
            CAlphaSarkon a = alpha.Add<CAlphaSarkon>();
            a.sarkon = go;
            a.mDecoration = Material("sarkon");
            a.mDecorationAlpha = Material("sarkon_alpha");
        }

        // The boss's hearts on the HUD: a face frame with the normal and hit faces at 3 and 4, then five
        // hearts, each a full sprite and a hit one.
        public static void SarkonHud(GameObject bossHud)
        {
            GameObject faces = Go("Faces", bossHud);
            for (int i = 0; i < 3; i++) Sprite(faces, "Frame" + i);
            Sprite(faces, "SarkonFace", "sarkon_face");
            Sprite(faces, "SarkonHitFace", "sarkon_face_hit");
            for (int i = 1; i <= 5; i++)
            {
                GameObject heart = Go("Heart" + i, bossHud);
                Sprite(heart, "Life", "life_boss");
                Sprite(heart, "Hit", "life_boss_hit");
            }
        }

        public static void Ornak()
        {
            GameObject go = Go("Ornak").At(0f, 0f, 15f);
            go.Add<CapsuleCollider>().radius = 2f;
            Rigidbody rb = go.Add<Rigidbody>();
            rb.useGravity = false;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            SteeringAgentComponent steering = go.Add<SteeringAgentComponent>();
            steering.m_maxSpeed = 4f;
            steering.m_accelerationRate = 20f;
            go.Add<NavigationAgentComponent>();
            go.Add<PathAgentComponent>();
            go.Anim("SitUpGroarIntro", 3f, "Groar", 2f, "Walk", 1f, "Attack1", 1.2f, "Attack2", 1.2f, "Shock1", 1.5f,
                "AttackVolcanoIn", 1f, "AttackVolcanoCycle", 2f, "EcstasyIn", 1f, "EcstasyHappening", 2f);
            go.Add<AnimationController>();
            Go("CH_Ornak_Wii", go).Add<MeshRenderer>();
            CEnemyOrnak o = go.Add<CEnemyOrnak>();
            o.smokeBack = Go("SmokeBack", go).Add<ParticleSystem>();
            o.hitGroundEffect = Particles("HitGround");
            o.hitLeft = Point(go, "HitLeft", -2f, 0f, 3f);
            o.hitRight = Point(go, "HitRight", 2f, 0f, 3f);
            o.timeBehavior1to2 = 60f;
            o.timeBehavior2to3 = 60f;
            o.timeStuned = 2f;
            o.timeNormalStun = 8f;
            o.timeNormalClueless = 12f;
            o.timeInClueless = 3f;
            o.timeNormalExtasy = 15f;
            o.timeInExtasy = 3f;
            o.timeNormalVulcan = 20f;
            o.timeInVulcan = 4f;
            o.fRotationSpeed = 3f;
            o._fAttackRadius = 5f;
            o.iMaxLife = 5000;
            o.viDamageMeleeAttack = new[] { 30, 40, 50 };
            foreach (string f in new[] { "acOrnakGroundHit", "acOrnakGroundScream", "acOrnakStunHit", "acOrnakStunScream", "acOrnakClueless", "acOrnakVulcan" })
                Set(o, f, Clip(f));
        }

        public static void MutantSpider()
        {
            GameObject go = Go("MutantSpider").At(0f, 0f, 15f);
            go.Add<CharacterController>();
            go.Anim("Idle", 1.5f, "Walk", 1f, "Attack1", 1f, "Death", 2f);
            Go("CH_MutantSpider", go).Add<MeshRenderer>();
            CEnemyMutantSpider m = go.Add<CEnemyMutantSpider>();
            m.iMaxLife = 3000;
            m.iDamageMeleeAttack = 40;
            m.fDistanceAfterMeleeAttack = 6f;
            m.fMoveSpeedMeleeAttack = 12f;
            m.iDamageRangeAttack = 15f;
            m.fTimeBetweenRageAttack = 0.5f;
            m.fDurationRageAttack = 3f;
            m.fHeroMinDistance = 6f;
            m.fHeroMaxDistance = 20f;
            m.fStandbyTime = 2f;
            m.fRotationSpeed = 3f;
            m.fMoveSpeed = 5f;
            m.goSkeletonBarrier = SkeletonBarrier();
            m.goBullet = Prefabs.Bullet(CBullet.BULLET_TYPE.TYPE_BIGBONE);
        }

        // A ghost tree: the trunk and its jaw, which shoots nuts at a hero within reach in front of it. It
        // faces the middle of the level.
        public static void GhostTree(string name, Vector3 position)
        {
            GameObject go = Go(name).At(position.x, position.y, position.z);
            go.transform.LookAt(new Vector3(0f, position.y, 0f));
            CapsuleCollider c = go.Add<CapsuleCollider>();
            c.radius = 1.5f;
            c.height = 4f;
            go.Anim("Idle", 2f, "Attack1", 1f, "Death", 1.5f);
            Go("Tree", go).Add<MeshRenderer>();
            GameObject jaw = Go("TreeJaw", go);
            jaw.Add<MeshRenderer>();
            jaw.Anim("JawOpen", 0.5f, "JawClosed", 0.5f);
            CEnemyGhostTreeNew t = go.Add<CEnemyGhostTreeNew>();
            t.type = CEnemyGhostTreeNew.GHOST_TREE_TYPE.TYPE_TREE;
            t.iMaxLife = 100;
            t.goBullet = LevelPrefabs.EnemyBullet(true);
            t.goBullet.GetComponent<CBulletTree>().iDamageShootAttack = 10;
            t.bonePosition = Go("BonePosition", go).At(0f, 0f, 1.5f);
            t.mTree = Material("tree");
            t.mAlphaTree = Material("tree_alpha");
            t.fRadiusShootAttack = 15f;
            t.fBetweenShootAttackTime = 2f;
            t.fBetweenDamageTime = 0.5f;
            t.fBulletDuration = 3f;
            t.fBulletSpeed = 10f;
            t.fRage = 20f;
            t.fStandbyTime = 1f;
            t.lifeBarManagerPrefab = LevelPrefabs.LifeBar().GetComponent<LifeBarManager>();
        }
    }
}
