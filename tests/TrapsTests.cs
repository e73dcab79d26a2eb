// J26: the traps hurt or slow the hero, pause with the level, and the teleports carry it across.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TrapsTests
    {
        /// <summary>
        /// Level (1, 2) holds the traps and teleports; the eight-second wait lets it reach play.
        /// </summary>
        static GameRun StartLevel() { return GameRun.InLevel(1, 2).Wait(8f); }

        static int Hurt(GameRun run, string trap, float seconds)
        {
            int life = GameRun.Hero.getCurrentLife();
            // The walk lasts distance / fSpeed, the time to reach the trap at full speed; at 6
            // units and fSpeed 4 that is 1.5 s.
            run.WalkToward(GameObject.Find(trap).transform.position, Vector3.Distance(GameObject.Find(trap).transform.position, GameRun.Hero.transform.position) / GameRun.Hero.fSpeed);
            run.Wait(seconds);
            // Returns the life lost from before the walk until after the wait.
            return life - GameRun.Hero.getCurrentLife();
        }

        [Fact]
        public void TrapsHurtTheHeroWhoStepsIn()
        {
            GameRun run = StartLevel();
            // Killing the enemies first means any life lost can only come from the traps.
            CGameManager.instanceEnemyManager().killAllEnemies();
            // Pausing must set the static bPause flag on all three trap classes before the game is
            // unpaused from the pause panel.
            run.Do("tap Hud activatePanelPause");
            Assert.True(CTrapBear.bPause && CTrapJaw.bPause && CTrapSpike.bPause);
            run.Do("tap \"Hud/CameraHud/MainPanel/PanelPause/MenuShop\" unpauseMenu", "wait 0.5");

            // The bear takes exactly 20, the jaw exactly 30, and the spike at least 10 within a
            // second.
            Assert.Equal(20, Hurt(run, "TrapBear", 1.5f));
            Assert.Equal(30, Hurt(run, "TrapJaw", 1.5f));
            Assert.True(Hurt(run, "TrapSpike", 1f) >= 10);
            run.NoErrors();
        }

        [Fact]
        public void MudSlowsTheHeroAndATeleportCarriesIt()
        {
            GameRun run = StartLevel();
            CHero hero = GameRun.Hero;
            Vector3 mud = GameObject.Find("TrapMud").transform.position;
            // Inside the mud, 0.3 s of D must cover 40% to 60% of the normal distance; with fSpeed
            // 5 that is 0.6 to 0.9 units.
            run.WalkToward(mud, Vector3.Distance(mud, hero.transform.position) / hero.fSpeed);
            Vector3 from = hero.transform.position;
            run.Do("key D 0.3");
            Assert.InRange(hero.transform.position.x - from.x, 0.4f * hero.fSpeed * 0.3f, 0.6f * hero.fSpeed * 0.3f);
            // After a second more of walking, the next 0.3 s must cover over 90% of the normal
            // distance.
            run.Do("key D 1");
            from = hero.transform.position;
            run.Do("key D 0.3");
            Assert.True(hero.transform.position.x - from.x > 0.9f * hero.fSpeed * 0.3f);

            Vector3 a = GameObject.Find("TeleportA").transform.position, b = GameObject.Find("TeleportB").transform.position;
            // The walk to TeleportA is given 0.2 s extra so the hero steps onto it, and it must
            // end up within five units of TeleportB.
            run.WalkToward(a, Vector3.Distance(a, hero.transform.position) / hero.fSpeed + 0.2f);
            Assert.True(Vector3.Distance(hero.transform.position, b) < 5f, "hero at " + hero.transform.position);
            run.NoErrors();
        }
    }
}
