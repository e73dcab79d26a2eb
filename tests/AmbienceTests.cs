// J29: the level's ambience: day and night, lightning, the hatching egg, the vampire, the watermill, the
// plants, the hand and the particle helpers.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a level with Play.StartLevel, finds scene objects by path through
    /// GameRun.Find and GameRun.Get, advances game time with run.Wait and ends with run.NoErrors.
    /// Changing state such as the sky flash is sampled across the waits, and the egg is fired at
    /// until it breaks or the tries run out.
    /// </summary>
    public class AmbienceTests
    {
        [Fact]
        public void TheLightTurnsFromDayToNightAndLightningFlashesTheSky()
        {
            GameRun run = Play.StartLevel();
            Light sun = GameRun.Get<Light>("Sun");
            Material sky = GameRun.Find("Sky").renderer.material;
            Color day = RenderSettings.ambientLight;
            bool flashed = false;
            // Forty-five seconds in steps of 0.1 s; the sky is sampled after each step, and
            // flashed stays true once any sample is above 1.
            for (int i = 0; i < 45 * 10; i++)
            {
                run.Wait(0.1f);
                flashed |= sky.GetFloat("_Intensity") > 1f;
            }
            Assert.NotEqual(day, RenderSettings.ambientLight);
            Assert.NotEqual(Color.white, sun.color);
            CClimatology cycle = sun.GetComponent<CClimatology>();
            // The sun must be at or above night intensity yet at least 0.1 below day intensity, so
            // a sun still at full day fails.
            Assert.InRange(sun.intensity, cycle._fNightIntensity, cycle._fDayIntensity - 0.1f);
            Assert.True(flashed);
            Assert.True(GameRun.Find("Lightning").GetComponent<AudioSource>().clip != null);
            run.NoErrors();
        }

        [Fact]
        public void TheEggBreaksUnderFireAndHatchesEnemies()
        {
            GameRun run = Play.StartLevel();
            CDecoration egg = GameRun.Get<CDecoration>("Egg");
            int exp = GameRun.Profile.getExpHero(0);
            int before = CGameManager.instanceEnemyManager()._goSpawnDecorations.Count;
            run.WalkToward(new Vector3(-10f, 0f, -2f), 1.2f);
            // Up to 20 bursts of 0.25 s, so 5 s of fire at most, stopping as soon as the egg is
            // destroyed.
            for (int i = 0; i < 20 && !egg.isDestroyed(); i++)
            {
                GameRun.AimAt(egg.transform.position, 0.25f);
                run.Wait(0.25f);
            }
            Assert.True(egg.isDestroyed());
            Assert.True(GameRun.Profile.getExpHero(0) > exp || GameRun.Profile.getLevelHero(0) > 1);
            run.Wait(8f);
            // Eight seconds after the egg breaks, exactly two spawn decorations must have been
            // added to those counted before the test.
            Assert.Equal(before + 2, CGameManager.instanceEnemyManager()._goSpawnDecorations.Count);
            run.NoErrors();
        }

        [Fact]
        public void TheSceneryMovesOnItsOwn()
        {
            GameRun run = Play.StartLevel();
            Assert.True(GameRun.Find("ZVampire").animation.isPlaying);
            Assert.True(GameRun.Find("Watermill").animation.IsPlaying("Rotation"));
            Assert.Equal(WrapMode.Loop, GameRun.Find("Watermill").animation["Rotation"].wrapMode);
            Assert.Equal(0f, GameRun.Find("Plants/Plant1").renderer.material.GetFloat("_Speed"));
            run.Wait(5.5f);
            Assert.Contains(GameRun.Get<Animator>("Hand").FiredTriggers, t => t == "SearchingA" || t == "SearchingB");

            ParticleSystem fog = GameRun.Get<ParticleSystem>("Fog");
            // Switching off emission on Fog must reach its FogLow child within one 0.1 s wait.
            fog.enableEmission = false;
            run.Wait(0.1f);
            Assert.False(GameRun.Get<ParticleSystem>("Fog/FogLow").enableEmission);
            Assert.Null(GameObject.Find("Sparks"));
            Assert.Null(GameObject.Find("Egg/EggDust"));
            run.NoErrors();
        }
    }
}
