// The level HUD: CHud with its counters, faces, hearts and cartels, the continue panel (CContinue), the
// pause panel holding the shop, the loading card, the survival score panel (Survival) and the exit and
// no-lives cartels, at the names and child indexes the scripts look up.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Hud
    {
        // A cartel waits off screen, on its side, until its tween brings it in.
        static GameObject Cartel(GameObject parent, string name, bool active = true)
        {
            GameObject go = Label(parent, name, "", active).gameObject;
            TweenPosition t = go.Tween<TweenPosition>();
            t.from = new Vector3(name.Contains("Right") ? 2000f : -2000f, 0f, 0f);
            go.transform.localPosition = t.from;
            return go;
        }

        // The boss's hearts show only in the level that has Sarkon.
        public static CHud Build(bool sarkon)
        {
            GameObject hud = Go("Hud");
            GameObject cameraHud = Go("CameraHud", hud);                   // 0
            cameraHud.Add<Camera>().cullingMask = 1 << LayerMask.NameToLayer("UI");
            cameraHud.Add<UICamera>();
            GameObject mainPanel = Go("MainPanel", cameraHud);              // 0.0
            mainPanel.Add<UIPanel>();
            GameObject panelMain = Go("PanelMainMenu", mainPanel);          // 0.0.0
            GameObject panelContinue = Continue(mainPanel);                 // 0.0.1
            GameObject fade = Go("Fade", hud);                              // 1
            fade.Add<UISprite>().alpha = 0f;
            fade.Add<Fade>();

            CHud h = hud.Add<CHud>();
            h.panelMainMenu = panelMain;
            h.goPanelContinue = panelContinue;

            GameObject ammo = Go("Ammo", panelMain);
            Label(ammo, "labelAmmoHud");
            Sprite(Sprite(ammo, "SpriteInfinite", "infinite", false).gameObject, "Sprite", "infinite");
            Sprite(ammo, "AmmoIcon", "ammo01");
            GameObject lives = Go("RetriesLives", panelMain);
            Label(lives, "labelLivesHudCurrent");
            Sprite(Sprite(lives, "SpriteInfinite", "infinite", false).gameObject, "Sprite", "infinite");
            Label(lives, "labelLivesHudBar", "/");
            Label(lives, "labelLivesHudTotal");
            GameObject coins = Go("Coins", panelMain);
            Label(coins, "labelCoinsHud");
            Sprite(coins, "CoinSprite", "coin");
            Sprite(coins, "CoinIcon", "coin");
            h.buttonPause = Button(panelMain, "bPause", "pause").GetComponent<UISprite>();
            GameObject buyAmmo = Go("bBuyAmmo", panelMain);
            GameObject buyCartel = Sprite(buyAmmo, "Cartel", "buy_ammo").gameObject;
            buyCartel.Tween<TweenPosition>();
            buyCartel.Tween<TweenAlpha>();
            foreach (string name in new[] { "ObjetiveCrystals", "BossHud", "ObjetiveEnemies" })
            {
                GameObject objective = Go(name, panelMain);                 // 5, 6 (read by the boss), 7
                if (name == "BossHud") { Bosses.SarkonHud(objective); objective.SetActive(sarkon); continue; }
                foreach (string side in new[] { "Left", "Right" })
                {
                    GameObject s = Go(side, objective);
                    Sprite(s, "Cartel").gameObject.Tween<TweenPosition>();
                    Label(s, "Label");
                    Sprite(s, "Done", "done");
                }
            }
            Sprite(Go("ScreenBlood", panelMain), "Blood", "ScreenBlood01");

            h.SpriteFaceNormal = Sprite(panelMain, "FaceNormal");
            h.SpriteFaceDamage = Sprite(panelMain, "FaceDamage");
            h.SpriteFaceDead = Sprite(panelMain, "FaceDead");
            h.SpriteHeart1 = Sprite(panelMain, "Heart1");
            h.SpriteHeart2 = Sprite(panelMain, "Heart2");
            h.SpriteHeart3 = Sprite(panelMain, "Heart3");
            h.SpriteHeart4 = Sprite(panelMain, "Heart4");
            h.SpriteHeart5 = Sprite(panelMain, "Heart5");
            h.SpriteCrystalIcon = Sprite(panelMain, "CrystalIcon", "icon_crystals");
            h.LabelCrystalCount = Label(panelMain, "LabelCrystalCount");
            h.SpriteDoneCrystal = Sprite(panelMain, "DoneCrystal", "done");
            h.SpriteEnemyIcon = Sprite(panelMain, "EnemyIcon", "icon_skull");
            h.LabelEnemyCount = Label(panelMain, "LabelEnemyCount");
            h.SpriteDoneEnemy = Sprite(panelMain, "DoneEnemy", "done");
            h.CurrentTime = Label(panelMain, "CurrentTime").gameObject;
            h.waveHud = Go("WaveHud", panelMain);

            GameObject cartels = Go("Cartels", panelMain);
            h.HurryUpLeft = Cartel(cartels, "HurryUpLeft"); h.HurryUpLeft.Tween<TweenRotation>();
            h.HurryUpRight = Cartel(cartels, "HurryUpRight"); h.HurryUpRight.Tween<TweenRotation>();
            h.ReadyLeft = Cartel(cartels, "ReadyLeft"); h.ReadyRight = Cartel(cartels, "ReadyRight");
            h.GoLeft = Cartel(cartels, "GoLeft"); h.GoRight = Cartel(cartels, "GoRight");
            h.levelUpLeft = Cartel(cartels, "LevelUpLeft"); h.levelUpRight = Cartel(cartels, "LevelUpRight");
            h.itemHourglass1Left = Cartel(cartels, "Hourglass1Left"); h.itemHourglass1Right = Cartel(cartels, "Hourglass1Right");
            h.itemHourglass2Left = Cartel(cartels, "Hourglass2Left"); h.itemHourglass2Right = Cartel(cartels, "Hourglass2Right");
            h.itemHeart1Left = Cartel(cartels, "Heart1Left"); h.itemHeart1right = Cartel(cartels, "Heart1Right");
            h.itemHeart2Left = Cartel(cartels, "Heart2Left"); h.itemHeart2Right = Cartel(cartels, "Heart2Right");
            h.itemSpeedUpLeft = Cartel(cartels, "SpeedLeft"); h.itemSpeedRight = Cartel(cartels, "SpeedRight");
            h.bossLeft = Cartel(cartels, "BossLeft"); h.bossRight = Cartel(cartels, "BossRight");
            h.timeOutLeft = Cartel(cartels, "TimeOutLeft"); h.timeOutRight = Cartel(cartels, "TimeOutRight");
            h.levelCompleteLeft = Cartel(cartels, "LevelCompleteLeft"); h.levelCompleteRight = Cartel(cartels, "LevelCompleteRight");
            h.zombieKilledLeft = Cartel(cartels, "KilledLeft"); h.zombieKilledRight = Cartel(cartels, "KilledRight");
            h.crystalsLeft = Cartel(cartels, "CrystalsLeft"); h.crystalsRight = Cartel(cartels, "CrystalsRight");
            h.waveCompleteLeft = Cartel(cartels, "WaveCompleteLeft"); h.waveCompleteRight = Cartel(cartels, "WaveCompleteRight");
            h.waveLeft = Cartel(cartels, "WaveLeft"); h.waveRight = Cartel(cartels, "WaveRight"); h.waveCenter = Cartel(cartels, "WaveCenter");
            h.PowerUpLeft = Cartel(cartels, "PowerUpLeft", false);
            h.PowerUpRight = Cartel(cartels, "PowerUpRight", false);
            h.PowerUpIcon = Sprite(cartels, "PowerUpIcon", "", false).gameObject;
            h.PowerUpIcon.Tween<TweenScale>();
            h.PowerUpIcon.Tween<TweenAlpha>();
            h._fBlinkFreq = 0.25f;
            h._fTimeGo = 1f;

            // The pause panel is the shop in pause mode, over a still of the scene.
            GameObject pause = Go("PanelPause", mainPanel, false);           // 0.0.2
            pause.Add<UIPanel>();
            h.RenderBG = Go("RenderBG", pause);
            h.RenderBG.Add<UITexture>();
            MenuShop2 shop = Shop.Build(pause, true);
            h.panelPause = shop.panelPause = pause;

            GameObject loading = Go("PanelLoading", mainPanel, false);        // 0.0.3
            Sprite(loading, "Background", "loading_bg");
            Sprite(loading, "Logo", "logo");
            Sprite(loading, "World");
            Sprite(loading, "Level");
            h.panelLoad = shop.panelLoad = loading;

            GameObject info = Go("PanelInfoGame", mainPanel);
            h.cartelGameComplete = Go("CartelGameComplete", info, false);
            Label(info, "Label1"); Label(info, "Label2"); Label(info, "Label3");
            Button(h.cartelGameComplete, "ButtonOk");

            h.panelExit = Go("PanelExitHud", mainPanel, false);
            GameObject exit = Go("CartelExitHud", h.panelExit);
            Sprite(exit, "Background"); Label(exit, "Label1"); Label(exit, "Label2");
            Button(exit, "ButtonYes"); Button(exit, "ButtonNo");

            h.panelNoLives = Go("PanelNoLivesHud", mainPanel, false);
            GameObject noLives = Go("CartelNoLives", h.panelNoLives);
            Sprite(noLives, "Background");
            for (int i = 1; i <= 6; i++) Label(noLives, "Label" + i);

            h.panelScore = Score(mainPanel, shop, loading);
            h.panelInfoScore = Go("PanelInfoScore", mainPanel, false);

            SlotsPowerUps slots = PowerUpSlots(panelMain);
            CPowerUpManager pm = GameObject.Find("Managers").GetComponent<CPowerUpManager>();
            pm.powerUpInterface = slots;
            pm.shop = shop.GetComponentsInChildren<ShopPowerUps>(true)[0];
            return h;
        }

        static GameObject Continue(GameObject mainPanel)
        {
            GameObject panel = Go("PanelContinue", mainPanel, false);
            panel.Add<UIPanel>();
            CContinue c = panel.Add<CContinue>();
            GameObject continues = Sprite(panel, "SpriteContinues", "continues").gameObject;
            Label(continues, "Lives");
            Sprite(Go("Infinite", continues), "Sprite", "infinite");
            Label(panel, "labelLivesBarContinue", "/");
            Label(panel, "labelLivesTotalContinue");
            c._goTimeSpriteColor = Label(panel, "Clock").gameObject;
            c._goTimeSpriteColor.Tween<TweenAlpha>();
            c._goTimeSpriteGrey = Sprite(panel, "ClockGrey", "clock_grey", false).gameObject;
            c._goTitleSpriteContinue = Label(panel, "TitleContinue").gameObject;
            c._goTitleSpriteContinue.Tween<TweenAlpha>();
            c._goTitleSpriteGameover = Label(panel, "TitleGameOver", "", false).gameObject;
            Button(panel, "ButtonBack");
            Button(panel, "ButtonOk");
            return panel;
        }

        static SlotsPowerUps PowerUpSlots(GameObject panelMain)
        {
            GameObject go = Go("PowerUps", panelMain);
            SlotsPowerUps slots = go.Add<SlotsPowerUps>();
            SlotPowerUpSprites[] all = new SlotPowerUpSprites[8];
            for (int i = 0; i < 8; i++)
            {
                all[i] = MenuScene.Slot(go, (i < 4 ? "Slot" : "SlotPopUp") + (i % 4 + 1));
                all[i].gameObject.SetActive(i < 4);
            }
            slots.slot1 = all[0]; slots.slot2 = all[1]; slots.slot3 = all[2]; slots.slot4 = all[3];
            slots.slot1PopUp = all[4]; slots.slot2PopUp = all[5]; slots.slot3PopUp = all[6]; slots.slot4PopUp = all[7];
            slots.inventoryPowerUpsSprites = new SlotPowerUpSprites[0];
            slots.PanelPowerUps = Go("PanelPowerUps", go, false);
            return slots;
        }

        // The survival score panel; Survival reads children 1, 6, 7, 12, 13, 20, 22 and 29 by index.
        static GameObject Score(GameObject mainPanel, MenuShop2 shop, GameObject loading)
        {
            GameObject panel = Go("PanelScore", mainPanel, false);
            GameObject[] slot = new GameObject[30];
            for (int i = 0; i < 30; i++) slot[i] = Go("Slot" + i, panel);
            slot[1].name = "ButtonExit"; slot[1].Add<UIButton>(); slot[1].Add<UISprite>();
            slot[6].name = "xTime"; slot[6].Add<UILabel>().text = "x";
            slot[7].name = "xDeath"; slot[7].Add<UILabel>().text = "x";
            slot[12].name = "iTime"; slot[12].Add<UILabel>();
            slot[13].name = "iDeath"; slot[13].Add<UILabel>();
            slot[20].name = "SpriteInfinite"; slot[20].Add<UISprite>().spriteName = "infinite";
            slot[22].name = "ButtonRestart"; slot[22].Add<UIButton>(); slot[22].Add<UISprite>();
            slot[29].name = "FadeBack"; slot[29].Add<UISprite>(); slot[29].SetActive(false);

            Sprite(slot[2], "spriteHearth", "heart");
            Label(slot[2], "numberLives"); Label(slot[2], "numberLivesBar", "/"); Label(slot[2], "numberLivesTotal");
            Label(slot[3], "scoreDeath"); Label(slot[3], "scoreTime");
            Label(slot[4], "totalTime").gameObject.Tween<TweenScale>();
            Label(slot[4], "totalDeath").gameObject.Tween<TweenScale>();
            Label(slot[4], "scoreTotal").gameObject.Tween<TweenScale>();
            Label(slot[5], "multTime"); Label(slot[5], "multDeath");
            Label(slot[8], "labelYourRecord", "0"); Label(slot[8], "labelGlobalRecord", "0");

            Survival s = panel.Add<Survival>();
            s.panelShop = shop.gameObject;
            s.panelLoad = loading;
            s.panelInfo = Go("PanelInfo", slot[9], false);
            s.panelNewRecord = Go("PanelNewRecord", slot[10], false);
            s.panelNewRecord.Tween<TweenAlpha>();
            Label(s.panelNewRecord, "labelNewRecord");
            s.NewRecordLeft = Cartel(slot[10], "NewRecordLeft");
            s.NewRecordLeft.Tween<TweenScale>();
            s.NewRecordRight = Cartel(slot[10], "NewRecordRight");
            s.NewRecordRight.Tween<TweenScale>();
            s.PanelExitToMenu = Go("PanelExitToMenu", slot[11], false);
            GameObject exit = Go("CartelExitToMenu", s.PanelExitToMenu);
            Sprite(exit, "Background"); Label(exit, "Label1"); Label(exit, "Label2");
            s.LabelScore = Label(slot[14], "LabelScore").gameObject;
            s.LabelTime = Label(slot[14], "LabelTime").gameObject;
            s.LabelDeaths = Label(slot[14], "LabelDeaths").gameObject;
            s.LabelTotal = Label(slot[14], "LabelTotal").gameObject;
            s.LabelRecord = Label(slot[14], "LabelRecord").gameObject;
            s.LabelGlobalRecord = Label(slot[14], "LabelGlobalRecord").gameObject;
            s._titleInfo = Label(slot[15], "TitleInfo");
            s._labelInfo = Label(slot[15], "LabelInfo");
            s._buttonShopRestart = Go("ButtonShopRestart", slot[16]);
            s._buttonShopReanude = Go("ButtonShopReanude", slot[16]);
            s.goParticlesFinish = LevelPrefabs.Particles("FinishParticles");
            // The score's labels are laid out by their anchors.
            foreach (UILabel label in panel.GetComponentsInChildren<UILabel>(true)) label.gameObject.Add<UIAnchor>();
            return panel;
        }
    }
}
