using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class Smoke
    {
        readonly ITestOutputHelper m_Out;
        public Smoke(ITestOutputHelper o) { m_Out = o; }

        [Fact]
        public void LevelRuns()
        {
            GameRun run = new GameRun().Login().PlayLevel(1, 1);
            run.Wait(9);
            for (int i = 0; i < 120 && Application.loadedLevelName == "Lvl_Graveyard_01"; i++)
            {
                CHero h = GameRun.Hero;
                m_Out.WriteLine("t=" + Time.time + " state=" + GameRun.Level.getState() + " mission=" + GameRun.Level.getCurrentMission() + " hero=" + h.transform.position + " life=" + h.getCurrentLife() + " kills=" + h.getKilledEnemies() + " crystals=" + h.getPickedCrystals());
                Vector3? c = GameRun.NearestCrystal();
                Input.SetAxis("FireHorizontal", 1f, 1f);
                if (c != null) run.WalkToward(c.Value, 1f); else run.Wait(1f);
            }
            m_Out.WriteLine("scene " + Application.loadedLevelName);
            m_Out.WriteLine(string.Join("\n", Engine.Errors));
        }
    }
}
