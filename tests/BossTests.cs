// J23: the special enemies and the bosses of the last levels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test puts the game in a boss or special-enemy level with GameRun.InLevel and steps it
    /// either by seconds with Wait or one step at a time with Engine.Step, recording the states an
    /// enemy passes through. The State helper reads the _state field of the Ornak or mutant spider
    /// through Host.Build.Get. Fights run in loops with fixed caps, aiming with GameRun.AimAt and
    /// closing in with WalkToward. A hero life below 100000 is taken as proof that the enemy landed
    /// a hit.
    /// </summary>
    public class BossTests
    {
        /// <summary>
        /// First throws InvalidOperationException when no component on the object is a CEnemyOrnak
        /// or CEnemyMutantSpider, so this helper serves only those two; T must match the type of
        /// that _state field.
        /// </summary>
        static T State<T>(string boss) where T : struct { return Host.Build.Get<T>(GameObject.Find(boss).GetComponents<MonoBehaviour>().First(b => b is CEnemyOrnak || b is CEnemyMutantSpider), "_state"); }

        [Fact]
        public void SarkonStartsTheFightBehindItsBarrierAndItsDeathCompletesTheWorld()
        {
            GameRun run = GameRun.InLevel(1, 9).Wait(4f);
            CEnemySarkon sarkon = GameObject.Find("Sarkon").GetComponent<CEnemySarkon>();
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.Equal(15, Object.FindObjectsOfType(typeof(CEnemySkeletonBarrier)).Length);
            int coins = CProfile.getCoins();

            HashSet<CEnemySarkon.SARKON_STATE> seen = new HashSet<CEnemySarkon.SARKON_STATE>();
            // At most 180 one-second rounds, ending early once the level leaves STATE_GAME, as it
            // does when Sarkon dies.
            for (int i = 0; i < 180 && GameRun.Level.getState() == CLevelManager.STATES.STATE_GAME; i++)
            {
                Vector3 d = sarkon.transform.position - GameRun.Hero.transform.position;
                // Distance is measured flat on the ground; the hero walks in for 0.3 s only while
                // it is more than 9 units away.
                d.y = 0f;
                if (d.magnitude > 9f) run.WalkToward(sarkon.transform.position, 0.3f);
                GameRun.AimAt(sarkon.transform.position, 1f);
                run.Wait(1f);
                seen.Add(sarkon.getState());
            }
            Assert.Contains(CEnemySarkon.SARKON_STATE.STATE_RANGE_ATTACK, seen);
            Assert.Contains(CEnemySarkon.SARKON_STATE.STATE_ANGRY, seen);
            Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_LEVEL, GameRun.Level.getState());
            Assert.True(GameRun.Hero.getCurrentLife() < 100000);
            // Killing Sarkon must pay at least 2000 coins over the count read before the fight.
            Assert.True(CProfile.getCoins() >= coins + 2000);
            run.NoErrors();
        }

        [Fact]
        public void OrnakStartsTheFightAndHitsTheHeroItReaches()
        {
            GameRun run = GameRun.InLevel(2, 9).Wait(3f);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.True(GameRun.Hero.gameObject.activeSelf);
            HashSet<CEnemyOrnak.ORNAK_STATE> seen = new HashSet<CEnemyOrnak.ORNAK_STATE>();
            for (int i = 0; i < 20; i++) { run.Wait(1f); seen.Add(State<CEnemyOrnak.ORNAK_STATE>("Ornak")); }
            Assert.Contains(CEnemyOrnak.ORNAK_STATE.STATE_CHASE, seen);
            Assert.Contains(CEnemyOrnak.ORNAK_STATE.STATE_MELEE_ATTACK, seen);
            Assert.True(GameRun.Hero.getCurrentLife() < 100000);
            run.NoErrors();
        }

        [Fact]
        public void TheMutantSpiderGoesThroughItsAttacks()
        {
            GameRun run = GameRun.InLevel(3, 9);
            HashSet<CEnemyMutantSpider.MUTANT_SPIDER_STATE> seen = new HashSet<CEnemyMutantSpider.MUTANT_SPIDER_STATE>();
            for (int i = 0; i < 60; i++) { run.Wait(1f); seen.Add(State<CEnemyMutantSpider.MUTANT_SPIDER_STATE>("MutantSpider")); }
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            Assert.Contains(CEnemyMutantSpider.MUTANT_SPIDER_STATE.STATE_STANDBY, seen);
            Assert.Contains(CEnemyMutantSpider.MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK, seen);
            Assert.Contains(CEnemyMutantSpider.MUTANT_SPIDER_STATE.STATE_RANGE_ATTACK, seen);
            run.NoErrors();
        }

        // Beside the hero the charge has to stop on its goal, and a move step is skipped; with the hero dead
        // the spider has no one to turn to and waits.
        [Fact]
        public void TheMutantSpiderEndsItsChargeAndItsMoveBesideTheHero()
        {
            GameRun run = GameRun.InLevel(3, 9);
            Transform spider = GameObject.Find("MutantSpider").transform;
            HashSet<CEnemyMutantSpider.MUTANT_SPIDER_STATE> left = new HashSet<CEnemyMutantSpider.MUTANT_SPIDER_STATE>();
            CEnemyMutantSpider.MUTANT_SPIDER_STATE last = State<CEnemyMutantSpider.MUTANT_SPIDER_STATE>("MutantSpider");
            for (int i = 0; i < 60 * 30; i++)
            {
                // Every 30 steps the hero is put 3 units in front of the spider, so its charges
                // and moves keep ending beside the hero.
                if (i % 30 == 0) GameRun.Hero.transform.position = spider.position + spider.forward * 3f;
                Engine.Step();
                CEnemyMutantSpider.MUTANT_SPIDER_STATE now = State<CEnemyMutantSpider.MUTANT_SPIDER_STATE>("MutantSpider");
                // Records each state the spider leaves, so a state counts only once it has ended,
                // not merely while it lasts.
                if (now != last) left.Add(last);
                last = now;
            }
            Assert.Contains(CEnemyMutantSpider.MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK, left);
            Assert.Contains(CEnemyMutantSpider.MUTANT_SPIDER_STATE.STATE_MOVE, left);
            // Damage of the negated current life kills the hero; the spider then runs 20 s with no
            // target and must log no error.
            GameRun.Hero.onDamage(-GameRun.Hero.getCurrentLife(), null);
            run.Wait(20f).NoErrors();
        }

        [Fact]
        public void AGhostTreeShootsTheHeroNearbyAndComesBackAfterItsDeath()
        {
            GameRun run = GameRun.InLevel(2, 1).Wait(8f);
            CHero hero = GameRun.Hero;
            CEnemyGhostTreeNew tree = GameObject.Find("GhostTree1").GetComponent<CEnemyGhostTreeNew>();
            run.WalkToward(tree.transform.position, 1.2f).Wait(4f);
            Assert.True(hero.getCurrentLife() < 100000);

            int kills = hero.getKilledEnemies();
            // Up to 20 half-second bursts of fire, stopping at the first kill.
            for (int i = 0; i < 20 && hero.getKilledEnemies() == kills; i++)
            {
                GameRun.AimAt(tree.transform.position, 0.5f);
                run.Wait(0.5f);
            }
            Assert.True(hero.getKilledEnemies() > kills);
            Assert.Equal(CEnemyGhostTreeNew.GHOST_TREE_STATE.STATE_DEATH, Host.Build.Get<CEnemyGhostTreeNew.GHOST_TREE_STATE>(tree, "_state"));
            // Twelve seconds after its death the tree must have left STATE_DEATH.
            run.Wait(12f);
            Assert.NotEqual(CEnemyGhostTreeNew.GHOST_TREE_STATE.STATE_DEATH, Host.Build.Get<CEnemyGhostTreeNew.GHOST_TREE_STATE>(tree, "_state"));
            run.NoErrors();
        }

        [Fact]
        public void GhostsDashAtTheHero()
        {
            GameRun run = GameRun.InLevel(1, 4).Wait(8f);
            HashSet<CEnemyManager.ENEMY_STATE> seen = new HashSet<CEnemyManager.ENEMY_STATE>();
            for (int f = 0; f < 40 * 30; f++)
            {
                Engine.Step();
                foreach (CEnemyGhost g in Object.FindObjectsOfType(typeof(CEnemyGhost)).Cast<CEnemyGhost>()) seen.Add(g.getState());
            }
            Assert.NotEmpty(seen);
            // The failure message lists the states seen; the range check relies on ST_ATTACK1 to
            // ST_ATTACK3 lying in that order in the enum.
            Assert.True(seen.Any(s => s >= CEnemyManager.ENEMY_STATE.ST_ATTACK1 && s <= CEnemyManager.ENEMY_STATE.ST_ATTACK3), string.Join(",", seen));
            run.NoErrors();
        }
    }
}
