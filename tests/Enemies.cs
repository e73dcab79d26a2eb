// J22: the spawn zones fill the level with its enemies, each behaviour walks or chases to the hero and
// attacks, and the attacks take the hero's life.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Enemies
    {
        [Fact]
        public void EachBehaviourComesToTheHeroAndHurtsIt()
        {
            GameRun run = new GameRun().Login();
            GameRun.Profile.setUnlockedLevel(1, 7, 0);
            run.PlayLevel(2, 8).Wait(8f);
            CHero hero = GameRun.Hero;
            hero.setMaxLife(1000000);
            hero.setCurrentLife(1000000);

            Dictionary<string, HashSet<CEnemyManager.ENEMY_STATE>> seen = new Dictionary<string, HashSet<CEnemyManager.ENEMY_STATE>>();
            Dictionary<string, float> nearest = new Dictionary<string, float>();
            for (int f = 0; f < 60 * 30; f++)
            {
                Engine.Step();
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("enemy"))
                {
                    CEnemy e = go.GetComponent<CEnemy>();
                    if (e == null) continue;
                    string kind = go.name.Replace("(Clone)", "");
                    if (!seen.ContainsKey(kind)) { seen[kind] = new HashSet<CEnemyManager.ENEMY_STATE>(); nearest[kind] = float.MaxValue; }
                    seen[kind].Add(e.getState());
                    nearest[kind] = Mathf.Min(nearest[kind], Vector3.Distance(go.transform.position, hero.transform.position));
                }
            }

            string[] kinds = { "P_Goblin", "P_Troll", "P_TrollShooter", "P_Spider", "P_BigBat", "P_BigTroll", "P_MiniDragon" };
            Assert.All(kinds, k => Assert.True(seen.ContainsKey(k), k + " never spawned"));
            Assert.All(new[] { "P_Goblin", "P_Troll", "P_Spider", "P_BigTroll" }, k => Assert.True(nearest[k] < 4f, k + " came no nearer than " + nearest[k]));
            Assert.All(kinds, k => Assert.True(seen[k].Any(s => s >= CEnemyManager.ENEMY_STATE.ST_ATTACK1 && s <= CEnemyManager.ENEMY_STATE.ST_ATTACK3),
                k + " never attacked: " + string.Join(",", seen[k])));
            Assert.True(hero.getCurrentLife() < 1000000);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            run.NoErrors();
        }
    }
}
