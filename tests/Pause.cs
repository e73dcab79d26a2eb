// J18: the pause panel, which is the shop in pause mode: resume, restart and leave.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Pause
    {
        /// <summary>
        /// This is the path of the pause shop, where resume, restart and exit live.
        /// </summary>
        const string Shop = "Hud/CameraHud/MainPanel/PanelPause/MenuShop";

        /// <summary>
        /// The ten-second wait is longer than in the other tests so that enemies are present when
        /// the test pauses.
        /// </summary>
        static GameRun StartLevel() { return new GameRun().Login().PlayLevel(1, 1).Wait(10f); }

        [Fact]
        public void PauseStopsEveryPartAndResumeGoesOn()
        {
            GameRun run = StartLevel();
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("enemy"));
            // Firing for 0.1 seconds before pausing leaves bullets in flight to check for
            // freezing.
            Input.SetAxis("FireHorizontal", -1f, 0.1f);
            run.Do("wait 0.1", "tap Hud activatePanelPause", "wait 0.5");
            Assert.Equal(CLevelManager.STATES.STATE_PAUSE, GameRun.Level.getState());
            // Bullets that are not free are the ones in flight. Their positions are compared
            // element by element after half a second and must be identical.
            Bullet[] flying = GameRun.Level.getBullets().Where(b => !b.isFree()).ToArray();
            Assert.NotEmpty(flying);
            Vector3[] at = flying.Select(b => b.getPosition()).ToArray();
            run.Wait(0.5f);
            Assert.Equal(at, flying.Select(b => b.getPosition()).ToArray());
            // Pausing sets the static bPause flag on the hero, bullet, enemy and trap arm classes.
            Assert.True(CHero.bPause && Bullet.bPause && CEnemy.bPause && CTrapArm.bPause);
            Vector3 hero = GameRun.Hero.transform.position;
            // A second of stick input must leave the paused hero exactly where it was. After the
            // resume, the same input must move it more than one unit along x.
            run.Do("axis Horizontal 1 1");
            Assert.Equal(hero, GameRun.Hero.transform.position);

            run.Do("tap \"" + Shop + "\" unpauseMenu", "wait 0.5");
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.False(CHero.bPause || Bullet.bPause || CEnemy.bPause);
            // The pause panel is no longer active after the resume.
            Assert.Null(GameObject.Find("Hud/CameraHud/MainPanel/PanelPause"));
            run.Do("axis Horizontal 1 1");
            Assert.True(GameRun.Hero.transform.position.x > hero.x + 1f);
            run.NoErrors();
        }

        [Fact]
        public void RestartCostsALifeAndIsRefusedOnTheLastOne()
        {
            GameRun run = StartLevel();
            int lives = CProfile.getLives();
            // Keeping the old manager lets NotSame prove that the restart built a new level
            // manager.
            CLevelManager before = GameRun.Level;
            // A restart spends one life, records one death, and reloads Lvl_Graveyard_01.
            run.Do("tap Hud activatePanelPause", "tap \"" + Shop + "\" panelRestart", "tap \"" + Shop + "\" restartLevel", "wait 2");
            Assert.Equal(lives - 1, CProfile.getLives());
            Assert.Equal(1, GameRun.Profile.getDeaths());
            Assert.Equal("Lvl_Graveyard_01", Application.loadedLevelName);
            Assert.NotSame(before, GameRun.Level);

            run.Wait(10f).Do("tap Hud activatePanelPause", "tap \"" + Shop + "\" panelRestart");
            // The profile is expected to be on its last life by now, so asking to restart shows
            // the no-lives panel.
            Assert.True(GameRun.Find(Shop + "/PanelNoLives").activeSelf);
            // A refused restart keeps the last life and leaves the game paused in the same level.
            run.Do("tap \"" + Shop + "\" restartLevel", "wait 2");
            Assert.Equal(1, CProfile.getLives());
            Assert.Equal(CLevelManager.STATES.STATE_PAUSE, GameRun.Level.getState());
            run.NoErrors();
        }

        [Fact]
        public void LeavingForTheMenuCostsALife()
        {
            GameRun run = StartLevel();
            int lives = CProfile.getLives();
            run.Do("tap Hud activatePanelPause", "tap \"" + Shop + "\" panelExit");
            // The exit prompt warns about the life before loadMenu takes it and returns to menu2.
            Assert.Equal("YOU WILL LOSE A LIFE", GameRun.Text(Shop + "/PanelExitConfirm/Label2"));
            run.Do("tap \"" + Shop + "\" loadMenu", "wait 1");
            Assert.Equal(lives - 1, CProfile.getLives());
            Assert.Equal("menu2", Application.loadedLevelName);
            run.NoErrors();
        }
    }
}
