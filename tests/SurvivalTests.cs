// J19: a survival level: its data file, the rising difficulty, and the score panel at the hero's death.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SurvivalTests
    {
        [Fact]
        public void SurvivalRisesInDifficultyAndScoresTimeAndKillsAtDeath()
        {
            GameRun run = new GameRun().Login().Do("tap Profile setMode MODE_SURVIVAL", "panel MenuPanel MenuCharacters", "play 1", "tap \"UI Root/PanelTutorial\" checkFirst", "wait 1");
            Assert.Equal("Lvl_Survival_01", Application.loadedLevelName);
            Assert.Equal("SurvivalSP/Level1_1", CLevelManager.strDataLevel);
            Assert.Equal(CGameManager.MODES.MODE_SURVIVAL_SP, GameRun.Get<CGameManager>("Managers").getMode());

            run.Wait(8f);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            float factor = GameRun.Profile.getFactor();
            run.Do("axis FireHorizontal 1 21");
            Assert.Equal(factor + 0.2f, GameRun.Profile.getFactor(), 3);

            run.StandUntilDead();
            int kills = GameRun.Hero.getKilledEnemies(), coins = CProfile.getCoins();
            run.Wait(1f);
            int seconds = (int)GameRun.Level.getCurrentTime();
            run.Wait(8f);
            int score = seconds * 10 + kills * 10;
            Assert.True(GameRun.Find("Hud/CameraHud/MainPanel/PanelScore").activeSelf);
            Assert.Equal(score.ToString(), GameRun.Text("Hud/CameraHud/MainPanel/PanelScore/Slot4/scoreTotal"));
            Assert.Equal(score, GameRun.Profile.getMaxPoints(1));
            Assert.Equal(score, LeaderboardsVampire.getPlayerHighestScore(1));
            Assert.Contains("SCORE " + score, run.Log.ToString());
            Assert.Equal(coins, CProfile.getCoins());
            run.NoErrors();
        }
    }
}
