// J21: the hero's weapons: bullets that kill and count, ammo spent by picked weapons, blasts and streams.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Shooting
    {
        // Fires at the nearest enemy, aiming again every few frames.
        static void FireAtEnemies(GameRun run, float seconds)
        {
            // Each step re-aims at whichever enemy is nearest before a 0.2 s wait, so a 15-second
            // call takes about 75 steps.
            for (float t = 0f; t < seconds; t += 0.2f)
            {
                GameRun.AimAtNearestEnemy(0.2f);
                run.Wait(0.2f);
            }
        }

        [Fact]
        public void BulletsKillEnemiesWhichCountAndGiveExperience()
        {
            GameRun run = Play.StartLevel();
            int exp = GameRun.Profile.getExpHero(0);
            // All bullets are drawn through this one mesh, so a bullet counts as drawn once a
            // vertex colour has alpha above zero.
            Mesh drawn = GameRun.Get<MeshFilter>("BulletsRenderer").mesh;
            // Fire is held to the right for half a second while single frames are stepped.
            Input.SetAxis("FireHorizontal", 1f, 0.5f);
            bool seen = false;
            // Up to 15 frames are stepped one at a time, stopping once some pooled bullet is in
            // use and the mesh shows a visible colour.
            for (int i = 0; i < 15 && !seen; i++)
            {
                Engine.Step();
                seen = GameRun.Level.getBullets().Any(b => !b.isFree()) && drawn.colors32.Any(c => c.a > 0);
            }
            Assert.True(seen, "no bullet was drawn");
            FireAtEnemies(run, 15f);
            int kills = GameRun.Hero.getKilledEnemies();
            Assert.True(kills >= 2, "kills " + kills);
            // Experience may have rolled over into a new level, so a rise in either one passes.
            Assert.True(GameRun.Profile.getExpHero(0) > exp || GameRun.Profile.getLevelHero(0) > 1);
            // The profile's kill count must match the hero's own.
            Assert.Equal(GameRun.Profile.getKills(), kills);
            run.NoErrors();
        }

        [Fact]
        public void APickedWeaponSpendsAmmoShownOnTheHudAndEndsWithIt()
        {
            GameRun run = Play.StartLevel();
            // Five ammo with the TYPE_SHOOT1 weapon; 0.1 s of fire must spend between one and
            // five, leaving 0 to 4, and the HUD label must show the same number.
            CProfile.setAmmo(5);
            GameRun.Hero.setPrimaryWeapon(CBullet.BULLET_TYPE.TYPE_SHOOT1);
            run.Do("axis FireHorizontal 1 0.1");
            Assert.InRange(CProfile.getAmmo(), 0, 4);
            Assert.Equal(CProfile.getAmmo().ToString(), GameRun.Text("Hud/CameraHud/MainPanel/PanelMainMenu/Ammo/labelAmmoHud"));
            // Three more seconds of fire must use up every round.
            run.Do("axis FireHorizontal 1 3");
            Assert.Equal(0, CProfile.getAmmo());
            // With no ammo left, every bullet still in use after more fire must be TYPE_SHOOT0,
            // and the ammo stays at 0.
            run.Do("wait 3", "axis FireHorizontal 1 0.3");
            Assert.All(GameRun.Level.getBullets().Where(b => !b.isFree()), b => Assert.Equal(Bullet.BULLET_TYPE.TYPE_SHOOT0, b.type));
            Assert.Equal(0, CProfile.getAmmo());
            run.NoErrors();
        }

        [Fact]
        public void DynamiteBlastsTheEnemiesAroundWhereItLands()
        {
            // The extra three seconds give enemies time to appear before the dynamite is fired at
            // them.
            GameRun run = Play.StartLevel().Wait(3f);
            GameRun.Hero.setPrimaryWeapon(CBullet.BULLET_TYPE.TYPE_DYNAMITE);
            FireAtEnemies(run, 6f);
            // A landed stick must leave at least one CBlast object in the scene, and the blast
            // must kill at least one enemy.
            Assert.True(Object.FindObjectsOfType(typeof(CBlast)).Length > 0);
            Assert.True(GameRun.Hero.getKilledEnemies() >= 1);
            run.NoErrors();
        }

        [Fact]
        public void TheFlamethrowerBurnsWhatIsInItsStreamAndItsSoundStopsWithIt()
        {
            GameRun run = Play.StartLevel().Wait(3f);
            CHero hero = GameRun.Hero;
            hero.setTrigger(CTrigger.TRIGGER_TYPE.TYPE_FLAMETHROWER);
            run.Do("axis FireHorizontal 1 0.2");
            // The flame sound is found among the sound manager's AudioSources by its clip name;
            // the assert also rules out a missing source.
            AudioSource flame = CGameManager.instanceSoundManager().GetComponents<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == "SND_WEAPON_FLAME");
            Assert.True(flame != null && flame.isPlaying);

            CEnemy enemy = GameRun.NearestEnemy().GetComponent<CEnemy>();
            // Fire is held for a second while the enemy is put back three units along +x every 0.1
            // s, so it stays in the stream for all ten steps.
            Input.SetAxis("FireHorizontal", 1f, 1f);
            for (int i = 0; i < 10; i++) { enemy.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f); run.Wait(0.1f); }
            Assert.True(enemy.fireEffect.activeSelf);

            // Turning the trigger off and stepping one frame must stop the flame sound.
            hero.deactivateTrigger();
            Engine.Step();
            Assert.False(flame.isPlaying);
            run.NoErrors();
        }
    }
}
