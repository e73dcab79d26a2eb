// The shop panel, MenuShop2 and the slots it holds. The menu uses it as the shop, the levels as the pause
// panel; the confirmation cartels, the price labels (with their thousands dots, as MenuShop2 reads them) and
// the tabs are the ones its code looks up by name and child index.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Shop
    {
        /// <summary>
        /// Prices are strings with dots between thousands; entry i goes to the Price label of
        /// Item(i + 1). Offers reads six entries, so a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly string[] LifePrices = { "300", "1.000", "1.800", "4.000", "25.000", "40.000" };
        public static readonly string[] AmmoPrices = { "200", "1.000", "1.500", "2.500", "4.500", "9.000" };

        /// <summary>
        /// The shop object is built under the parent; the panels for no lives, exit and restart are
        /// added only when inLevel is true.
        /// </summary>
        public static MenuShop2 Build(GameObject parent, bool inLevel)
        {
            GameObject go = Go("MenuShop", parent);
            MenuShop2 shop = go.Add<MenuShop2>();
            Sprite(go, "BackgroundShop");
            Label(go, "LabelShop");
            Label(go, "labelMoney");
            GameObject lives = Go("Lives", go);
            Label(lives, "labelLives");
            Label(lives, "labelLivesBar", "/");
            Label(lives, "labelLivesTotal");
            Sprite(lives, "spriteInfinite", "infinite");
            GameObject ammo = Go("Ammo", go);
            Label(ammo, "labelAmmoShop");
            Sprite(ammo, "SpriteInfiniteAmmo", "infinite");
            Button(go, "ButtonBack");
            Button(go, "ButtonExit");
            Button(go, "ButtonReanude");
            Button(go, "ButtonRestart");
            Button(go, "ButtonRestore");
            // The game-complete button also gets a rotation tween.
            Button(go, "ButtonGameComplete").Tween<TweenRotation>();
            Sprite(go, "spriteAuxiliarInfo");

            GameObject tabs = Go("Tabs", go);
            // The tab objects are children of Tabs, and the shop fields point to them directly.
            shop.MoneyEnable = Go("MoneyEnabled", tabs);
            shop.SkinEnable = Go("SkinEnabled", tabs);
            shop.FreeMoneyEnable = Go("FreeMoneyEnabled", tabs);
            shop.AmmoEnable = Go("AmmoEnabled", tabs);
            shop.LifeEnable = Go("LifeEnabled", tabs);
            shop.WorldEnable = Go("WorldEnabled", tabs);
            shop.PlayerEnable = Go("PlayerEnabled", tabs);

            shop.PanelShop = go;
            // Both fields refer to one object; the lives, ammo and player panels below are shared
            // the same way.
            shop.PanelMoney = shop.contentMoney = Go("PanelMoney", go);
            Button(shop.PanelMoney, "ButtonVideo");
            Button(shop.PanelMoney, "ButtonOtherGames");
            Button(shop.PanelMoney, "ButtonFacebook");
            shop.PanelLives = shop.contentLife = Offers(go, "PanelLife", "hearts0", LifePrices);
            shop.PanelAmmo = shop.contentAmmo = Offers(go, "PanelAmmo", "ammo0", AmmoPrices);
            shop.PanelPlayer = shop.contentPlayer = Players(go, shop);
            // The weapons and power-up panels are reachable only through their content fields.
            shop.contenSkin = Weapons(go, shop);
            shop.contentFreeMoney = PowerUps(go, shop);
            shop.contentWorld = Go("PanelWorlds", go);
            Button(shop.contentWorld, "ButtonForest", "island_forest");
            shop.lydaPrice = 2000;
            shop._AtlasMenu = Go("AtlasMenu", go).Add<UIAtlas>();
            shop._AtlasPlayer = Go("AtlasPlayer", go).Add<UIAtlas>();

            GameObject cartel = Go("CartelShop", go, false);
            // The child order set by these calls fixes the indexes noted beside them, so inserting
            // a child before labelPrice shifts the ones the shop code reads.
            Sprite(cartel, "Background");                          // 0
            Label(cartel, "labelTitle");                           // 1
            // Both buttons carry the same tag.
            Button(cartel, "ButtonOk").Tag("buttonConfirm");       // 2
            Button(cartel, "ButtonCancel").Tag("buttonConfirm");   // 3
            shop._labelConfirmShop = Label(cartel, "labelConfirm");// 4
            shop._spriteConfirmShop = Sprite(cartel, "spriteConfirm"); // 5
            Label(cartel, "labelPrice");                           // 6
            shop._cartelShop = cartel;

            shop.PanelInsufficientMoneys = Go("PanelNoMoney", go, false);
            // With labels = 3 the cartel holds Background, Label1, Label2, ButtonYes and ButtonNo.
            Cartel(shop.PanelInsufficientMoneys, "CartelNoMoney", 3);
            shop.PanelExit = Go("PanelExitGame", go, false);
            // A null name puts the cartel's children straight onto the panel, after any children
            // it already has.
            Cartel(shop.PanelExit, null, 3);
            shop.PanelMoreGames = Go("PanelMoreGames", go, false);
            Cartel(shop.PanelMoreGames, "CartelMoreGames", 2);
            shop.PanelCartelBuyGame = Go("PanelCartelBuyGame", go, false);
            Label(shop.PanelCartelBuyGame, "labelCartelShopTitle");
            // Nine labels are added, named labelShop1 to labelShop9.
            for (int i = 1; i <= 9; i++) Label(shop.PanelCartelBuyGame, "labelShop" + i);
            Sprite(shop.PanelCartelBuyGame, "spriteOffer");
            shop.PanelInfo = Go("PanelInfo", go, false);
            Label(shop.PanelInfo, "labelTitleInfo");
            Label(shop.PanelInfo, "labelInfo");
            shop.PanelInfoSmall = Go("PanelInfoSmall", go, false);
            Sprite(shop.PanelInfoSmall, "Background");
            // Label returns the component; its object becomes the parent of Frame and labelTitle,
            // so these two sit under the label.
            GameObject text = Label(shop.PanelInfoSmall, "labelText").gameObject;
            Sprite(text, "Frame");
            Label(text, "labelTitle");
            shop.PanelFreeMoneys = Go("PanelFreeMoneys", go, false);

            // The confirmation component is handed the cartel and five of the popups built above,
            // one per PanelConfirm slot.
            PanelsConfirm confirm = go.Add<PanelsConfirm>();
            confirm.PanelConfirm1 = cartel;
            confirm.PanelConfirm2 = shop.PanelInsufficientMoneys;
            confirm.PanelConfirm3 = shop.PanelInfo;
            confirm.PanelConfirm4 = shop.PanelInfoSmall;
            confirm.PanelConfirm5 = shop.PanelCartelBuyGame;
            confirm.PanelConfirm6 = shop.PanelMoreGames;
            confirm.Fade = Go("BackConfirm", go);
            // The backdrop's sprite and collider start disabled, and its alpha tween targets 0.6.
            confirm.Fade.Add<UISprite>().enabled = false;
            confirm.Fade.Add<BoxCollider>().enabled = false;
            confirm.Fade.Tween<TweenAlpha>().to = 0.6f;

            if (inLevel)
            {
                shop.PanelNoLives = Go("PanelNoLives", go, false);
                // A count of 7 gives Label1 to Label6 between the background and the two buttons.
                Cartel(shop.PanelNoLives, "CartelNoLives", 7);
                shop.goPanelExit = Go("PanelExitConfirm", go, false);
                Cartel(shop.goPanelExit, null, 3);
                shop.goPanelRestart = Go("PanelRestartConfirm", go, false);
                Cartel(shop.goPanelRestart, null, 5);
            }
            return shop;
        }

        // A cartel: a background and labels, then its buttons, as many children as its code indexes.
        static void Cartel(GameObject panel, string name, int labels)
        {
            GameObject c = name != null ? Go(name, panel) : panel;
            Sprite(c, "Background");
            for (int i = 1; i < labels; i++) Label(c, "Label" + i);
            Button(c, "ButtonYes");
            Button(c, "ButtonNo");
        }

        // Six buy buttons, then the six offers, each with its price label at child 3.
        static GameObject Offers(GameObject shop, string name, string sprite, string[] prices)
        {
            GameObject panel = Go(name, shop);
            for (int i = 0; i < 6; i++) Button(panel, "ButtonBuy" + (i + 1)).Tag("buttonShop");
            GameObject items = Go("Items", panel);
            for (int i = 0; i < 6; i++)
            {
                GameObject item = Go("Item" + (i + 1), items);
                Sprite(item, "Icon", sprite + (i + 1));
                Label(item, "Name");
                Label(item, "Amount");
                Label(item, "Price", prices[i]);
                Sprite(item, "Coin", "coin");
                // The sold-out marker starts with its sprite disabled.
                Sprite(item, "SoldOut", "infinite").enabled = false;
            }
            return panel;
        }

        static GameObject Players(GameObject shop, MenuShop2 menuShop)
        {
            GameObject panel = Go("PanelPlayer", shop);
            // The slot script is wired to the shop and to the level labels, Lyda's buy controls
            // and the upgrade popup built here.
            SlotsBuyLevel slots = panel.Add<SlotsBuyLevel>();
            slots.menushop2 = menuShop;
            slots.levelUriel = Label(panel, "LevelUriel");
            slots.levelLyda = Label(panel, "LevelLyda");
            slots.lydaSprite = Sprite(panel, "SpriteLyda");
            slots.lydaBuy = Button(panel, "ButtonBuyLyda2");
            slots.lydaLevel = Go("LydaLevel", panel);
            GameObject popup = Go("PanelUpgradeLevel", panel, false);
            slots.panelUpgradeLevelUp = popup;
            slots.popUpCurrentLevel = Label(popup, "CurrentLevel");
            slots.popUpNextLevel = Label(popup, "NextLevel");
            slots.popUpCurrentLife = Label(popup, "CurrentLife");
            slots.popUpNextLife = Label(popup, "NextLife");
            slots.popUpPrice = Label(popup, "Price");
            slots.popUpCurrentExp = Label(popup, "CurrentExp");
            slots.popUpSprite = Sprite(popup, "Hero");
            slots.popUpCurrentBuyQuantity = Label(popup, "Quantity");
            return panel;
        }

        static GameObject Weapons(GameObject shop, MenuShop2 menuShop)
        {
            GameObject panel = Go("PanelWeapons", shop);
            SlotWeaponLevel slots = panel.Add<SlotWeaponLevel>();
            slots.menushop2 = menuShop;
            // The array size and the loop count are both 15; each button Weapon1 to Weapon15
            // carries its Level and Damage labels, stored at index i.
            slots.slots = new SlotWeaponLevel.SlotWeapon[15];
            for (int i = 0; i < 15; i++)
            {
                GameObject slot = Button(panel, "Weapon" + (i + 1));
                slots.slots[i] = new SlotWeaponLevel.SlotWeapon { slotLevel = Label(slot, "Level"), slotDmg = Label(slot, "Damage") };
            }
            slots.screenWeapon = Sprite(panel, "ScreenWeapon");
            slots.panelNo = Go("PanelNo", panel, false);
            GameObject popup = Go("PanelUpgradeWeapon", panel, false);
            slots.panelUpgradeWeapons = popup;
            slots.popUpCurrentLevel = Label(popup, "CurrentLevel");
            slots.popUpNextLevel = Label(popup, "NextLevel");
            slots.popUpCurrentDmg = Label(popup, "CurrentDamage");
            slots.popUpNextDmg = Label(popup, "NextDamage");
            slots.popUpcurrentBuyQuantity = Label(popup, "Quantity");
            slots.popUpPrice = Label(popup, "Price");
            return panel;
        }

        static GameObject PowerUps(GameObject shop, MenuShop2 menuShop)
        {
            GameObject panel = Go("PanelPowerUpsShop", shop);
            SlotsBuyPowerUps buy = panel.Add<SlotsBuyPowerUps>();
            buy.menushop2 = menuShop;
            GameObject popup = Go("PanelUpgradePowerUp", panel, false);
            buy.panelUpgradePowerUps = popup;
            buy.popUpCurrentQuantity = Label(popup, "CurrentQuantity");
            buy.popUpCurrentBuyQuantity = Label(popup, "BuyQuantity");
            buy.popUpNextQuantity = Label(popup, "NextQuantity");
            buy.popUpCooldown = Label(popup, "Cooldown");
            buy.popUpSprite = Sprite(popup, "PowerUp");
            buy.popUpDescription = Label(popup, "Description");
            buy.popUpName = Label(popup, "Name");
            buy.popUpPrice = Label(popup, "Price");

            // A second script on the same panel takes the sixteen quantity labels, which all sit
            // under Quantities.
            ShopPowerUps quantities = panel.Add<ShopPowerUps>();
            GameObject labels = Go("Quantities", panel);
            quantities.killerQuantity = Label(labels, "Killer");
            quantities.bombQuantity = Label(labels, "Bomb");
            quantities.clockQuantity = Label(labels, "Clock");
            quantities.speedQuantity = Label(labels, "Speed");
            quantities.heartQuantity = Label(labels, "Heart");
            quantities.heart2Quantity = Label(labels, "Heart2");
            quantities.fluteQuantity = Label(labels, "Flute");
            quantities.growdownQuantity = Label(labels, "GrowDown");
            quantities.growupQuantity = Label(labels, "GrowUp");
            quantities.meatQuantity = Label(labels, "Meat");
            quantities.energyQuantity = Label(labels, "Energy");
            quantities.runefireQuantity = Label(labels, "RuneFire");
            quantities.runeiceQuantity = Label(labels, "RuneIce");
            quantities.dynamiteQuantity = Label(labels, "Dynamite");
            quantities.dynamite2Quantity = Label(labels, "Dynamite2");
            quantities.shield1Quantity = Label(labels, "Shield1");
            return panel;
        }
    }
}
