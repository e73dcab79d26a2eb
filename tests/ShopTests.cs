// J7-J11: hero levels, power-ups, the loadout and weapon levels bought with coins, and the store's sections.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Root path of the shop menu, shared by every tap and label lookup below.
        /// </summary>
        const string Shop = "UI Root/MenuShop";

        static GameRun OpenShop(string tab)
        {
            // Commands read "panel from to" to switch menus; after the shop opens, the given tab
            // button is tapped.
            return new GameRun().Login().Do("panel MenuPanel MenuShop", "tap \"" + Shop + "\" " + tab);
        }

        /// <summary>
        /// Sets the coins to exactly the given count by adding the difference; with 250 coins,
        /// LeaveOnly(10) adds -240.
        /// </summary>
        static void LeaveOnly(int coins) { CProfile.addCoins(coins - CProfile.getCoins()); }

        [Fact]
        public void HeroLevelsCostTheShownPriceAndShowOnTheLevelBar()
        {
            GameRun run = new GameRun().Login().Do("panel MenuPanel MenuCharacters");
            // A fresh profile's hero starts at level 1 on the characters menu's bar.
            Assert.Equal("LVL 1", GameRun.Text("UI Root/MenuCharacters/ExpBar/LabelLevel"));
            // plusQuantity is tapped once, so the order is two levels and the next level shown is
            // level + 2.
            run.Do("panel MenuCharacters MenuShop", "tap \"" + Shop + "\" playerActive", "tap \"" + Shop + "/PanelPlayer\" popUpUriel",
                "tap \"" + Shop + "/PanelPlayer\" plusQuantity");
            int level = GameRun.Profile.getLevelHero(0), coins = CProfile.getCoins();
            // The price is read off the panel's label, so the charge below is checked against what
            // the player sees.
            int price = int.Parse(GameRun.Text(Shop + "/PanelPlayer/PanelUpgradeLevel/Price"));
            Assert.Equal((level + 2).ToString(), GameRun.Text(Shop + "/PanelPlayer/PanelUpgradeLevel/NextLevel"));

            // Buying must add the two levels and take exactly the shown price.
            run.Do("tap \"" + Shop + "/PanelPlayer\" buyLevel");
            Assert.Equal(level + 2, GameRun.Profile.getLevelHero(0));
            Assert.Equal(coins - price, CProfile.getCoins());
            Assert.Equal((level + 2).ToString(), GameRun.Text(Shop + "/PanelPlayer/LevelUriel"));

            // Back on the characters menu, half a second later the level bar must show the new
            // level.
            run.Do("panel MenuShop MenuCharacters", "wait 0.5");
            Assert.Equal("LVL " + (level + 2), GameRun.Text("UI Root/MenuCharacters/ExpBar/LabelLevel"));
            run.NoErrors();
        }

        [Fact]
        public void AHeroLevelIsRefusedWhenCoinsAreShort()
        {
            GameRun run = OpenShop("playerActive");
            // Ten coins is assumed to be short of any level's price, so the buy must change
            // nothing and open the no-money panel.
            LeaveOnly(10);
            int level = GameRun.Profile.getLevelHero(0);
            run.Do("tap \"" + Shop + "/PanelPlayer\" popUpUriel", "tap \"" + Shop + "/PanelPlayer\" buyLevel");
            Assert.Equal(level, GameRun.Profile.getLevelHero(0));
            Assert.Equal(10, CProfile.getCoins());
            Assert.True(GameRun.Find(Shop + "/PanelNoMoney").activeSelf);
        }

        [Fact]
        public void PowerUpsBoughtWithCoinsAddToTheProfileAndTheSlots()
        {
            GameRun run = OpenShop("freeMoneyActive");
            CPowerUpManager manager = CGameManager.instancePowerUpManager();
            // The same count is read from the manager and the profile, so both must rise after the
            // purchase.
            int had = manager.getQuantity(CItemManager.ITEM_TYPE.TYPE_KILLER), coins = CProfile.getCoins();
            // One plusQuantity makes the order two; at 100 coins each the cost is 200.
            run.Do("tap \"" + Shop + "/PanelPowerUpsShop\" popUpKiller", "tap \"" + Shop + "/PanelPowerUpsShop\" plusQuantity",
                "tap \"" + Shop + "/PanelPowerUpsShop\" buyPowerUp");
            Assert.Equal(had + 2, manager.getQuantity(CItemManager.ITEM_TYPE.TYPE_KILLER));
            Assert.Equal(had + 2, manager.getProfileQuantity(CItemManager.ITEM_TYPE.TYPE_KILLER));
            Assert.Equal(coins - 2 * 100, CProfile.getCoins());

            // 99 coins is one short of a single killer, so the buy must be refused and the
            // no-money panel shown.
            LeaveOnly(99);
            run.Do("tap \"" + Shop + "/PanelPowerUpsShop\" popUpKiller", "tap \"" + Shop + "/PanelPowerUpsShop\" buyPowerUp");
            Assert.Equal(had + 2, manager.getQuantity(CItemManager.ITEM_TYPE.TYPE_KILLER));
            Assert.True(GameRun.Find(Shop + "/PanelNoMoney").activeSelf);
            run.NoErrors();
        }

        [Fact]
        public void TheLoadoutSwapsAnActiveSlotWithTheInventoryAndIsSaved()
        {
            GameRun run = new GameRun().Login().Do("panel MenuPanel MenuCharacters");
            CPowerUpManager manager = CGameManager.instancePowerUpManager();
            // pressSlotPopUp2 picks active index 1 and inventory3 picks inventory index 2, so each
            // button's number is one above the manager's index.
            CItemManager.ITEM_TYPE active = manager.getTypeActivePowerUp(1), stored = manager.getTypeInventoryPowerUp(2);
            run.Do("tap \"UI Root/PowerUpsInterface\" openPanelPowerUp", "tap \"UI Root/PowerUpsInterface\" pressSlotPopUp2",
                "tap \"UI Root/PowerUpsInterface\" inventory3");
            // The picked items trade places: the stored item becomes active and the old active
            // item goes into the inventory.
            Assert.Equal(stored, manager.getTypeActivePowerUp(1));
            Assert.Equal(active, manager.getTypeInventoryPowerUp(2));

            // Saving must write the new type into the profile as an int and close the power-up
            // panel, which GameObject.Find then cannot find.
            run.Do("tap \"UI Root/PowerUpsInterface\" SaveConfig");
            Assert.Equal((int)stored, GameRun.Profile.getActivePowerUp(1));
            Assert.Null(GameObject.Find("UI Root/PanelPowerUps"));
            run.NoErrors();
        }

        [Fact]
        public void WeaponLevelsRaiseTheDamageUpToTheMaximum()
        {
            // The SkinActive tab holds the weapons; weapon 2's level, damage and the coins are
            // read before buying.
            GameRun run = OpenShop("SkinActive");
            int level = GameRun.Profile.getWeaponLevel(2), damage = GameRun.Profile.getDmgWeapon(2), coins = CProfile.getCoins();
            run.Do("tap \"" + Shop + "/PanelWeapons\" popUp2");
            int price = int.Parse(GameRun.Text(Shop + "/PanelWeapons/PanelUpgradeWeapon/Price"));
            // addLevel must add one level, charge the shown price, raise damage and update the
            // damage label.
            run.Do("tap \"" + Shop + "/PanelWeapons\" addLevel");
            Assert.Equal(level + 1, GameRun.Profile.getWeaponLevel(2));
            Assert.Equal(coins - price, CProfile.getCoins());
            Assert.True(GameRun.Profile.getDmgWeapon(2) > damage);
            Assert.Equal(GameRun.Profile.getDmgWeapon(2).ToString(), GameRun.Text(Shop + "/PanelWeapons/Weapon2/Damage"));

            int max = CGameManager.instanceWeaponManager().maxLevel;
            run.Do("tap \"" + Shop + "/PanelWeapons\" popUp2");
            // Tapping plusQuantity max + 2 times must cap the order at the levels left; with max
            // 10 and level 3 (now 4), it shows 6.
            for (int i = 0; i < max + 2; i++) run.Do("tap \"" + Shop + "/PanelWeapons\" plusQuantity");
            Assert.Equal((max - level - 1).ToString(), GameRun.Text(Shop + "/PanelWeapons/PanelUpgradeWeapon/Quantity"));
            // Buying the capped order must bring the weapon to exactly the maximum.
            run.Do("tap \"" + Shop + "/PanelWeapons\" addLevel");
            Assert.Equal(max, GameRun.Profile.getWeaponLevel(2));
            run.NoErrors();
        }
    
        [Fact]
        public void StorePurchasesGoToTheStoreWhichGrantsNothing()
        {
            GameRun run = OpenShop("lifeActive");
            int coins = CProfile.getCoins(), lives = CProfile.getLives();
            // The confirmation for a single life must show its question before it is accepted.
            run.Do("tap \"" + Shop + "\" MessageBuy_lives1");
            Assert.Equal("BUY 1 LIFE?", GameRun.Text(Shop + "/CartelShop/labelTitle"));
            run.Do("tap \"" + Shop + "\" cartelOk", "tap \"" + Shop + "\" restorePurchases");
            run.Do("tap \"" + Shop + "\" MessageBuy_FullGame", "tap \"" + Shop + "\" cartelOk");
            // The three store requests must be recorded in the order they were made.
            Assert.Equal(new[] { "lives1", "restore", "fullgame" }, GenericBilling.Requests.ToArray());
            // The taps alone must change none of the coins, the lives or the purchased flag.
            Assert.Equal(coins, CProfile.getCoins());
            Assert.Equal(lives, CProfile.getLives());
            Assert.False(CProfile.getHasPurchased());
            run.NoErrors();
        }

        [Fact]
        public void TheOtherGamesOfferGivesFiftyCoinsOnce()
        {
            GameRun run = OpenShop("MoneyActive");
            int coins = CProfile.getCoins();
            // The offer is taken twice; each time a link opens, giving two opened URLs, but only
            // the first pays the 50 coins, shown on the label too.
            for (int i = 0; i < 2; i++)
                run.Do("tap \"" + Shop + "\" GetOtherGames", "tap \"" + Shop + "\" cartelOk");
            Assert.Equal(coins + 50, CProfile.getCoins());
            Assert.Equal((coins + 50).ToString(), GameRun.Text(Shop + "/labelMoney"));
            Assert.Equal(2, Application.OpenedUrls.Count);
            run.NoErrors();
        }

        [Fact]
        public void TheFacebookInviteGoesThroughItsCallbacks()
        {
            GameRun run = OpenShop("MoneyActive").Do("tap \"" + Shop + "\" SignUpFacebook");
            // The log must contain the empty data list passed back through the invite's callbacks.
            Assert.Contains("{\"data\":[]}", run.Log.ToString());
            run.NoErrors();
        }

        [Fact]
        public void AdsShowUnlessTheFullGameIsOwned()
        {
            GameRun run = new GameRun().Login();
            GMA_Ads ads = GameRun.Get<GMA_Ads>("Ads");
            run.Do("panel MenuPanel MenuShop");
            // Opening the shop shows the banner on an unpurchased profile.
            Assert.True(ads.BannerShown);

            // The banner is stopped first, so the second check sees only what reopening the shop
            // does once the purchase flag is set.
            ads.stopBanner();
            CProfile.setHasPurchased(true);
            run.Do("panel MenuShop MenuPanel", "panel MenuPanel MenuShop");
            Assert.False(ads.BannerShown);
        }

        [Fact]
        public void AConfirmPanelFadesInAndTheShopButtonsLockUntilUnlocked()
        {
            GameRun run = OpenShop("lifeActive");
            const string Confirm = "tap \"" + Shop + "\" ";
            // One second after ActivateConfirm1 the backdrop must have faded to alpha 0.6 with its
            // collider on, blocking taps behind it.
            run.Do(Confirm + "ActivateConfirm1", "wait 1");
            Assert.Equal(0.6f, GameRun.Get<UISprite>(Shop + "/BackConfirm").alpha, 3);
            Assert.True(GameRun.Get<BoxCollider>(Shop + "/BackConfirm").enabled);
            // ScreenLock must disable both the buy button and the confirm OK button.
            run.Do(Confirm + "ScreenLock");
            Assert.False(GameRun.Get<UIButton>(Shop + "/PanelLife/ButtonBuy1").enabled);
            Assert.False(GameRun.Get<UIButton>(Shop + "/CartelShop/ButtonOk").enabled);
            // A second later the OK button is enabled again while the buy button stays locked.
            run.Wait(1f);
            Assert.True(GameRun.Get<UIButton>(Shop + "/CartelShop/ButtonOk").enabled);
            Assert.False(GameRun.Get<UIButton>(Shop + "/PanelLife/ButtonBuy1").enabled);
            // backPanel1 followed by ScreenUnlock must restore the buy button, hide the backdrop
            // and close the confirm panel.
            run.Do(Confirm + "backPanel1", Confirm + "ScreenUnlock", "wait 1");
            Assert.True(GameRun.Get<UIButton>(Shop + "/PanelLife/ButtonBuy1").enabled);
            Assert.False(GameRun.Get<UISprite>(Shop + "/BackConfirm").enabled);
            Assert.Null(GameObject.Find(Shop + "/CartelShop"));
        }
    }
}
