// J20: the player's input moving the hero: the keys and pad, jumps by their pickups, Odin's hammer and Escape.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Play
    {
        /// <summary>
        /// Logs in, plays level (1, 1) and waits eight seconds, the same wait after which the story
        /// test finds the level in STATE_GAME; the power-up and shooting tests also start from
        /// here.
        /// </summary>
        public static GameRun StartLevel() { return new GameRun().Login().PlayLevel(1, 1).Wait(8f); }

        [Fact]
        public void TheKeysAndThePadWalkTheHero()
        {
            GameRun run = StartLevel();
            Vector3 start = GameRun.Hero.transform.position;
            run.Do("key D 1");
            // Holding D for one second must move the hero along +x by 0.8 to 1.05 times fSpeed, so
            // fSpeed is read as units per second; with fSpeed 5 the move must fall between 4 and
            // 5.25.
            Assert.InRange(GameRun.Hero.transform.position.x - start.x, 0.8f * GameRun.Hero.fSpeed, 1.05f * GameRun.Hero.fSpeed);
            // z must match the start to one decimal place, so the key moves the hero on one axis
            // only.
            Assert.Equal(start.z, GameRun.Hero.transform.position.z, 1);
            start = GameRun.Hero.transform.position;
            // Commands read "axis name value seconds"; the pad's vertical axis at -1 for one
            // second must carry the hero toward -z by more than 0.8 fSpeed.
            run.Do("axis VerticalPad -1 1");
            Assert.True(GameRun.Hero.transform.position.z < start.z - 0.8f * GameRun.Hero.fSpeed);
            run.NoErrors();
        }

        [Fact]
        public void SpaceJumpsOnlyWithAJumpEffectAndTwiceWithADoubleJump()
        {
            GameRun run = StartLevel();
            // With no jump effect active, Space must leave the hero on the ground, y being 0 to
            // two decimals.
            run.Do("key Space 0.3");
            Assert.Equal(0f, GameRun.Hero.transform.position.y, 2);

            // The second argument is the effect's length; the ten-second wait near the end of the
            // test outlasts the double jump given the same way.
            GameRun.Hero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_JUMP, 10f);
            run.Do("key Space 0.3");
            float single = GameRun.Hero.transform.position.y;
            Assert.True(single > 1f);
            // Three seconds is enough for the single jump to land before the double jump is tried.
            run.Wait(3f);
            Assert.Equal(0f, GameRun.Hero.transform.position.y, 2);

            GameRun.Hero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOUBLE_JUMP, 10f);
            float top = 0f;
            // Space is held for 1.5 s and y is sampled after each of 45 frames of 1/30 s, which
            // spans the same 1.5 s, keeping the highest value.
            Input.HoldKey(KeyCode.Space, 1.5f);
            for (int i = 0; i < 45; i++) { run.Wait(1f / 30f); top = Mathf.Max(top, GameRun.Hero.transform.position.y); }
            // The peak must beat 1.5 times the height read just after the single jump's press; if
            // that height was 2.0, the peak must exceed 3.0.
            Assert.True(top > 1.5f * single, "top " + top);

            // After ten seconds the double jump has expired, so Space once again leaves the hero
            // on the ground.
            run.Wait(10f).Do("key Space 0.3");
            Assert.False(GameRun.Hero.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOUBLE_JUMP));
            Assert.Equal(0f, GameRun.Hero.transform.position.y, 2);
            run.NoErrors();
        }

        [Fact]
        public void OdinsHammerHurtsTheEnemiesItMeetsOnlyWithTheOdinEffect()
        {
            GameRun run = StartLevel().Wait(2f);
            // Takes the first "enemy"-tagged object that carries a CEnemyGeneric, skipping tagged
            // objects without one; First throws if there is none.
            CEnemyGeneric enemy = GameObject.FindGameObjectsWithTag("enemy").Select(e => e.GetComponent<CEnemyGeneric>()).First(e => e != null);
            CHero hero = GameRun.Hero;
            int kills = hero.getKilledEnemies();
            // Without the Odin effect, pressing C and then placing the enemy two units ahead must
            // leave the kill count unchanged.
            run.Do("key C 0.1");
            enemy.transform.position = hero.transform.position + hero.transform.forward * 2f;
            run.Wait(0.1f);
            Assert.Equal(kills, hero.getKilledEnemies());

            hero.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_ODIN, 10f);
            // The enemy is kept 20 units away while C is pressed and only then placed two units
            // ahead, so the one extra kill comes from the hammer meeting it on its way.
            enemy.transform.position = hero.transform.position + hero.transform.forward * 20f;
            run.Do("key C 0.1");
            enemy.transform.position = hero.transform.position + hero.transform.forward * 2f;
            run.Wait(0.1f);
            Assert.Equal(kills + 1, hero.getKilledEnemies());
            run.NoErrors();
        }

        [Fact]
        public void EscapePausesWithTheExitPrompt()
        {
            // Escape must switch the level to STATE_PAUSE and show the exit question on the HUD.
            GameRun run = StartLevel().Do("key Escape 0.1");
            Assert.Equal(CLevelManager.STATES.STATE_PAUSE, GameRun.Level.getState());
            Assert.Equal("EXIT THE GAME?", GameRun.Text("Hud/CameraHud/MainPanel/PanelExitHud/CartelExitHud/Label1"));
            // Answering yes must only ask the engine to quit, which Engine.QuitRequested records.
            run.Do("tap Hud exitGameYes");
            Assert.True(Engine.QuitRequested);
        }
    }
}
