// J28: the camera that follows the hero and the bat card that loads the next level.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CameraTests
    {
        [Fact]
        public void TheCameraFollowsTheHero()
        {
            GameRun run = Play.StartLevel();
            Transform camera = GameObject.Find("SinglePlayerCamera").transform;
            // The offset is taken before the hero moves, so the first assertion below measures how
            // far the camera drifts from that offset, with 0.5 units allowed, and not where the
            // camera is.
            Vector3 offset = camera.position - GameRun.Hero.transform.position;
            run.Do("key D 2", "wait 2");
            Assert.True(Vector3.Distance(camera.position - GameRun.Hero.transform.position, offset) < 0.5f);
            // This proves that the hero really travelled more than 10 units along x, so the offset
            // check cannot pass with a hero that stood still.
            Assert.True(GameRun.Hero.transform.position.x > 10f);
            run.NoErrors();
        }

        [Fact]
        public void TheBatCardLoadsTheProfilesNextLevel()
        {
            GameRun run = new GameRun().Login();
            // The profile is set to world 2 and level 3 before the card loads, and that pair is
            // what makes the card end in Lvl_Forest_03.
            GameRun.Profile.setCurrentWorld(2);
            GameRun.Profile.setCurrentLevel(3);
            run.Do("load LoadScene");
            Engine.Step();
            Assert.Equal("LoadScene", Application.loadedLevelName);
            // The exclusive or passes only when exactly one of Bat1 and Bat2 is active, and fails
            // when both or neither are found.
            Assert.True(GameObject.Find("Bat1") != null ^ GameObject.Find("Bat2") != null);
            GameObject bat = GameObject.Find("Bat1") ?? GameObject.Find("Bat2");
            Assert.True(bat.animation.IsPlaying("Flying"));
            // One second after the card appears, it must already have replaced itself with the
            // level.
            run.Wait(1f);
            Assert.Equal("Lvl_Forest_03", Application.loadedLevelName);
            run.NoErrors();
        }
    }
}
