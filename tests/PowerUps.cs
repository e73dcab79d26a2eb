// J25: the four power-ups of the loadout used in a level: quantities from the profile, then cooldowns.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PowerUps
    {
        /// <summary>
        /// The HUD holds the slots; Slot1 maps to active power-up index 0 of the manager.
        /// </summary>
        const string Slots = "Hud/CameraHud/MainPanel/PanelMainMenu/PowerUps";

        [Fact]
        public void ASlotUsesOneOfTheProfilesPowerUpsThenWaitsItsCooldown()
        {
            GameRun run = Play.StartLevel();
            CPowerUpManager manager = CGameManager.instancePowerUpManager();
            // The logged-in profile's first active slot holds hearts, and the slot label shows the
            // same count the manager reports.
            Assert.Equal(CItemManager.ITEM_TYPE.TYPE_HEART, manager.getTypeActivePowerUp(0));
            int had = manager.getQuantityActivePowerUp(0);
            Assert.Equal(had.ToString(), GameRun.Text(Slots + "/Slot1/Quantity"));
            CHero hero = GameRun.Hero;
            // Life is set to 100 so that any healing from the heart shows as life above 100.
            hero.setCurrentLife(100);

            // One tap, plus half a second for it to act, must heal and spend one heart from both
            // the slot and the profile's stored count.
            run.Do("tap " + Slots + " pressSlot1", "wait 0.5");
            Assert.True(hero.getCurrentLife() > 100);
            Assert.Equal(had - 1, manager.getQuantityActivePowerUp(0));
            Assert.Equal(had - 1, manager.getProfileQuantity(CItemManager.ITEM_TYPE.TYPE_HEART));

            // A second tap straight away falls inside the cooldown and spends nothing; waiting the
            // cooldown plus one second lets a third tap spend another, leaving had - 2.
            run.Do("tap " + Slots + " pressSlot1");
            Assert.Equal(had - 1, manager.getQuantityActivePowerUp(0));
            run.Wait(manager.getCooldownActivePowerUp(0) + 1f);
            run.Do("tap " + Slots + " pressSlot1");
            Assert.Equal(had - 2, manager.getQuantityActivePowerUp(0));
            run.NoErrors();
        }

        [Fact]
        public void SurvivalKeepsTheHeartsLocked()
        {
            // Survival mode is chosen before playing, and the tutorial is closed with checkFirst
            // before waiting nine seconds for the level.
            GameRun run = new GameRun().Login().Do("tap Profile setMode MODE_SURVIVAL", "play 1", "tap \"UI Root/PanelTutorial\" checkFirst", "wait 9");
            CPowerUpManager manager = CGameManager.instancePowerUpManager();
            int had = manager.getQuantityActivePowerUp(0);
            // In survival the heart slot must stay locked, so a tap leaves its quantity unchanged.
            run.Do("tap " + Slots + " pressSlot1", "wait 0.5");
            Assert.Equal(had, manager.getQuantityActivePowerUp(0));
            run.NoErrors();
        }
    }
}
