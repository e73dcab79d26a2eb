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
            GameRun run = new GameRun().Login().PlayLevel(1, 1).Wait(8f);
            GameObject h = GameObject.FindGameObjectWithTag("hero");
            o.WriteLine(h.name + " " + (h == GameRun.Hero.gameObject) + " " + (h.GetComponent<CHero>().getHeroAnimation() == null));
            Animation a = h.GetComponent<CHero>().getHeroAnimation();
            if (a != null) o.WriteLine("clip " + (a["ContinueNo"] == null) + " " + a.GetClipCount());
            o.WriteLine(run.Log.ToString());
            o.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
