// J30: the kiosk screen and the developers' tools.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DevTests
    {
        [Fact]
        public void TheKioskScreenQuitsOnATouch()
        {
            // The test starts straight in the kiosk scene and gives it one second to come up.
            GameRun run = new GameRun("Kiosk").Wait(1f);
            // Quit is checked as false first, so the touch below is shown to be what requests it.
            Assert.False(Engine.QuitRequested);
            run.Do("touch 640 360 0.1");
            Assert.True(Engine.QuitRequested);
            run.NoErrors();
        }

        [Fact]
        public void TheMenuStartedAloneFillsATestProfile()
        {
            // Starting in menu2 skips the logo and login. The menu then fills a test profile with
            // 10000 coins, Spanish, and 10 of power-up 0.
            GameRun run = new GameRun("menu2").Wait(1f);
            Assert.Equal(10000, CProfile.getCoins());
            Assert.Equal(CProfile.LANGUAGE.LANGUAGE_SPANISH, GameRun.Profile.getLanguage());
            Assert.Equal(10, CGameManager.instancePowerUpManager().getQuantityActivePowerUp(0));
            Assert.True(GameRun.Find("UI Root/MenuPanel").activeSelf);
            // Unlike PlayLevel, this taps only checkFirst and buttonAutoshootNO, then waits nine
            // seconds for the level to start.
            run.Do("play 1 1", "tap \"UI Root/PanelTutorial\" checkFirst", "tap \"UI Root/PanelTutorial\" buttonAutoshootNO", "wait 9");
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            run.NoErrors();
        }

        [Fact]
        public void TheFreeCameraPansAndTheToolsShootAndShowOverdraw()
        {
            GameRun run = new GameRun("menu2").Do("load DevView", "wait 0.5");
            Transform cam = GameRun.Find("DevTools").transform;
            // The free camera starts at a height of 20, checked to three decimal places.
            Assert.Equal(20f, cam.position.y, 3);
            // After the two arrow keys, the camera must sit at x 20 and z 10, compared to whole
            // units.
            run.Do("key RightArrow 1", "key UpArrow 0.5");
            Assert.Equal(20f, cam.position.x, 0);
            Assert.Equal(10f, cam.position.z, 0);
            // P takes the screenshot, and the host's log must show the capture call. The floor's
            // material must then use the overdraw shader.
            run.Do("key P 0.1");
            Assert.Contains("CaptureScreenshot Screenshot00.png x2", run.Log.ToString());
            Assert.Equal("Custom/Debug/Overdraw", GameRun.Find("Floor").renderer.material.shader.name);
            run.NoErrors();
        }
    }
}
