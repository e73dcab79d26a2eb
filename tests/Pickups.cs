// J24: the items, the enemies' rewards and the crystals the hero picks up.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Pickups
    {
        // Walks to the nearest item of the given types until one is picked, and returns its type.
        static CItemManager.ITEM_TYPE? PickItem(GameRun run, params CItemManager.ITEM_TYPE[] types)
        {
            for (int i = 0; i < 400; i++)
            {
                Vector3 h = GameRun.Hero.transform.position;
                CItem item = Object.FindObjectsOfType(typeof(CItem)).Cast<CItem>()
                    .Where(it => types.Contains(it.getType()) && it.getState() == CItemManager.ITEM_STATE.ST_ROTATING)
                    .OrderBy(it => Vector3.Distance(it.transform.position, h)).FirstOrDefault();
                if (item == null) { run.Wait(0.5f); continue; }
                run.WalkToward(item.transform.position, 0.2f);
                if (item.getState() != CItemManager.ITEM_STATE.ST_ROTATING && Vector3.Distance(item.transform.position, GameRun.Hero.transform.position) < 2.5f)
                    return item.getType();
            }
            return null;
        }

        [Fact]
        public void ItemsGiveTheirEffectWeaponAndLife()
        {
            GameRun run = Play.StartLevel();
            CHero hero = GameRun.Hero;
            // The types still to pick. Each round takes whichever listed type lies nearest, so the
            // order of the pickups is not fixed.
            var left = new System.Collections.Generic.List<CItemManager.ITEM_TYPE> { CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP, CItemManager.ITEM_TYPE.TYPE_SHOOT1, CItemManager.ITEM_TYPE.TYPE_HEART };
            // The maximum is raised once, and the current life is reset to 50000 each round, so a
            // heart shows as life above 50000.
            hero.setMaxLife(100000);
            while (left.Count > 0)
            {
                hero.setCurrentLife(50000);
                // Ammo is read before each pick, so half a second of firing after the weapon item
                // must spend some of it.
                int ammo = CProfile.getAmmo();
                CItemManager.ITEM_TYPE? picked = PickItem(run, left.ToArray());
                Assert.True(picked != null, "not picked: " + string.Join(",", left));
                // Removing the picked type ends the loop once each type has been picked. Later
                // items of a type that was already taken are no longer sought.
                left.Remove(picked.Value);
                if (picked == CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP)
                    Assert.True(hero.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOUBLE_JUMP));
                else if (picked == CItemManager.ITEM_TYPE.TYPE_HEART)
                    Assert.True(hero.getCurrentLife() > 50000);
                else
                {
                    run.Do("axis FireHorizontal 1 0.5");
                    Assert.True(CProfile.getAmmo() < ammo);
                }
            }
            run.NoErrors();
        }

        [Fact]
        public void KilledEnemiesDropCoinsAndAmmoThatArePickedUp()
        {
            GameRun run = Play.StartLevel();
            int coins = CProfile.getCoins(), ammo = CProfile.getAmmo();
            bool picked = false;
            // This runs up to 240 quarter-second rounds, 60 seconds in all, aiming at the nearest
            // enemy to kill it. Each round walks toward the first rotating reward, if there is
            // one.
            for (int i = 0; i < 240 && !picked; i++)
            {
                CReward reward = Object.FindObjectsOfType(typeof(CReward)).Cast<CReward>()
                    .FirstOrDefault(r => r.getState() == CItemManager.REWARD_STATE.ST_ROTATING);
                GameRun.AimAtNearestEnemy(0.25f);
                if (reward != null) run.WalkToward(reward.transform.position, 0.25f); else run.Wait(0.25f);
                // A drop counts as picked once either coins or ammo has risen above the starting
                // value.
                picked = CProfile.getCoins() > coins || CProfile.getAmmo() > ammo;
            }
            Assert.True(picked);
            // The HUD's coin label must follow the new total.
            Assert.Equal(CProfile.getCoins().ToString(), GameRun.Text("Hud/CameraHud/MainPanel/PanelMainMenu/Coins/labelCoinsHud"));
            run.NoErrors();
        }

        [Fact]
        public void GroupCrystalsTakeTheirGroupsShapeAndCountWhenPicked()
        {
            GameRun run = GameRun.InLevel(1, 3).Wait(8f);
            // The position of the object tagged crystalsGroup1Respawn is used as the centre of the
            // ring.
            Vector3 respawn = GameObject.FindGameObjectWithTag("crystalsGroup1Respawn").transform.position;
            // Only crystals of type GROUP1 that are not free belong to the ring.
            Crystal[] ring = CGameManager.instanceItemManager().getCrystals().Where(c => !c.isFree() && c.getType() == Crystal.TYPE.GROUP1).ToArray();
            Assert.True(ring.Length == 6 || ring.Length == 8, "ring of " + ring.Length);
            // A ring of six must lie at radius 2 and a ring of eight at radius 3. The distance is
            // measured in the ground plane, because the centre takes each crystal's own y, and it
            // is checked to two decimal places.
            float radius = ring.Length == 6 ? 2f : 3f;
            Assert.All(ring, c => Assert.Equal(radius, Vector3.Distance(c.getPosition(), new Vector3(respawn.x, c.getPosition().y, respawn.z)), 2));

            int picked = GameRun.Hero.getPickedCrystals();
            // The walk lasts distance divided by speed. For example, 12 units at speed 6 gives two
            // seconds, plus one more second to pick up the crystals.
            run.WalkToward(respawn, Vector3.Distance(respawn, GameRun.Hero.transform.position) / GameRun.Hero.fSpeed).Wait(1f);
            // The picked-crystal count must rise while the level stays in STATE_GAME.
            Assert.True(GameRun.Hero.getPickedCrystals() > picked);
            Assert.Equal(CLevelManager.STATES.STATE_GAME, GameRun.Level.getState());
            run.NoErrors();
        }
    }
}
