// J1-J4: the splash and intro, the backend and login, the profile kept on the backend, the languages.
using Parse;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a GameRun and steps game time through its Wait, Login and Do calls, or
    /// directly with Engine.Step and Engine.Run, then checks the loaded scene, the movies Handheld
    /// recorded or the profile. The saved-profile test builds a second GameRun with newServer:
    /// false, so it reads back what the first run saved through ParseManager. The language test
    /// changes the static Application.systemLanguage and restores English in a finally block, so a
    /// failing assertion does not carry Spanish into later tests.
    /// </summary>
    public class Boot
    {
        [Fact]
        public void LogoAndIntroLeadToLoginAndTheMenuPlaysTheVideoWhenIdle()
        {
            // Logo shows at 2.5 s, Intro at 3.5 s and Login at 5 s, by which time the splash movie
            // has played once.
            GameRun run = new GameRun().Wait(2.5f);
            Assert.Equal("Logo", Application.loadedLevelName);
            run.Wait(1f);
            Assert.Equal("Intro", Application.loadedLevelName);
            run.Wait(1.5f);
            Assert.Equal("Login", Application.loadedLevelName);
            Assert.Equal(new[] { "testCorto05.mp4" }, Handheld.PlayedMovies.ToArray());

            // There is no second movie after 58 s on the menu but there is one by 61 s, so the
            // idle video starts somewhere in between.
            run.Login().Wait(58f);
            Assert.Single(Handheld.PlayedMovies);
            run.Wait(3f);
            Assert.Equal(2, Handheld.PlayedMovies.Count);
            run.NoErrors();
        }

        [Fact]
        public void LoginCreatesTheProfileThroughTheLoadingScreenAndLogOutReturnsToLogin()
        {
            GameRun run = new GameRun();
            Assert.Equal("users-application", GameRun.Get<ParseInitializeBehaviour>("ParseInitialize").applicationID);
            Assert.Equal("users-dotnet-key", GameRun.Get<ParseInitializeBehaviour>("ParseInitialize").dotnetKey);

            Assert.Equal(5000, ParseManager.Instance.startCoins);
            run.Wait(5f).Do("tap \"UI Root/ButtonLogin\" LoginAccept");
            Assert.Equal("Loading", Application.loadedLevelName);
            UIProgressBar bar = GameRun.Get<UIProgressBar>("UI Root/ProgressBar");
            Engine.Step();
            // && binds before ||, so the bar passes when it is above 0 and equal to ParseManager's
            // progress, or when it is exactly 0.95.
            Assert.True(bar.value > 0f && bar.value == ParseManager.Instance.getProgress() || bar.value == 0.95f, "bar " + bar.value);
            run.Wait(1f);
            Assert.Equal("menu2", Application.loadedLevelName);
            Assert.Equal(5000, CProfile.getCoins());

            ParseManager.Instance.logOut();
            Engine.Step();
            Assert.Equal("Login", Application.loadedLevelName);
            run.NoErrors();
        }

        [Fact]
        public void ASavedProfileIsFoundAtTheNextLoad()
        {
            new GameRun().Login();
            Assert.True(ParseUser.CurrentUser.ContainsKey("NotNew"));
            CProfile.addCoins(-1234);
            GameRun.Profile.setLanguage(CProfile.LANGUAGE.LANGUAGE_SPANISH);
            ParseManager.Instance.saveGame();
            ParseManager.Instance.saveGameSettings();
            Engine.Run(1f);

            GameRun next = new GameRun(newServer: false).Login();
            // The 5000 start coins less 1234 gives 3766 on the second run.
            Assert.Equal(5000 - 1234, CProfile.getCoins());
            Assert.Equal(CProfile.LANGUAGE.LANGUAGE_SPANISH, GameRun.Profile.getLanguage());
            Assert.Equal(CQuestManager.TYPE_QUEST.TYPE_SCORE_ARCADETOTAL, CProfile.config.characterUser.quests[7].type);
            next.NoErrors();
        }

        [Fact]
        public void TextsComeFromTheSystemLanguageThenTheProfile()
        {
            Application.systemLanguage = SystemLanguage.Spanish;
            try
            {
                GameRun run = new GameRun();
                Assert.Equal("¿SALIR DEL JUEGO?", CLocalization.GetText("generic.exit_game"));
                GameRun.Profile.setLanguage(CProfile.LANGUAGE.LANGUAGE_GERMAN);
                Assert.Equal("SPIEL BEENDEN?", CLocalization.GetText("generic.exit_game"));
                run.NoErrors();
            }
            finally { Application.systemLanguage = SystemLanguage.English; }
        }
    }
}
