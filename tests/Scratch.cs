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
            GameRun run = Play.StartLevel().Wait(3f);
            Input.SetAxis("FireHorizontal", 1f, 0.3f);
            for (int i = 0; i < 12; i++) {
              run.Wait(1f/30f);
              foreach (Bullet b in GameRun.Level.getBullets()) if (b.getState() != Bullet.BULLET_STATE.ST_NULL) o.WriteLine(Time.time + " " + b.getState() + " " + b.getPosition() + " dur=" + b.getDuration() + " rage=" + b.getRage() + " hero=" + GameRun.Hero.transform.position);
            }
            o.WriteLine(run.Log.ToString());
            o.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
