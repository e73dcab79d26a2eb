// The ambience of the level scenes: the sun's day and night cycle, the lightning over the graveyard, a
// destructible egg that hatches enemies, the wandering vampire, the watermill, the swaying plants, the
// searching hand and the particle helpers. Their art is blank.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Ambience
    {
        public static void Build(int world)
        {
            GameObject sun = Go("Sun");
            sun.Add<Light>();
            CClimatology c = sun.Add<CClimatology>();
            c.iDayDuration = c.iSunsetDuration = c.iNightDuration = c.iSunriseDuration = 20;
            c.lightColorDay = Color.white; c.lightColorSunset = new Color(1f, 0.6f, 0.3f); c.lightColorNight = new Color(0.2f, 0.2f, 0.5f); c.lightColorSunrise = new Color(1f, 0.8f, 0.6f);
            c.ambientColorDay = Color.gray; c.ambientColorSunset = new Color(0.5f, 0.3f, 0.2f); c.ambientColorNight = new Color(0.1f, 0.1f, 0.2f); c.ambientColorSunrise = new Color(0.5f, 0.4f, 0.3f);
            c._fDayIntensity = 1f; c._fSunsetIntensity = 0.7f; c._fNightIntensity = 0.3f; c._fSunriseIntensity = 0.7f;
            c.nextState = CClimatology.STATE.DAY_STATE;

            GameObject sky = Go("Sky");
            sky.Add<MeshRenderer>();
            Lightning l = Go("Lightning").Add<Lightning>();
            l.SkyMesh = sky;
            l.LightningSound = Clip("Thunder", 2f);

            if (world == 1) Egg(new Vector3(-18f, 0f, -2f));

            GameObject vampire = Go("ZVampire").At(25f, 0f, 25f);
            vampire.Anim("WakingUp", 2f, "HidingBehindTree", 3f, "HidingBehindCross", 3f, "HidingBehindTombstone", 3f, "HeatingHands", 3f, "RestOnFence", 3f,
                "HangingFromTree", 3f, "Dance", 3f, "GrassNap", 3f, "ToSleep", 3f, "WatchingTrapArm", 3f, "FenceToFlower", 2f, "PantheonNap", 3f);
            Go("CH_ZVampire_Wii", vampire).Add<MeshRenderer>();
            CZVampireMovement v = vampire.Add<CZVampireMovement>();
            v.smoke = LevelPrefabs.Particles("VampireSmoke");
            v.smokePos = new Transform[8];
            for (int i = 0; i < 8; i++) v.smokePos[i] = Go("SmokePos" + i, vampire).At(i * 2f, 0f, 0f).transform;

            GameObject mill = Go("Watermill").At(-30f, 0f, 30f);
            mill.Anim("Rotation", 4f);
            mill.Add<CWatermillMove>();

            PlantAnimationRandomizer plants = Go("Plants").Add<PlantAnimationRandomizer>();
            plants.Plants = new[] { Go("Plant0", plants.gameObject), Go("Plant1", plants.gameObject) };
            foreach (GameObject p in plants.Plants) p.Add<MeshRenderer>();
            plants.StoppedTreeIndex = 1;

            Go("Hand").At(30f, 0f, -30f).Add<Animator>().gameObject.Add<AnimateHand>();

            // Sparks that remove their holder when they have burnt out.
            GameObject sparks = Go("Sparks").At(5f, 0f, 30f);
            GameObject spark = Go("Spark", sparks);
            spark.Add<ParticleSystem>().loop = false;
            spark.Add<ParticleDestruction>().DestructionExtraDelay = 0.5f;

            GameObject fog = Go("Fog").At(0f, 0f, 30f);
            CParticleChilds fogChilds = fog.Add<CParticleChilds>();
            fogChilds.parent = fog.Add<ParticleSystem>();
            fogChilds.childs = new[] { Go("FogLow", fog).Add<ParticleSystem>(), Go("FogHigh", fog).Add<ParticleSystem>() };
        }

        // An egg that breaks under fire and hatches the enemies of the level's spawn decoration.
        static void Egg(Vector3 at)
        {
            GameObject egg = Go("Egg").At(at.x, at.y, at.z);
            BoxCollider box = egg.Add<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(2f, 2f, 2f);
            Go("EggShell", egg).Tag("decoration").Add<MeshRenderer>();
            Go("EggRuin", egg, false).Tag("decorationRuin").Add<MeshRenderer>();
            CDecoration d = egg.Add<CDecoration>();
            d.spawner = true;
            d.decorationType = CDecoration.DECORATION_TYPE.TYPE_EGG;
            d.iMaxLife = 20;
            d.fDelayDestroy = 0.5f;
            d.acDecoration = Clip("EggBreak");
            d.NormalMaterials = new[] { Material("egg") };
            GameObject explosion = LevelPrefabs.Particles("EggExplosion");
            d.goParticleExplosion = explosion;

            // The dust of the egg's landing, gone once its particles die.
            GameObject dust = Go("EggDust", egg);
            dust.Add<ParticleSystem>().loop = false;
            dust.Add<CFX_AutoDestructShuriken>();
        }
    }
}
