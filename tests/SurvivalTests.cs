// J19: a survival level: its data file, the rising difficulty, and the score panel at the hero's death.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SurvivalTests
    {
        static GameRun StartSurvival()
        {
            // Survival mode is chosen, the characters menu opened, level 1 played and the tutorial
            // closed with checkFirst before a one-second wait.
            return new GameRun().Login().Do("tap Profile setMode MODE_SURVIVAL", "panel MenuPanel MenuCharacters", "play 1", "tap \"UI Root/PanelTutorial\" checkFirst", "wait 1");
        }

        [Fact]
        public void SurvivalRisesInDifficultyAndScoresTimeAndKillsAtDeath()
        {
            GameRun run = StartSurvival();
            Assert.Equal("Lvl_Survival_01", Application.loadedLevelName);
            Assert.Equal("SurvivalSP/Level1_1", CLevelManager.strDataLevel);
            Assert.Equal(CGameManager.MODES.MODE_SURVIVAL_SP, GameRun.Get<CGameManager>("Managers").getMode());

            run.Wait(8f);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            // Twenty-one seconds of fire must raise the difficulty factor by exactly one step of
            // 0.2, to three decimals.
            float factor = GameRun.Profile.getFactor();
            run.Do("axis FireHorizontal 1 21");
            Assert.Equal(factor + 0.2f, GameRun.Profile.getFactor(), 3);

            // Kills and coins are read at death, and the level time a second later, before the
            // score panel appears.
            run.StandUntilDead();
            int kills = GameRun.Hero.getKilledEnemies(), coins = CProfile.getCoins();
            run.Wait(1f);
            int seconds = (int)GameRun.Level.getCurrentTime();
            run.Wait(8f);
            // The score is 10 per second survived plus 10 per kill; 45 seconds and 7 kills give
            // 520.
            int score = seconds * 10 + kills * 10;
            Assert.True(GameRun.Find("Hud/CameraHud/MainPanel/PanelScore").activeSelf);
            Assert.Equal(score.ToString(), GameRun.Text("Hud/CameraHud/MainPanel/PanelScore/Slot4/scoreTotal"));
            // The score must be stored as the best for index 1, submitted, logged, and must pay no
            // coins.
            Assert.Equal(score, GameRun.Profile.getMaxPoints(1));
            Assert.Equal(score, LeaderboardsVampire.getPlayerHighestScore(1));
            Assert.Contains("SCORE " + score, run.Log.ToString());
            Assert.Equal(coins, CProfile.getCoins());
            run.NoErrors();
        }

        [Fact]
        public void AScoreThatOnlyEqualsTheBestStillLetsThePlayerLeave()
        {
            GameRun run = StartSurvival().StandUntilDead();
            // The score is worked out the same way and saved as the best before the panel shows,
            // so the new score only equals it.
            int score = (int)GameRun.Level.getCurrentTime() * 10 + GameRun.Hero.getKilledEnemies() * 10;
            GameRun.Profile.setMaxPoints(score, 1);
            run.Wait(9f);
            Assert.Equal(score.ToString(), GameRun.Text("Hud/CameraHud/MainPanel/PanelScore/Slot4/scoreTotal"));
            // The button on the score panel's second child must still be enabled, so the player
            // can leave.
            Assert.True(GameRun.Find("Hud/CameraHud/MainPanel/PanelScore").transform.GetChild(1).GetComponent<UIButton>().enabled);
            run.NoErrors();
        }
    }
}
