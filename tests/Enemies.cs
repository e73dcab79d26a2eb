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
        /// <summary>
        /// Maps each enemy kind to every state it was seen in. xUnit builds a new instance of this
        /// class for each test, so each test starts with an empty map.
        /// </summary>
        readonly Dictionary<string, HashSet<CEnemyManager.ENEMY_STATE>> m_Seen = new Dictionary<string, HashSet<CEnemyManager.ENEMY_STATE>>();
        /// <summary>
        /// Holds the smallest distance between each kind and the hero seen so far.
        /// </summary>
        readonly Dictionary<string, float> m_Nearest = new Dictionary<string, float>();

        // Runs the level for a while, noting each kind's states and how near it came to the hero.
        void Watch(float seconds)
        {
            CHero hero = GameRun.Hero;
            // Each Engine.Step is counted as a thirtieth of a second, so 60 seconds means 1800
            // steps.
            for (int f = 0; f < seconds * 30; f++)
            {
                Engine.Step();
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("enemy"))
                {
                    CEnemy e = go.GetComponent<CEnemy>();
                    // Objects tagged enemy that carry no CEnemy are skipped.
                    if (e == null) continue;
                    // Stripping the clone suffix makes every instance of one prefab share a key.
                    // For example, P_Goblin(Clone) becomes P_Goblin.
                    string kind = go.name.Replace("(Clone)", "");
                    // A kind seen for the first time starts at float.MaxValue, so its first
                    // measured distance always replaces it.
                    if (!m_Seen.ContainsKey(kind)) { m_Seen[kind] = new HashSet<CEnemyManager.ENEMY_STATE>(); m_Nearest[kind] = float.MaxValue; }
                    m_Seen[kind].Add(e.getState());
                    m_Nearest[kind] = Mathf.Min(m_Nearest[kind], Vector3.Distance(go.transform.position, hero.transform.position));
                }
            }
        }

        /// <summary>
        /// This counts any state from ST_ATTACK1 to ST_ATTACK3 inclusive, which relies on the
        /// enum's order. A kind that was never seen makes the lookup throw.
        /// </summary>
        bool Attacked(string kind) { return m_Seen[kind].Any(s => s >= CEnemyManager.ENEMY_STATE.ST_ATTACK1 && s <= CEnemyManager.ENEMY_STATE.ST_ATTACK3); }

        [Fact]
        public void EachBehaviourComesToTheHeroAndHurtsIt()
        {
            // InLevel gives the hero 100000 life, enough to survive a minute of attacks from every
            // kind.
            GameRun run = GameRun.InLevel(2, 8).Wait(8f);
            Watch(60f);
            string[] kinds = { "P_Goblin", "P_Troll", "P_TrollShooter", "P_Spider", "P_BigBat", "P_BigTroll", "P_MiniDragon" };
            Assert.All(kinds, k => Assert.True(m_Seen.ContainsKey(k), k + " never spawned"));
            // Only these four kinds must close within 4 units. The shooter, the bat and the dragon
            // are only required to attack.
            Assert.All(new[] { "P_Goblin", "P_Troll", "P_Spider", "P_BigTroll" }, k => Assert.True(m_Nearest[k] < 4f, k + " came no nearer than " + m_Nearest[k]));
            Assert.All(kinds, k => Assert.True(Attacked(k), k + " never attacked: " + string.Join(",", m_Seen[k])));
            // A life below the 100000 set by InLevel shows that the attacks did harm.
            Assert.True(GameRun.Hero.getCurrentLife() < 100000);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            run.NoErrors();
        }

        [Fact]
        public void TheFatZombieBlowsItselfUpBesideTheHero()
        {
            GameRun run = GameRun.InLevel(1, 7).Wait(8f);
            Watch(60f);
            // The fat zombie must come within 4 units and reach ST_EXPLODE. The gravekeeper only
            // has to attack.
            Assert.True(m_Nearest["P_FatZombie"] < 4f);
            Assert.Contains(CEnemyManager.ENEMY_STATE.ST_EXPLODE, m_Seen["P_FatZombie"]);
            Assert.True(Attacked("P_Gravekeeper"), string.Join(",", m_Seen["P_Gravekeeper"]));
            run.NoErrors();
        }
    }
}
