using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Tests
{
    public class Scratch
    {
        readonly ITestOutputHelper o;
        public Scratch(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Run()
        {
            GameRun run = new GameRun().Login().Do("tap Profile setMode MODE_SURVIVAL", "panel MenuPanel MenuCharacters", "play 1", "tap \"UI Root/PanelTutorial\" checkFirst", "wait 1");
            run.Wait(8f);
            GameRun.Hero.onDamage(-100000, null);
            run.Wait(9f);
            o.WriteLine(Host.Session.Show("Hud/CameraHud/MainPanel"));
            o.WriteLine(run.Log.ToString());
            o.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
