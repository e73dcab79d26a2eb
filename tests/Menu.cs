// J5-J6: the menu shell, its exit prompts, and the hero and colour choice.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Menu
    {
        /// <summary>
        /// True when any AudioSource on the sound manager is playing a clip named exactly as the
        /// enum member. For example, SND_MENU needs a clip named SND_MENU.
        /// </summary>
        static bool MusicPlaying(CSoundManager.SOUND sound)
        {
            return CGameManager.instanceSoundManager().GetComponents<AudioSource>()
                .Any(s => s.isPlaying && s.clip != null && s.clip.name == sound.ToString());
        }

        [Fact]
        public void TheMenuOpensInArcadeWithItsMusicAndEscapeOffersToQuit()
        {
            GameRun run = new GameRun().Login();
            Assert.Equal(CProfile.MODE.MODE_ARCADE, GameRun.Profile.getMode());
            Assert.True(GameRun.Find("UI Root/MenuPanel").activeSelf);
            Assert.True(MusicPlaying(CSoundManager.SOUND.SND_MENU));

            // Escape is pressed from the character panel, whose exit prompt sits under
            // MenuCharacters.
            run.Do("panel MenuPanel MenuCharacters", "key Escape 0.1");
            Assert.Equal("EXIT THE GAME?", GameRun.Text("UI Root/MenuCharacters/PanelExitMenu/CartelExit/LabelExit"));
            run.Do("tap \"UI Root/MenuCharacters\" exitGameNo");
            // GameObject.Find returns only active objects, so a null result shows the prompt has
            // closed.
            Assert.Null(GameObject.Find("UI Root/MenuCharacters/PanelExitMenu"));
            // After No closes the prompt, Escape must reopen it, and Yes then requests quit.
            run.Do("key Escape 0.1", "tap \"UI Root/MenuCharacters\" exitGameYes");
            Assert.True(Engine.QuitRequested);
            run.NoErrors();
        }

        [Fact]
        public void TheShopsEscapePromptQuitsToo()
        {
            GameRun run = new GameRun().Login().Do("panel MenuPanel MenuShop", "key Escape 0.1");
            // The shop's prompt lies at its own path, PanelExitGame/Label1, but its text is the
            // same.
            Assert.Equal("EXIT THE GAME?", GameRun.Text("UI Root/MenuShop/PanelExitGame/Label1"));
            run.Do("tap \"UI Root/MenuShop\" exitGameYes");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void TheChosenHeroAndColourAreKeptAndLockedLydaLeadsToTheShop()
        {
            // The hero and the colour are stored as soon as they are tapped, before ok. The
            // button's sprite name joins the two, as select_uriel_red.
            GameRun run = new GameRun().Login().Do("panel MenuPanel MenuCharacters",
                "tap \"UI Root/MenuCharacters\" selectUriel", "tap \"UI Root/MenuCharacters\" setColorRed");
            Assert.Equal(CHeroManager.HERO_TYPES.TYPE_URIEL, GameRun.Profile.getType());
            Assert.Equal(CHeroManager.HERO_COLORS.COLOR_RED, GameRun.Profile.getColor());
            Assert.Equal("select_uriel_red", GameRun.Get<UISprite>("UI Root/MenuCharacters/CharacterSelect/ScrollView/Grid/ButtonUriel/spriteUriel").spriteName);

            // Ok moves on to the level panel after a second.
            run.Do("tap \"UI Root/MenuCharacters\" ok", "wait 1");
            Assert.True(GameRun.Find("UI Root/MenuLevel").activeSelf);

            // Dragging the scroll view by -250 brings Lyda's button into reach. Choosing her while
            // locked keeps Uriel as the profile's hero and opens the buy card.
            run.Do("panel MenuLevel MenuCharacters", "drag \"UI Root/MenuCharacters/CharacterSelect/ScrollView\" -250",
                "tap \"UI Root/MenuCharacters\" selectLyda", "tap \"UI Root/MenuCharacters\" ok");
            Assert.Equal(CHeroManager.HERO_TYPES.TYPE_URIEL, GameRun.Profile.getType());
            Assert.Equal("BUY LYDA?", GameRun.Text("UI Root/MenuShop/CartelShop/labelTitle"));

            // The store answers unpaid: OK, and then Back, each return to the hero panel with Lyda still locked.
            foreach (string answer in new[] { "cartelOk", "cartelBack" })
            {
                // Each answer returns to the hero panel with Lyda's locked sprite. The three steps
                // after it reopen the buy card for the next answer.
                run.Do("tap \"UI Root/MenuShop\" " + answer);
                Assert.Equal("select_lyda_locked", GameRun.Get<UISprite>("UI Root/MenuCharacters/CharacterSelect/ScrollView/Grid/ButtonLyda").spriteName);
                run.Do("drag \"UI Root/MenuCharacters/CharacterSelect/ScrollView\" -250",
                    "tap \"UI Root/MenuCharacters\" selectLyda", "tap \"UI Root/MenuCharacters\" ok");
                Assert.Equal("BUY LYDA?", GameRun.Text("UI Root/MenuShop/CartelShop/labelTitle"));
            }
            // Back closes the card for the last time, and a drag to 0 scrolls back to Uriel so
            // that ok can reach the level panel again.
            run.Do("tap \"UI Root/MenuShop\" cartelBack", "drag \"UI Root/MenuCharacters/CharacterSelect/ScrollView\" 0",
                "tap \"UI Root/MenuCharacters\" selectUriel", "tap \"UI Root/MenuCharacters\" ok", "wait 1");
            Assert.True(GameRun.Find("UI Root/MenuLevel").activeSelf);
            Assert.Equal(CHeroManager.HERO_TYPES.TYPE_URIEL, GameRun.Profile.getType());
            run.NoErrors();
        }

        [Fact]
        public void LydaIsRefusedWhenCoinsAreShort()
        {
            GameRun run = new GameRun().Login();
            // Passing 1000 minus the current coins leaves exactly 1000. For example, with 10000
            // coins this is addCoins(-9000). That is too few for Lyda, so the no-money panel opens
            // instead of the buy card.
            CProfile.addCoins(1000 - CProfile.getCoins());
            run.Do("panel MenuPanel MenuCharacters", "tap \"UI Root/MenuCharacters\" buyLyda");
            Assert.True(GameRun.Find("UI Root/MenuShop/PanelNoMoney").activeSelf);
            Assert.Null(GameObject.Find("UI Root/MenuShop/CartelShop"));
        }
    }
}
