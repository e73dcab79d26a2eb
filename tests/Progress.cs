// J12-J15: the lives timer, the tutorial, the survival leaderboards and the quests.
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Progress
    {
        [Fact]
        public void ALifeComesBackEveryFifteenMinutesUpToTheMaximum()
        {
            GameRun run = new GameRun().Login();
            int max = CProfile.getMaxLives();
            // Adding -max empties the lives so that any life the timer gives back is seen as a
            // count of 1.
            CProfile.addLives(-max);
            // Fourteen minutes is short of one fifteen-minute interval, so no life returns.
            CProfile.setTimeLives(DateTime.Now.AddMinutes(-14));
            run.Wait(0.1f);
            Assert.Equal(0, CProfile.getLives());

            // Sixteen minutes covers one interval, so exactly one life must return.
            DateTime start = DateTime.Now.AddMinutes(-16);
            CProfile.setTimeLives(start);
            run.Wait(0.1f);
            Assert.Equal(1, CProfile.getLives());
            // After giving the life, the stored timer must fall within the last minute.
            Assert.InRange(GameRun.Profile.getTimeLives(), DateTime.Now.AddMinutes(-1), DateTime.Now);

            // A hundred minutes covers six whole intervals, yet the count must stop at the
            // profile's maximum.
            CProfile.setTimeLives(DateTime.Now.AddMinutes(-100));
            run.Wait(0.1f);
            Assert.Equal(max, CProfile.getLives());
            run.NoErrors();
        }

        [Fact]
        public void TheTutorialComesFirstAndItsAutoshootChoiceIsKept()
        {
            // On a first-time profile, playing level 1 1 opens the tutorial in the menu scene
            // before the level loads.
            GameRun run = new GameRun().Login().Do("play 1 1");
            const string Tuto = "UI Root/PanelTutorial";
            Assert.Equal("CONTROLS", GameRun.Text(Tuto + "/Part1/Title"));
            // Three taps lead to the autoshoot part while the scene is still menu2.
            run.Do("tap \"" + Tuto + "\" buttonNext1", "tap \"" + Tuto + "\" buttonNext2", "tap \"" + Tuto + "\" checkFirst");
            Assert.Equal("AUTOSHOOT", GameRun.Text(Tuto + "/Part4/Title"));
            Assert.Equal("menu2", Application.loadedLevelName);
            // Choosing yes must store autoshoot, clear the first-time flag and load the level
            // scene within a second.
            run.Do("tap \"" + Tuto + "\" buttonAutoshootYES", "wait 1");
            Assert.True(GameRun.Profile.getAutoShoot());
            Assert.False(GameRun.Profile.getFirstTime());
            Assert.Equal("Lvl_Graveyard_01", Application.loadedLevelName);
            run.NoErrors();
        }

        [Fact]
        public void TheHelpButtonOpensTheTutorialEachTimeAndReturnsToItsPanel()
        {
            const string Tuto = "UI Root/PanelTutorial";
            // The characters menu is opened first so there is a panel for the tutorial to hide and
            // return to.
            GameRun run = new GameRun().Login().Do("panel MenuPanel MenuCharacters");
            for (int i = 0; i < 2; i++)
            {
                run.Do("tap \"" + Tuto + "\" activateTutorialCharacter");
                Assert.Equal("CONTROLS", GameRun.Text(Tuto + "/Part1/Title"));
                // GameObject.Find returns null for an inactive object, so null here means the
                // tutorial hid the characters menu.
                Assert.Null(GameObject.Find("UI Root/MenuCharacters"));
                run.Do("tap \"" + Tuto + "\" buttonNext1", "tap \"" + Tuto + "\" buttonNext2", "tap \"" + Tuto + "\" checkFirst");
                // The loop repeats the whole open-and-close round a second time to show the help
                // button works again.
                Assert.True(GameRun.Find("UI Root/MenuCharacters").activeSelf);
            }
            run.NoErrors();
        }

        [Fact]
        public void TheSurvivalBestIsSubmittedAndReadBack()
        {
            GameRun run = new GameRun().Login().Do("tap Profile setMode MODE_SURVIVAL");
            // A best of 800 stored for index 1 must be submitted when the characters menu opens
            // and read back both as the highest score and as the player's highest.
            GameRun.Profile.setMaxPoints(800, 1);
            run.Do("panel MenuPanel MenuCharacters");
            Assert.Equal(800, LeaderboardsVampire.getHighestScore(1));
            Assert.Equal(800, LeaderboardsVampire.getPlayerHighestScore(1));

            // Submitting a lower 500 must leave the highest at 800.
            LeaderboardsVampire.gestionMarcadores(500, 1);
            Assert.Equal(800, LeaderboardsVampire.getHighestScore(1));
            // Opening the scores must show the leaderboard UI exactly once, as LeaderBoardsUIShown
            // counts.
            GameRun.Get<LeaderboardsVampire>("LeaderboardsVampire").abrirPuntuaciones();
            Assert.Equal(1, GooglePlayManager.instance.LeaderBoardsUIShown);
            run.NoErrors();
        }

        [Fact]
        public void QuestTargetsAndRewardsGrowWithTheQuestLevel()
        {
            new GameRun().Login();
            CQuestManager quests = CGameManager.instanceQuestManager();
            // At quest level 2 the kills quest reports 300; 299 kills neither qualifies nor pays,
            // while 300 qualifies and getReward pays 200.
            Assert.Equal(300, quests.showReward(CQuestManager.TYPE_QUEST.TYPE_KILLS, 2));
            Assert.False(quests.isRewarded(CQuestManager.TYPE_QUEST.TYPE_KILLS, 2, 299));
            Assert.Equal(0, quests.getReward(CQuestManager.TYPE_QUEST.TYPE_KILLS, 2, 299));
            Assert.True(quests.isRewarded(CQuestManager.TYPE_QUEST.TYPE_KILLS, 2, 300));
            Assert.Equal(200, quests.getReward(CQuestManager.TYPE_QUEST.TYPE_KILLS, 2, 300));
        }
    }
}
