// The menu scene, menu2: the managers the menu uses, the panels MainMenu2 switches between (main, hero,
// level, options, shop, tutorial, power-ups) and everything their scripts look up.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class MenuScene
    {
        /// <summary>
        /// Registers menu2 with Build as its builder.
        /// </summary>
        public static void Register() { Engine.RegisterScene("menu2", Build); }

        // The power-ups sold in the shop: type, price in coins and cooldown in seconds.
        public static readonly object[,] PowerUps =
        {
            { CItemManager.ITEM_TYPE.TYPE_ENERGY1, 50, 20 }, { CItemManager.ITEM_TYPE.TYPE_KILLER, 100, 30 },
            { CItemManager.ITEM_TYPE.TYPE_BOMB, 40, 10 }, { CItemManager.ITEM_TYPE.TYPE_HOURGLASS, 60, 30 },
            { CItemManager.ITEM_TYPE.TYPE_SPEED, 40, 20 }, { CItemManager.ITEM_TYPE.TYPE_HEART, 50, 20 },
            { CItemManager.ITEM_TYPE.TYPE_HEART2, 120, 40 }, { CItemManager.ITEM_TYPE.TYPE_FLUTE, 80, 30 },
            { CItemManager.ITEM_TYPE.TYPE_GROWUP, 30, 20 }, { CItemManager.ITEM_TYPE.TYPE_GROWDOWN, 30, 20 },
            { CItemManager.ITEM_TYPE.TYPE_MEAT, 30, 15 }, { CItemManager.ITEM_TYPE.TYPE_DEATH, 60, 30 },
            { CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER, 90, 30 }, { CItemManager.ITEM_TYPE.TYPE_FREEZER, 90, 30 },
            { CItemManager.ITEM_TYPE.TYPE_DYNAMITE, 50, 15 }, { CItemManager.ITEM_TYPE.TYPE_DYNAMITE2, 70, 20 },
            { CItemManager.ITEM_TYPE.TYPE_SHIELD1, 60, 30 }, { CItemManager.ITEM_TYPE.TYPE_OPTION1, 100, 40 },
        };

        /// <summary>
        /// Turns each row of PowerUps into a slot in STATE_ACTIVE; for example, the first row gives
        /// TYPE_ENERGY1 at 50 coins with a 20-second cooldown. The (int) casts unbox, so price and
        /// cooldown must stay int literals. A row written as 50f would throw an
        /// InvalidCastException.
        /// </summary>
        public static CPowerUpManager.PowerUp[] PowerUpTable()
        {
            CPowerUpManager.PowerUp[] table = new CPowerUpManager.PowerUp[PowerUps.GetLength(0)];
            for (int i = 0; i < table.Length; i++)
                table[i] = new CPowerUpManager.PowerUp
                {
                    type = (CItemManager.ITEM_TYPE)PowerUps[i, 0], priceCoins = (int)PowerUps[i, 1], cooldown = (int)PowerUps[i, 2],
                    state = CPowerUpManager.STATE_SLOT.STATE_ACTIVE
                };
            return table;
        }

        /// <summary>
        /// Power-up effects are bare particle prefabs with default settings.
        /// </summary>
        static GameObject FxPrefab(string name) { return Asset(name, go => go.Add<ParticleSystem>()); }

        public static CPowerUpManager PowerUpManager(GameObject managers)
        {
            // The menu and every level build their manager through this method, so prices and
            // cooldowns are the same in both.
            CPowerUpManager pm = managers.Add<CPowerUpManager>();
            pm.configPowerUps = PowerUpTable();
            pm.fxKiller = FxPrefab("FxKiller");
            pm.fxFlameStorm = FxPrefab("FxFlameStorm");
            pm.fxIceStorm = FxPrefab("FxIceStorm");
            pm.fxFlute = FxPrefab("FxFlute");
            return pm;
        }

        static void Build()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();

            // Started on its own, as in the editor, the menu has its own profile, which the test login fills.
            if (GameObject.Find("Profile") == null) BootScenes.Profile();
            AutoLogTest autoLog = Go("AutoLogTest").Add<AutoLogTest>();
            // The test login starts at half volume with 10000 coins and four active power-ups:
            // heart, killer, shield and hourglass.
            autoLog.soundVolume = autoLog.musicVolume = 0.5f;
            autoLog.coins = 10000;
            autoLog.activePowerUps = new[] { CItemManager.ITEM_TYPE.TYPE_HEART, CItemManager.ITEM_TYPE.TYPE_KILLER, CItemManager.ITEM_TYPE.TYPE_SHIELD1, CItemManager.ITEM_TYPE.TYPE_HOURGLASS };
            autoLog.allWeapons = new AutoLogTest.LevelAllWeapons[16];
            // One entry for each bullet type from 0 to 15, each at weapon level 1.
            for (int i = 0; i < 16; i++) autoLog.allWeapons[i] = new AutoLogTest.LevelAllWeapons { type = (CBullet.BULLET_TYPE)i, levelWeapon = 1 };

            GameObject managers = Go("Managers");
            managers.Add<CGameManager>();
            Prefabs.SoundManager(managers);
            Prefabs.WeaponManager(managers);
            CPowerUpManager powerUps = PowerUpManager(managers);
            CQuestManager quests = managers.Add<CQuestManager>();
            // One quest for each TYPE_QUEST value below TYPE_MAX, in enum order. All share base
            // 100, multiplier 1.5, reward 50 and reward multiplier 2.
            quests.quests = new CQuestManager.Quest[(int)CQuestManager.TYPE_QUEST.TYPE_MAX];
            for (int i = 0; i < quests.quests.Length; i++)
                quests.quests[i] = new CQuestManager.Quest { type = (CQuestManager.TYPE_QUEST)i, valueBase = 100, valueMultiplier = 1.5f, rewardCoinsBase = 50, rewardMultiplier = 2f };

            Go("Purchases").Add<GenericBilling>();
            Go("Ads").Add<GMA_Ads>();
            // Find("Profile") needs a profile object, either from an earlier scene or from
            // BootScenes.Profile above. If none exists, Find returns null and GetComponent throws
            // a NullReferenceException.
            Go("MenuStarter").Add<MenuStarter>().profile = GameObject.Find("Profile").GetComponent<CProfile>();
            Go("VideoMenu").Add<VideoMenu>().fSeconds = 60f;

            GameObject root = Go("UI Root");
            MainMenu2 main = root.Add<MainMenu2>();
            Go("Camera", root).Add<Camera>().gameObject.Add<UICamera>();
            GameObject back = Go("BackBlack", root);
            back.Add<UISprite>().enabled = false;
            // The black backdrop starts with its sprite disabled, and its alpha tween ends at 1.
            back.Tween<TweenAlpha>().to = 1f;

            main.MainMenu = root;
            main.MenuPanel = Go("MenuPanel", root);
            Label(main.MenuPanel, "LabelTitle", "MENU");
            main.MenuOptions = Go("MenuOptions", root);
            main.MenuOptions.Add<MenuOptions2>();
            main.PanelCartelMenu = Go("PanelCartelMenu", root);

            // The shop is built before the hero panel because Characters copies the shop's panels
            // into the menu.
            MenuShop2 shop = Shop.Build(root, false);
            main.MenuShop = shop.gameObject;

            // The same panel serves as MainMenu2's character menu and is stored in the shop's
            // activateSelectCharacters.
            main.MenuCharacters = shop.activateSelectCharacters = Characters(root, shop);
            main.PanelPowerUps = Go("PanelPowerUps", root, false);

            tutorial tuto = Tutorial(root, main);
            main.PanelTutorial = tuto.gameObject;
            main.MenuLevel = Go("MenuLevel", root);
            // Both level panels share the one tutorial script, and the tutorial gets back the
            // level, survival, character and options panels.
            main.MenuLevel.Add<MenuLevel2>().tutorialScript = tuto;
            Label(main.MenuLevel, "LabelWorld", "WORLD");
            main.MenuLevelSurvival = Go("MenuLevelSurvival", root);
            main.MenuLevelSurvival.Add<MenuLevel2>().tutorialScript = tuto;
            tuto._panelLevel = main.MenuLevel;
            tuto._panelLevelSurvive = main.MenuLevelSurvival;
            tuto._panelCharacters = main.MenuCharacters;
            tuto._panelOptions = main.MenuOptions;

            // The slots are placed inside the hero panel and the power-up panel, so both must
            // exist before this call.
            SlotsPowerUps slots = LoadoutPanel(root, main.PanelPowerUps, main.MenuCharacters);
            powerUps.powerUpInterface = slots;
            // The lookup includes inactive children and takes the first ShopPowerUps. It throws an
            // IndexOutOfRangeException if Shop.Build made none.
            powerUps.shop = shop.GetComponentsInChildren<ShopPowerUps>(true)[0];
            powerUps.testObject = Go("PowerUpItem", managers, false);
            // The shop is hidden only after every lookup into it is done.
            shop.gameObject.SetActive(false);
        }

        // The hero panel: the two heroes on a scroll view (Uriel at x 0, Lyda at x -250), the colours, the
        // level bar and the four active power-up slots.
        static GameObject Characters(GameObject root, MenuShop2 shop)
        {
            GameObject panel = Go("MenuCharacters", root);
            MenuCharacter2 menu = panel.Add<MenuCharacter2>();
            Label(panel, "LabelSelectPlayers");                    // 0
            Label(panel, "ButtonBuyLyda").gameObject.Add<BoxCollider>(); // 1
            Button(panel, "ButtonRed", "color_rojo");              // 2
            Button(panel, "ButtonBlue", "color_azul");             // 3
            Button(panel, "ButtonYellow", "color_amarillo");       // 4
            Button(panel, "ButtonGreen", "color_verde");           // 5
            GameObject indicators = Go("Indicators", panel);       // 6
            GameObject select = Go("CharacterSelect", panel);      // 7
            Go("Frame", select);
            GameObject scroll = Go("ScrollView", select);
            GameObject grid = Go("Grid", scroll);
            GameObject uriel = Button(grid, "ButtonUriel", "select_uriel_blue");
            Sprite(uriel, "spriteUriel", "select_uriel_blue");
            // Lyda's button sits 250 units to the right of Uriel's in the grid and starts with the
            // locked picture.
            GameObject lyda = Button(grid, "ButtonLyda", "select_lyda_locked").At(250, 0, 0);
            Sprite(lyda, "spriteLyda", "select_lyda_locked");

            // The indicators follow the order of scrollElements: Uriel first, Lyda second.
            menu._indicatorCharacter = new[] { Sprite(indicators, "IndicatorUriel").transform, Sprite(indicators, "IndicatorLyda").transform };
            menu._scrollViewCharacter = scroll.transform;
            menu.scrollElements = new[] { uriel, lyda };
            menu.playerAtlas = Go("AtlasPlayer", panel).Add<UIAtlas>();
            menu._scriptShop = shop;
            menu._tabPlayers = shop.PlayerEnable;
            menu._panelPlayers = shop.PanelPlayer;
            menu.PanelBuyConfirm = shop._cartelShop;
            menu.PanelNoMoney = shop.PanelInsufficientMoneys;
            menu.labelCurrentLevelPosition = Label(panel, "LabelLevelPosition");
            menu.CurrentLevelCount = Label(panel, "LabelLevelCount");
            menu.levelBarPosition = Go("LevelBarPosition", panel);
            menu.expLyda = Go("ExpLyda", panel);

            // The info and exit panels both start inactive, and the exit card has yes and no
            // buttons.
            GameObject info = Go("PanelInfo", panel, false);
            Label(info, "LabelTitle");
            Label(info, "LabelText");
            menu.PanelInfo = info;

            GameObject exit = Go("PanelExitMenu", panel, false);
            GameObject cartel = Go("CartelExit", exit);
            Sprite(cartel, "Background");
            Label(cartel, "LabelExit");
            Button(cartel, "ButtonYes");
            Button(cartel, "ButtonNo");
            menu.PanelExit = exit;

            GameObject bar = Go("ExpBar", panel);
            // The level bar pairs a level label with a progress bar under ExpBar.
            ExpBarManager exp = bar.Add<ExpBarManager>();
            exp.LabelLevel = Label(bar, "LabelLevel");
            exp.ProgressBarExperience = Go("ProgressBar", bar).Add<UIProgressBar>();
            return panel;
        }

        // One power-up slot: its icon, selection mark, quantity and cooldown.
        public static SlotPowerUpSprites Slot(GameObject parent, string name)
        {
            // The icon's object doubles as objPowerUp. The cooldown group, with its time label and
            // bar, starts inactive, and cooldownFix is 30 on every slot.
            GameObject go = Button(parent, name);
            SlotPowerUpSprites slot = go.Add<SlotPowerUpSprites>();
            slot.sprite = Sprite(go, "Icon");
            slot.selected = Sprite(go, "Selected");
            slot.quantityLabel = Label(go, "Quantity");
            slot.objPowerUp = slot.sprite.gameObject;
            slot.objCooldown = Go("Cooldown", go, false);
            slot.cooldownLabel = Label(slot.objCooldown, "Time");
            slot.barProgress = Sprite(slot.objCooldown, "Bar");
            slot.cooldownFix = 30;
            return slot;
        }

        static SlotsPowerUps LoadoutPanel(GameObject root, GameObject panel, GameObject characters)
        {
            // The interface object sits at the UI root, but its slots are spread out. Four active
            // slots go in the hero panel; four pop-up slots and 24 inventory slots, Inventory1 to
            // Inventory24, go on the power-up panel.
            SlotsPowerUps slots = Go("PowerUpsInterface", root).Add<SlotsPowerUps>();
            GameObject active = Go("ActivePowerUps", characters);
            slots.slot1 = Slot(active, "Slot1");
            slots.slot2 = Slot(active, "Slot2");
            slots.slot3 = Slot(active, "Slot3");
            slots.slot4 = Slot(active, "Slot4");
            slots.slot1PopUp = Slot(panel, "SlotPopUp1");
            slots.slot2PopUp = Slot(panel, "SlotPopUp2");
            slots.slot3PopUp = Slot(panel, "SlotPopUp3");
            slots.slot4PopUp = Slot(panel, "SlotPopUp4");
            GameObject inventory = Go("Inventory", panel);
            slots.inventoryPowerUpsSprites = new SlotPowerUpSprites[24];
            for (int i = 0; i < 24; i++) slots.inventoryPowerUpsSprites[i] = Slot(inventory, "Inventory" + (i + 1));
            // buttonBuy keeps the buy button's UISprite; the save and exit buttons are only
            // created.
            slots.buttonBuy = Button(panel, "ButtonBuy").GetComponent<UISprite>();
            Button(panel, "ButtonSave");
            Button(panel, "ButtonExit");
            slots.PanelPowerUps = panel;
            return slots;
        }

        static tutorial Tutorial(GameObject root, MainMenu2 main)
        {
            // The whole tutorial panel starts inactive, and inside it only Part1 is active. So
            // Part1 is the part shown when the panel is enabled.
            GameObject panel = Go("PanelTutorial", root, false);
            tutorial t = panel.Add<tutorial>();
            t._panelTutorial = panel;
            t._panelPart1 = Go("Part1", panel);
            t._panelPart2 = Go("Part2", panel, false);
            t._panelPart3 = Go("Part3", panel, false);
            t._panelPart4 = Go("Part4", panel, false);
            t._title1 = Label(t._panelPart1, "Title");
            t._labelPart1Left = Label(t._panelPart1, "TextLeft");
            t._labelPart1Right = Label(t._panelPart1, "TextRight");
            // Each of the first three parts has a skip button. Part 3 also has play, and part 4
            // has yes and no buttons.
            t._spriteSkip1 = Button(t._panelPart1, "ButtonSkip", "skip").GetComponent<UIButton>();
            t._title2 = Label(t._panelPart2, "Title");
            t._labelPart2 = Label(t._panelPart2, "Text");
            t.screenObjetives = Sprite(t._panelPart2, "ScreenObjetives");
            t._spriteSkip2 = Button(t._panelPart2, "ButtonSkip", "skip").GetComponent<UIButton>();
            t._title3 = Label(t._panelPart3, "Title");
            t._labelPart3 = Label(t._panelPart3, "Text");
            t._spriteSkip3 = Button(t._panelPart3, "ButtonSkip", "skip").GetComponent<UIButton>();
            t._spritePlay = Button(t._panelPart3, "ButtonPlay", "play_en").GetComponent<UIButton>();
            t._title4 = Label(t._panelPart4, "Title");
            t._labelPart4 = Label(t._panelPart4, "Text");
            Button(t._panelPart4, "ButtonYes");
            Button(t._panelPart4, "ButtonNo");
            // PanelLoad starts inactive under the tutorial panel.
            t.PanelLoad = Go("PanelLoad", panel, false);
            return t;
        }
    }
}
