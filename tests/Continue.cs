// J17: game over, time-out and the continue panel.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Continue
    {
        /// <summary>
        /// This is the path prefix for the continue panel's Lives label and Clock label. It is also
        /// checked for activity after a time-out.
        /// </summary>
        const string Panel = "Hud/CameraHud/MainPanel/PanelContinue";

        /// <summary>
        /// Kills the hero with a single huge onDamage call, then waits the two seconds the tests
        /// rely on before the continue panel can be tapped.
        /// </summary>
        static GameRun Die(GameRun run)
        {
            GameRun.Hero.onDamage(-100000, null);
            return run.Wait(2f);
        }

        /// <summary>
        /// Waits eight seconds after entering world 1 level 1 so the level is running before the
        /// hero dies.
        /// </summary>
        static GameRun StartLevel() { return new GameRun().Login().PlayLevel(1, 1).Wait(8f); }

        [Fact]
        public void DeathCostsALifeAndContinueReloadsTheLevel()
        {
            GameRun run = StartLevel();
            // Lives are read before death, so the loss of exactly one life can be asserted.
            int lives = CProfile.getLives();
            // This steps up to 3600 frames while enemies attack, and returns as soon as the hero
            // is dead.
            run.StandUntilDead();
            // Coins are read after death. The coin spawned next lies at the dead hero's feet, and
            // the count must stay unchanged because a dead hero picks nothing up.
            int coins = CProfile.getCoins();
            // A coin dropped at the dead hero's feet, as the enemies killed at game over drop theirs.
            CGameManager.instanceItemManager().respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, GameRun.Level.getRewardConf()[0], GameRun.Hero.transform.position);
            run.Wait(2f);
            Assert.Equal(coins, CProfile.getCoins());
            Assert.Equal(CLevelManager.STATES.STATE_GAMEOVER, GameRun.Level.getState());
            Assert.Equal(lives - 1, CProfile.getLives());
            Assert.Equal((lives - 1).ToString(), GameRun.Text(Panel + "/SpriteContinues/Lives"));
            // This reading comes about two seconds after death, and the 7 to 9 range allows for
            // frame timing around a countdown that reaches 0 later.
            Assert.InRange(int.Parse(GameRun.Text(Panel + "/Clock")), 7, 9);

            // continueYes reloads Lvl_Graveyard_01. The eight further seconds let the level return
            // to STATE_GAME with a living hero.
            run.Do("tap Hud continueYes", "wait 4");
            Assert.Equal("Lvl_Graveyard_01", Application.loadedLevelName);
            run.Wait(8f);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.True(GameRun.Hero.isAlive());
            run.NoErrors();
        }

        [Fact]
        public void TheCountdownAndContinueNoEndInTheMenu()
        {
            // Die's two seconds plus nine more put the clock at 0. Seven seconds after that, the
            // game must be back in menu2.
            GameRun run = Die(StartLevel()).Wait(9f);
            Assert.Equal("0", GameRun.Text(Panel + "/Clock"));
            run.Wait(7f);
            Assert.Equal("menu2", Application.loadedLevelName);

            // This second round replays the same level to show that refusing with continueNo also
            // ends in menu2.
            run.Do("play 1 1", "wait 8");
            Die(run).Do("tap Hud continueNo", "wait 4");
            Assert.Equal("menu2", Application.loadedLevelName);
            run.NoErrors();
        }

        [Fact]
        public void WithoutLivesContinueOffersTheStore()
        {
            GameRun run = StartLevel();
            // Passing 1 minus the current count leaves exactly one life. For example, with 3 lives
            // this is addLives(-2). The death then spends that life, so continuing is refused.
            CProfile.addLives(1 - CProfile.getLives());
            Die(run).Do("tap Hud continueYes");
            Assert.Equal("YOU DON'T HAVE ANY LIVES LEFT", GameRun.Text("Hud/CameraHud/MainPanel/PanelNoLivesHud/CartelNoLives/Label1"));
            // The level stays loaded behind the no-lives panel, and its Yes button opens the pause
            // shop's life page.
            Assert.Equal("Lvl_Graveyard_01", Application.loadedLevelName);
            run.Do("tap Hud panelNoLivesYes");
            Assert.True(GameRun.Find("Hud/CameraHud/MainPanel/PanelPause/MenuShop/PanelLife").activeSelf);
            run.NoErrors();
        }

        [Fact]
        public void TheLevelPanelRefusesALockedLevelAndAStoryLevelWithoutLives()
        {
            // On a fresh profile, world 1 level 2 is not open, so the menu stays loaded.
            GameRun run = new GameRun().Login().Do("play 1 2");
            Assert.Equal("menu2", Application.loadedLevelName);
            // The zero asserted below means this test expects a fresh profile to start with two
            // lives.
            CProfile.addLives(-1);
            CProfile.addLives(-1);
            run.Do("play 1 1", "wait 1");
            Assert.Equal("menu2", Application.loadedLevelName);
            // With no lives, the story level is refused before the tutorial panel can open.
            Assert.Null(GameObject.Find("UI Root/PanelTutorial"));
            Assert.Equal(0, CProfile.getLives());

            // This back-dates the life timer by 16 minutes. After a short wait, the profile is
            // expected to hold one regained life, so the level loads.
            CProfile.setTimeLives(System.DateTime.Now.AddMinutes(-16));
            run.Wait(0.1f).PlayLevel(1, 1);
            Assert.Equal("Lvl_Graveyard_01", Application.loadedLevelName);
            Assert.Equal(1, CProfile.getLives());
            run.NoErrors();
        }

        [Fact]
        public void WhenTheMissionTimeRunsOutTheHeroDiesAndContinueIsOffered()
        {
            GameRun run = StartLevel();
            // God mode stops the enemies from ending the run, so only the mission timer can kill
            // the hero.
            GameRun.Hero.setGodMode(true);
            // Firing holds the hero in place for 100 seconds. The HUD clock must then read 00:16,
            // and 18 more seconds run it out.
            run.Do("axis FireHorizontal 1 100");
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.Equal("00:16", GameRun.Text("Hud/CameraHud/MainPanel/PanelMainMenu/CurrentTime"));
            run.Do("axis FireHorizontal 1 18");
            Assert.Equal(CLevelManager.STATES.STATE_GAMEOVER, GameRun.Level.getState());
            Assert.False(GameRun.Hero.isAlive());
            run.Wait(4f);
            // The continue panel follows a time-out just as it follows a death.
            Assert.True(GameRun.Find(Panel).activeSelf);
            run.NoErrors();
        }
    }
}
