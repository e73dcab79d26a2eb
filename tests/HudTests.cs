// J27: the HUD's counters, the marks that follow their targets and the loading card between levels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HudTests
    {
        /// <summary>
        /// This is the path prefix for the HUD counters, hearts, clock and enemy count.
        /// </summary>
        const string Main = "Hud/CameraHud/MainPanel/PanelMainMenu";

        [Fact]
        public void TheHudCountsWhatTheHeroDoes()
        {
            GameRun run = Play.StartLevel();
            // Each label must show the profile's own value as text.
            Assert.Equal(CProfile.getAmmo().ToString(), GameRun.Text(Main + "/Ammo/labelAmmoHud"));
            Assert.Equal(CProfile.getCoins().ToString(), GameRun.Text(Main + "/Coins/labelCoinsHud"));
            Assert.Equal(CProfile.getLives().ToString(), GameRun.Text(Main + "/RetriesLives/labelLivesHudCurrent"));
            // The clock's text is compared before and after two seconds, which only proves that it
            // changes.
            string time = GameRun.Text(Main + "/CurrentTime");
            run.Wait(2f);
            Assert.NotEqual(time, GameRun.Text(Main + "/CurrentTime"));

            // A hit of half the maximum life must leave at least one of the five hearts showing an
            // empty sprite or hidden.
            GameRun.Hero.onDamage(-GameRun.Hero.getMaxLife() / 2, null);
            run.Wait(0.1f);
            Assert.Contains(new[] { "Heart1", "Heart2", "Heart3", "Heart4", "Heart5" }, h => GameRun.Get<UISprite>(Main + "/" + h).spriteName.Contains("empty") || !GameRun.Get<UISprite>(Main + "/" + h).enabled);

            // This runs up to 60 quarter-second rounds, 15 seconds in all, of aiming at the
            // nearest enemy, and stops at the first kill.
            for (int i = 0; i < 60 && GameRun.Hero.getKilledEnemies() == 0; i++) { GameRun.AimAtNearestEnemy(0.25f); run.Wait(0.25f); }
            // The label counts down from three. For example, after one kill it must read 2.
            Assert.Equal((3 - GameRun.Hero.getKilledEnemies()).ToString(), GameRun.Text(Main + "/LabelEnemyCount"));
            run.NoErrors();
        }

        [Fact]
        public void LifeBarsExperienceAndTheHeroMarkerFollowTheirTargets()
        {
            GameRun run = Play.StartLevel();
            // Single throws unless there is exactly one marker. That marker must track the hero
            // and hang under CameraHud.
            UnitHUD marker = Object.FindObjectsOfType(typeof(UnitHUD)).Cast<UnitHUD>().Single();
            Assert.Equal(GameRun.Hero.transform, marker.target);
            Assert.Equal("CameraHud", marker.transform.parent.name);

            // Closes in on the nearest enemy until it is on screen, then shoots it dead, noting its bar as it shows.
            int exp = GameRun.Profile.getExpHero(0);
            List<float> shown = new List<float>();
            // Each of up to 100 rounds lasts 0.1 seconds. The hero walks toward the nearest enemy
            // when it is over 7 units away, and otherwise aims at it and waits.
            for (int i = 0; i < 100 && GameRun.Hero.getKilledEnemies() == 0; i++)
            {
                Vector3 enemy = GameRun.NearestEnemy().transform.position;
                if (Vector3.Distance(enemy, GameRun.Hero.transform.position) > 7f) run.WalkToward(enemy, 0.1f);
                else { GameRun.AimAt(enemy, 0.1f); run.Wait(0.1f); }
                // The first active life bar is sampled only while its Color sprite is enabled,
                // meaning while the bar is visible.
                LifeBarManager bar = Object.FindObjectsOfType(typeof(LifeBarManager)).Cast<LifeBarManager>().FirstOrDefault(b => b.gameObject.activeInHierarchy);
                if (bar != null && bar.transform.Find("Color").GetComponent<UISprite>().enabled) shown.Add(bar.GetComponent<UIScrollBar>().barSize);
            }
            // At least two samples are needed, and the last must be smaller than the first, which
            // shows the bar shrinking as the enemy is hit.
            Assert.True(shown.Count > 1 && shown.Last() < shown.First(), "bar sizes shown: " + string.Join(" ", shown));
            ExpNumberLog log = Object.FindObjectsOfType(typeof(ExpNumberLog)).Cast<ExpNumberLog>().Single();
            Assert.True(log.gameObject.activeInHierarchy && log.GetComponent<UILabel>().enabled);
            // The label shows the experience gained. For example, going from 120 to 145 must read
            // +25EXP.
            Assert.Equal("+" + (GameRun.Profile.getExpHero(0) - exp) + "EXP", log.GetComponent<UILabel>().text);
            run.NoErrors();
        }

        [Fact]
        public void TheLoadingCardShowsTheWorldAndLevelBetweenLevels()
        {
            // Dying in world 2 level 3 and continuing brings up the loading card 2.1 seconds
            // later.
            GameRun run = GameRun.InLevel(2, 3).Wait(8f);
            GameRun.Hero.onDamage(-1000000, null);
            run.Wait(2f).Do("tap Hud continueYes", "wait 2.1");
            // The card's sprites name the world and the level, here island_forest and lvl3 for
            // level 3.
            Assert.Equal("island_forest", GameRun.Get<UISprite>("Hud/CameraHud/MainPanel/PanelLoading/World").spriteName);
            Assert.Equal("lvl3", GameRun.Get<UISprite>("Hud/CameraHud/MainPanel/PanelLoading/Level").spriteName);
        }
    }
}
