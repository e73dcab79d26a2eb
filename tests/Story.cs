// J16: a story level from its data file through its missions to the next level, and the world's last level.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Story
    {
        // Walks to the nearest crystal, shooting at the nearest enemy, until the scene changes or the time is up.
        public static void PlayThrough(GameRun run, string scene, int seconds)
        {
            // Two half-second steps make one second; the loop also ends as soon as the loaded
            // scene is no longer the given one.
            for (int i = 0; i < seconds * 2 && Application.loadedLevelName == scene; i++)
            {
                Vector3? c = GameRun.NearestCrystal();
                GameRun.AimAtNearestEnemy(0.5f);
                // With no crystal left the step only waits, so the time still runs out.
                if (c != null) run.WalkToward(c.Value, 0.5f); else run.Wait(0.5f);
            }
        }

        [Fact]
        public void AStoryLevelIsPlayedThroughItsMissionsToTheNextLevel()
        {
            GameRun run = new GameRun().Login().PlayLevel(1, 1);
            // Level 1 1 must load its data file from this path, in history mode.
            Assert.Equal("SinglePlayer/World_1/Level_1_1", CLevelManager.strDataLevel);
            Assert.Equal(CGameManager.MODES.MODE_HISTORY, GameRun.Get<CGameManager>("Managers").getMode());
            // The hero must start within one unit of the history-mode respawn point.
            Vector3 respawn = GameObject.Find("HeroRespawn_MODE_HISTORY").transform.position;
            Assert.True(Vector3.Distance(GameRun.Hero.transform.position, respawn) < 1f);

            // After eight seconds the level is in play, then up to 150 seconds are given to finish
            // it.
            run.Wait(8f);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            PlayThrough(run, "Lvl_Graveyard_01", 150);

            // The name is compared in lower case, so its casing does not matter.
            Assert.Equal("lvl_graveyard_02", Application.loadedLevelName.ToLower());
            Assert.True(GameRun.Profile.getUnlockedLevel(0, 0, 0) == true);
            Assert.True(GameRun.Profile.getUnlockedLevel(0, 1, 0) == false);
            // Finishing must unlock the expected flag and move the current level to 2.
            Assert.Equal(2, GameRun.Profile.getCurrentLevel());
            // The next level's data path is set about a second after its scene loads.
            run.Wait(1f);
            Assert.Equal("SinglePlayer/World_1/Level_1_2", CLevelManager.strDataLevel);
            run.NoErrors();
        }

        [Fact]
        public void TheWorldsLastLevelRewardsCoinsOnceAndReturnsToTheLevelMenu()
        {
            GameRun run = GameRun.InLevel(1, 9).Wait(8f);
            int coins = CProfile.getCoins();
            // Forcing STATE_COMPLETE_LEVEL skips the play, and after nine seconds the coins must
            // rise by the 2000 reward plus at most 100 more.
            GameRun.Level.setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
            run.Wait(9f);
            Assert.InRange(CProfile.getCoins(), coins + 2000, coins + 2100);
            Assert.Equal("REWARD: 2000 COINS OBTAINED", GameRun.Text("Hud/CameraHud/MainPanel/PanelInfoGame/Label3"));
            // Completing the last level moves the difficulty to 1.
            Assert.Equal(1, GameRun.Profile.getDifficulty());

            // Closing the info panel returns to menu2 with the level menu showing.
            run.Do("tap Hud exitPanelCompleteGameInfo", "wait 1");
            Assert.Equal("menu2", Application.loadedLevelName);
            Assert.True(GameRun.Find("UI Root/MenuLevel").activeSelf);

            // Difficulty is set back to 0 and the level is completed again; this time the coins
            // must rise by less than the 2000 reward.
            GameRun.Profile.setDifficulty(0);
            run.Do("play 1 9", "wait 8");
            coins = CProfile.getCoins();
            GameRun.Level.setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
            run.Wait(9f);
            Assert.True(CProfile.getCoins() < coins + 2000);
            run.NoErrors();
        }
    }
}
