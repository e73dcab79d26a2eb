/*
 * Runs the shop and, inside levels, the pause menu, built from NGUI panels. Awake reads the loaded
 * scene name to choose between the main-menu shop ("menu2") and the pause role, looks up scene
 * objects and shows the matching buttons. Each time the object is enabled it refreshes the labels,
 * opens the section held in SectionToLoad and, unless a purchase was made, may show banners,
 * interstitials or videos. Buy buttons call a MessageBuy method, which checks the coin balance
 * against the price on the item's label and fills shared fields (numBuy, icon, size, price, name)
 * before showMessage opens the confirmation; cartelOk then routes numBuy to the billing script.
 * The pause half resumes, restarts or leaves the level, charging a life where the profile count
 * allows, and Update watches Escape for the quit dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MenuShop2 : MonoBehaviour {
    /// <summary>
    /// Roots of the shop's sub-panels and popups, assigned in the Inspector; the handlers below
    /// show or hide them with SetActive.
    /// </summary>
    public GameObject PanelShop;
    public GameObject PanelPlayer;
    public GameObject PanelAmmo;
    public GameObject PanelLives;
    public GameObject PanelMoney;
    public GameObject PanelExit;
    public GameObject PanelInsufficientMoneys;
    public GameObject PanelMoreGames;
    public GameObject PanelCartelBuyGame;
	public GameObject PanelInfo;
	public GameObject PanelInfoSmall;
    public GameObject PanelNoLives;
    public GameObject PanelFreeMoneys;
    /// <summary>
    /// Character selection screen that cartelBack and the character purchase in cartelOk reopen
    /// when the shop was entered through setFromCharacters(true).
    /// </summary>
    public GameObject activateSelectCharacters;
	/// <summary>
	/// Tab markers: each section method activates exactly one of these seven, and activateInfoShop
	/// reads which one is active to pick its info text.
	/// </summary>
	public GameObject MoneyEnable;
	public GameObject SkinEnable;
	public GameObject FreeMoneyEnable;
	public GameObject AmmoEnable;
	public GameObject LifeEnable;
    public GameObject WorldEnable;
	public GameObject PlayerEnable;
	/// <summary>
	/// Content roots for the seven sections, switched in step with the tab markers above.
	/// </summary>
	public GameObject contentMoney;
	public GameObject contentFreeMoney;
	public GameObject contentAmmo;
	public GameObject contentLife;
	public GameObject contenSkin;
    public GameObject contentWorld;
    public GameObject contentPlayer;
	/// <summary>
	/// Coin price of the character purchase, set in the Inspector. MessageBuy_Lyda compares it
	/// directly with the balance and shows it in the confirmation.
	/// </summary>
	public int lydaPrice;
	/// <summary>
	/// Display name of the pending item. showMessage splices it into the confirmation question, and
	/// a cancel clears it.
	/// </summary>
	private string buyTarget = string.Empty;
	/// <summary>
	/// Together with width and height, this describes the icon shown in the confirmation cartel.
	/// MessageBuy methods set them and showMessage reads them, so a method that skips them shows
	/// the values left by the previous call.
	/// </summary>
	private string spriteName = string.Empty;
	/// <summary>
	/// Coins granted once through code 16 in cartelOk and quoted in the GetOtherGames message.
	/// </summary>
	private int coinsToWin=50;
	//MAIN MENU
	private MainMenu2 menuScript;
    /// <summary>
    /// True while the shop was opened from character selection. It changes what OnEnable,
    /// cartelBack and the character purchase do.
    /// </summary>
    private bool fromCharacter;
    //LABELS
    private UILabel _livesLabel;
    private UILabel _livesLabelTotal;
    private UILabel _livesLabelBar;
    private GameObject _infiniteLives;
    private GameObject _infiniteAmmo;
	
	private UILabel _coinsLabel;
	private UILabel _ammoLabel;
    private UISprite _spriteOffer;
    //LABELS CARTEL BUY GAME
    private UILabel _labelCartelShopTitle;
    private UILabel _labelShop1;
    private UILabel _labelShop2;
    private UILabel _labelShop3;
    private UILabel _labelShop4;
    private UILabel _labelShop5;
    private UILabel _labelShop6;
    private UILabel _labelShop7;
    private UILabel _labelShop8;
    private UILabel _labelShop9;
    //GUITextures GRAPHICS
    private GameObject _buttonBack;
    private GameObject _buttonExit;
    private GameObject _buttonReanude;
    private GameObject _buttonRestart;
    private GameObject _buttomRestore;
    private UILabel _textShop;
    //PROFILE QUE ME DEVUELVE EL NUMERO DE VIDAS Y DINERO DEL JUGADOR
    private CProfile _hProfile ;
    //HUD 
    private CHud _hHud;
    /// <summary>
    /// Confirmation cartel, opened by showMessage and GetOtherGames and closed by cartelBack and
    /// cartelOk.
    /// </summary>
    public GameObject _cartelShop;
    //BILLINGSCRIPT PARA COMPRAR
    private GenericBilling billingScript;
    private GMA_Ads _hGoogleAds;
    private UISprite _spriteAuxiliarInfo; 
    #region PAUSE

    //INPUT MANAGER
    //LEFT RIGHT BUTTON
    private CInputManager _hInputManager;
    //SOUND MANAENER
    private CSoundManager _soundManager;
    //LEVEL MANAGER QUE PERMITE COMPROBAR SI ES EL NIVEL1 O EL NIVEL2
    private CLevelManager hLevelManager ;
    protected CDataManager _dataManager;
   
    //GUILABEL
    public GameObject panelPause;
    //GUITEXTURE DE FONDO DE EXIT GAME Y RESTART GAME
    public GameObject goPanelExit;
    public GameObject goPanelRestart;
    public GameObject panelLoad;
    #endregion
    /// <summary>
    /// Price text exactly as shown on the item's label, before any character is stripped for
    /// parsing. showMessage copies it into the cartel.
    /// </summary>
    private string objectPrice;
    //LABELS POPCORNBUY
    public UILabel _labelConfirmShop;
    public UISprite _spriteConfirmShop;
    public UIAtlas _AtlasMenu;
    public UIAtlas _AtlasPlayer;

    /// <summary>
    /// Sections that OnEnable can open. OnDisable resets SectionToLoad to SS_Money, so a caller
    /// that wants another section must set it before each enable.
    /// </summary>
    public enum ShopSections
    {
        SS_Money, SS_Ammo, SS_Hearts, SS_Worlds, SS_Characters, SS_Weapons,SS_PowerUps
    }
    [HideInInspector]
    public ShopSections SectionToLoad=ShopSections.SS_Money;

    private GameObject cartelExitHud;
    
   
    private string CurrentLevel;
    /// <summary>
    /// Purchase code consumed by cartelOk: 1 world, 2–7 lives, 8–13 ammo, 14 character, 15 full
    /// game, 16 the other-games reward.
    /// </summary>
    public int numBuy;
	
    private int width;
    private int height;

    private bool game1Checked;
       
    private void Awake() {
        // The scene name decides the mode. "menu2" is the main-menu shop; any other scene is
        // treated as a level, where the shop doubles as the pause menu.
        CurrentLevel = Application.loadedLevelName;
        if (CurrentLevel!="menu2") {
            // Managers and the HUD are fetched only inside levels. In menu2 they stay null, so the
            // pause, restart and quit-to-menu handlers that use them only work in a level.
            _hInputManager = CGameManager.instanceInputManager();
            hLevelManager = CGameManager.instanceLevelManager();
            _soundManager = CGameManager.instanceSoundManager();
            _hHud=GameObject.Find("Hud").GetComponent<CHud>();
        }
		
        _dataManager = CDataManager.instance();
        
        // GameObject.Find returns only active objects, so these buttons and labels must be active
        // when Awake runs. The branch below then shows or hides them per mode.
        _buttonBack = GameObject.Find("ButtonBack");
        _buttonExit = GameObject.Find("ButtonExit");
        _buttonReanude = GameObject.Find("ButtonReanude");
        _buttonRestart = GameObject.Find("ButtonRestart");
        _buttomRestore = GameObject.Find("ButtonRestore");
        _textShop= GameObject.Find("LabelShop").GetComponent<UILabel>();
        cartelExitHud = GameObject.Find("CartelExitHud");
        // The title icon starts as the coin, matching the SS_Money default; each section method
        // swaps the sprite and its pixel size.
        _spriteAuxiliarInfo = GameObject.Find("spriteAuxiliarInfo").GetComponent<UISprite>();
        _spriteAuxiliarInfo.spriteName = "big_coin";
        _spriteAuxiliarInfo.width = 64;
        _spriteAuxiliarInfo.height = 64;

        if (CurrentLevel == "menu2")
        {
            // menuScript exists only in menu2, and back() depends on it.
            menuScript = GameObject.Find("UI Root").GetComponent<MainMenu2>();
            _buttonBack.SetActive(true);
            _buttomRestore.SetActive(true);
            _buttonExit.SetActive(false);
            _buttonReanude.SetActive(false);
            _buttonRestart.SetActive(false);
            _textShop.text = "SHOP";          
        }
        else
        {
            _buttonBack.SetActive(false);
            _buttomRestore.SetActive(false);
            _buttonExit.SetActive(true);
            _buttonReanude.SetActive(true);
            _buttonRestart.SetActive(true);
            _textShop.text = "PAUSE";
        }    

        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

        _livesLabel = GameObject.Find("labelLives").GetComponent<UILabel>();
        _livesLabelBar = GameObject.Find("labelLivesBar").GetComponent<UILabel>();
        _livesLabelTotal = GameObject.Find("labelLivesTotal").GetComponent<UILabel>();
		_coinsLabel=GameObject.Find("labelMoney").GetComponent<UILabel>();	
		_ammoLabel=GameObject.Find("labelAmmoShop").GetComponent<UILabel>();
        // The ads object is optional. Every ad call in this class checks _hGoogleAds for null
        // first.
        if (GameObject.Find("Ads") != null)
        {
            _hGoogleAds = GameObject.Find("Ads").GetComponent<GMA_Ads>();
        }
        _infiniteLives = GameObject.Find("spriteInfinite");
        // The second child of this object's "Ammo" child is the infinite-ammo indicator that
        // UpdateShop and refreshLabels toggle.
        _infiniteAmmo = gameObject.transform.FindChild("Ammo").GetChild(1).gameObject;
        billingScript = GameObject.Find("Purchases").GetComponent<GenericBilling>();
      
    }
    

    private void Start() {
        
    }

    private void OnEnable() {
        // OnEnable runs after Awake on first activation, so the localized title written here
        // replaces the SHOP/PAUSE text that Awake set.
        refreshLanguage();
        UpdateShop();
        // Started by name on every enable. Unity stops a GameObject's coroutines when it is
        // deactivated, so only one wobble loop runs at a time.
        StartCoroutine ("buttonGameComplete");

        //Viene de pulsar el boton de seleccion de personaje
        if (!fromCharacter && _hProfile.getFirstShop() == false && CurrentLevel == "menu2") 
        {
            viewCartelAvertesing();
        }
        // Opens the section requested by the caller; any value not listed falls to the money
        // section.
        switch (SectionToLoad) 
        {
            case ShopSections.SS_Ammo:
                ammoActive();
                break;
            case ShopSections.SS_Hearts:
                lifeActive();
                break;
            case ShopSections.SS_Worlds:
                worldActive();
                break;
            case ShopSections.SS_Characters:
                playerActive();
                break;
            case ShopSections.SS_Weapons:
                SkinActive();
                break;
            case ShopSections.SS_PowerUps:
                freeMoneyActive();
                break;
            default:
                MoneyActive();
                break;
        }
        refreshLabels();

        // Players who have purchased skip every ad below. They also skip the first-visit cartel at
        // the end, so their first-shop flag is not cleared here.
        if (CProfile.getHasPurchased())
        {
            return;
        }

        if (_hGoogleAds != null)
        {
            _hGoogleAds.showBanner();
        }

        // Random.Range(1, 100) on ints yields 1–99, so this passes for 1–32, about one chance in
        // three. In menu2 a second roll of 51–99 queues an interstitial after 0.2 s and 1–50 plays
        // a video; inside levels only the interstitial is used.
        if (33 > Random.Range(1, 100))
        {
            int videoInt = Random.Range(1, 100);
            if (Application.loadedLevelName == "menu2")
            {               
                if (videoInt > 50)
                {
                    StartCoroutine("interstitialCounter");
                }
                else
                {
                    Unity_Ads.showVideo();
                }
            }
            else
            {
                StartCoroutine("interstitialCounter");
            }            
        }

		// The first visit to the menu shop always shows the cartel once, and the flag is cleared
		// so later visits fall back to the random chance above.
		if(_hProfile.getFirstShop() == true && CurrentLevel == "menu2")
		{
			_hProfile.setFirstShop (false);
			                
			ShowCartelInfoSmall(null, CLocalization.GetText ("shop.cartel_eliminates_purchases_adverstising"));
		}
	}

    private void ShowCartelInfoSmall(string Title,string Text){           

        // The popup is activated before its children are read. Its text label is child 1, and the
        // title label is child 1 of that. A null or empty title hides the title label instead of
        // showing an empty one.
        PanelInfoSmall.SetActive(true);

        UILabel _hCartelTitle = PanelInfoSmall.transform.GetChild(1).GetChild(1).GetComponent<UILabel>();
        UILabel _hCartelText = PanelInfoSmall.transform.GetChild(1).GetComponent<UILabel>();

        if (string.IsNullOrEmpty(Title))
        {
            _hCartelTitle.enabled=false;            
        }
        else
        {
            _hCartelTitle.enabled=true;
            _hCartelTitle.text = Title;
        }

        _hCartelText.text = Text;
    }

	
	private void OnDisable() 
	{			
        // Resets the section so the next open defaults to money. Purchasers return before any ad
        // call. For others, the menu keeps the banner while levels hide it, and a pending
        // interstitial is cancelled; stopping by name works because it was started by name.
        SectionToLoad = ShopSections.SS_Money;
        
		if (CProfile.getHasPurchased()) 
		{		
			return;		
		}		
		
        if (CurrentLevel == "menu2")
        {
            if (_hGoogleAds != null)
            {                
                _hGoogleAds.showBanner();
            }            
        }
        else
        {
            if (_hGoogleAds != null)
            {
                _hGoogleAds.stopBanner();
            }
        }		
		StopCoroutine("interstitialCounter");
	}
	
	private IEnumerator interstitialCounter() {
        // Waits 0.2 s before requesting an interstitial. OnDisable stops the coroutine by name if
        // the shop closes first.
        yield return new WaitForSeconds(0.2f);
		if (_hGoogleAds!=null) {
			_hGoogleAds.createInterstitial();
		}
		
	}
	
	void refreshLanguage()
	{
		_textShop.text = CLocalization.GetText("shop.panel_title");
	}

    public void viewCartelAvertesing()
    {
        // Random.Range(1f, 10f) is a float draw over 1–10, so the cartel shows when it lands at or
        // below 3, roughly two times in nine.
        float cartelRandom = Random.Range(1f, 10f);
        if (cartelRandom <= 3f)
        {
            ShowCartelInfoSmall(null, CLocalization.GetText("shop.cartel_eliminates_purchases_adverstising"));
        }
    }

    public void refreshLabels()
    {
		// Writes the balance and counts from the static CProfile values. For infinite lives or
		// ammo it disables the six purchase buttons of that section, and this method never enables
		// them again.
		_coinsLabel.text=CProfile.getCoins().ToString();
        
        _livesLabelTotal.text = CProfile.getMaxLives().ToString();

        // Two-digit maxima need more room. With max lives 12 the bar and total labels move to x
        // -302.6 and -291; with 5 they sit at -324.1 and -310.
        if (CProfile.getMaxLives() > 9)
        {
            _livesLabelBar.transform.localPosition = new Vector3(-302.6f, 260);
            _livesLabelTotal.transform.localPosition = new Vector3(-291, 257);
        }
        else
        {
            _livesLabelBar.transform.localPosition = new Vector3(-324.1f, 260);
            _livesLabelTotal.transform.localPosition = new Vector3(-310, 257);
        }

		// -1 is the value for which the number is hidden and the spriteInfinite object shown.
		if (CProfile.getLives() == -1) 
		{
            _livesLabel.gameObject.SetActive(false);
            _infiniteLives.SetActive(true);
            _livesLabelBar.enabled = false;
            _livesLabelTotal.enabled = false;

            // The lives panel is active only while its children are changed. Children 0–5 are the
            // buy buttons. Child 6 holds six item entries: child 3 is the price label the
            // MessageBuy_lives methods read, child 4 a sprite hidden here, and child 5 a sprite
            // shown in its place.
            PanelLives.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                PanelLives.transform.GetChild(i).GetComponent<UIButton>().enabled = false;
            }
            for (int i = 0; i < 6; i++)
            {
                PanelLives.transform.GetChild(6).transform.GetChild(i).transform.GetChild(3).GetComponent<UILabel>().enabled = false;
                PanelLives.transform.GetChild(6).transform.GetChild(i).transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                PanelLives.transform.GetChild(6).transform.GetChild(i).transform.GetChild(5).GetComponent<UISprite>().enabled = true;
            }
            PanelLives.SetActive(false);
		}
		else
		{
			_livesLabel.text=CProfile.getLives().ToString();
		}
		
		// Ammo gets the same treatment, read through KNOWAMMO; its entries follow the lives
		// layout.
		if ( CProfile.KNOWAMMO() == -1 )
		{
			_ammoLabel.gameObject.SetActive(false);
			_infiniteAmmo.SetActive(true);
			PanelAmmo.SetActive(true);
			for(int i=0;i<6;i++)
			{
				PanelAmmo.transform.GetChild(i).GetComponent<UIButton>().enabled = false;
			}
			for(int i=0;i<6;i++)
			{
				PanelAmmo.transform.GetChild(6).transform.GetChild(i).transform.GetChild(3).GetComponent<UILabel>().enabled = false;
				PanelAmmo.transform.GetChild(6).transform.GetChild(i).transform.GetChild(4).GetComponent<UISprite>().enabled = false;
				PanelAmmo.transform.GetChild(6).transform.GetChild(i).transform.GetChild(5).GetComponent<UISprite>().enabled = true;
			}
			PanelAmmo.SetActive(false);
					
		}
		else
		{
            _ammoLabel.text = CProfile.KNOWAMMO().ToString();
		}
        
    }

	public void back()
	{
		// Only usable in menu2, where Awake set menuScript. It runs the main menu's fade from the
		// shop panel to the menu panel.
		StartCoroutine(menuScript.fadePanels(menuScript.MenuShop,menuScript.MenuPanel));		
	}

	void Update()
	{
		// Polled every frame so that Escape can open the quit dialog.
		exitGame();
	}

	// <summary>
	// ------------------------------------------------------------------------------------------
	// Un vez se ha hecho la compra te devuelve a la tienda para ver todo ha ido bien
	// o no --> para restaurar las compras, mejor ponerlo en el menu principal!!
	// ------------------------------------------------------------------------------------------
	// </summary>
	public void UpdateShop()
	{
		// Unlike refreshLabels, this toggles the infinite indicators both ways, so it restores the
		// numeric counters when lives or ammo are finite again; it leaves the purchase buttons
		// alone. cartelOk calls it after every confirmation.
		_coinsLabel.text=CProfile.getCoins().ToString();
		
		if (CProfile.getLives() != -1)
		{
			_infiniteLives.SetActive(false);
			_livesLabel.enabled=true;
			_livesLabel.text=CProfile.getLives().ToString();
		}
		else
		{

			_infiniteLives.SetActive(true);
			_livesLabel.enabled=false;
			_livesLabelBar.enabled = false;
            _livesLabelTotal.enabled = false;
		}
		
		if ( CProfile.getAmmo() != -1 )
		{
			_infiniteAmmo.SetActive(false);
			_ammoLabel.enabled=true;
			_ammoLabel.text=CProfile.getAmmo().ToString();
		}
		else
		{
			_infiniteAmmo.SetActive(true);
			_ammoLabel.enabled=false;
		}
	}

    public IEnumerator buttonGameComplete()
    {
        float velocidad = 0.05f;
        // "ButtonGameComplete" must be active when the shop is enabled, since Find skips inactive
        // objects.
        TweenRotation _buyAllGame = GameObject.Find("ButtonGameComplete").GetComponent<TweenRotation>();
        _buyAllGame.duration=velocidad;
        while (true)
        {
            // Endless loop. It waits a random 10–19 whole seconds (the integer Random.Range
            // excludes 20), then rocks the button forward and back three times at 0.05 s per step,
            // and disables the tween until the next round.
            yield return new WaitForSeconds(Random.Range(10,20));
            _buyAllGame.enabled = true;
            _buyAllGame.PlayForward();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.PlayReverse();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.PlayForward();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.PlayReverse();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.PlayForward();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.PlayReverse();
            yield return new WaitForSeconds(velocidad);
            _buyAllGame.enabled = false;
        }
        
        
    }

    public void activeCartelBuyGame()
    {
        // The labels are looked up after the panel is activated because GameObject.Find ignores
        // inactive objects.
        PanelCartelBuyGame.SetActive(true);
        _labelCartelShopTitle = GameObject.Find("labelCartelShopTitle").GetComponent<UILabel>();
        _labelShop1 = GameObject.Find("labelShop1").GetComponent<UILabel>();
        _labelShop2 = GameObject.Find("labelShop2").GetComponent<UILabel>();
        _labelShop3 = GameObject.Find("labelShop3").GetComponent<UILabel>();
        _labelShop4 = GameObject.Find("labelShop4").GetComponent<UILabel>();
        _labelShop5 = GameObject.Find("labelShop5").GetComponent<UILabel>();
        _labelShop6 = GameObject.Find("labelShop6").GetComponent<UILabel>();
        _labelShop7 = GameObject.Find("labelShop7").GetComponent<UILabel>();
        _labelShop8 = GameObject.Find("labelShop8").GetComponent<UILabel>();
        _labelShop9 = GameObject.Find("labelShop9").GetComponent<UILabel>();
        _spriteOffer= GameObject.Find("spriteOffer").GetComponent<UISprite>();
        
        _labelCartelShopTitle.text = CLocalization.GetText("shop.panel_completeGame_title");
        _labelShop1.text = CLocalization.GetText("shop.panel_completeGame_label01");
        _labelShop2.text = CLocalization.GetText("shop.panel_completeGame_label02");
        _labelShop3.text = CLocalization.GetText("shop.panel_completeGame_label03");
        _labelShop4.text = CLocalization.GetText("shop.panel_completeGame_label04");
        _labelShop5.text = CLocalization.GetText("shop.panel_completeGame_label05");
        _labelShop6.text = CLocalization.GetText("shop.panel_completeGame_label06");
        _labelShop7.text = CLocalization.GetText("shop.panel_completeGame_label07");
        _labelShop8.text = CLocalization.GetText("shop.panel_completeGame_label08");
        _labelShop9.text = CLocalization.GetText("shop.panel_completeGame_label09");

        // The offer sprite is set only for English and Spanish; other languages keep the sprite it
        // already had.
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                _spriteOffer.spriteName = "offer_en";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                _spriteOffer.spriteName = "offer_es";
                break;
        }
        
    }

    public void cancelCartelBuyGame()
    {
        PanelCartelBuyGame.SetActive(false);
    }

    public void activatPanelMoreGames()
    {
        // Activated first so that Find can reach the title label under CartelMoreGames.
        PanelMoreGames.SetActive(true);
        UILabel _labelTitleMoreGames = GameObject.Find("CartelMoreGames").transform.GetChild(1).GetComponent<UILabel>();
        _labelTitleMoreGames.text = CLocalization.GetText("shop.panel_moreGame_title");
    }

    public void ExitPanelMoreGames()
    {
        PanelMoreGames.SetActive(false);
    }

	public void cartelNoVideos()
	{
        ShowCartelInfoSmall(null, CLocalization.GetText("shop.cartel_notService"));
	}

    public void activatePanelFreeMoneys()
    {
        PanelFreeMoneys.SetActive(true);
    }

    public void exitPanelFreeMoneys()
    {
        PanelFreeMoneys.SetActive(false);
    }
	//METODO PARA REGISTRARSE EN FACEBOOK
	public void SignUpFacebook()
	{
        // Starts the Facebook SDK login with the listed permissions. The result goes to
        // FBLoginCallback, which chains to the friends request and then to the app request.
        FB.Login("user_about_me, user_relationships, user_birthday, user_location", FBLoginCallback);
	}

	private void FBLoginCallback(FBResult result)
	{
		// Tests FB.IsLoggedIn rather than the result object, so any login that did not end signed
		// in lands in the else branch.
		if (FB.IsLoggedIn) 
		{
			FB.API ("/me/friends", Facebook.HttpMethod.GET, GetAllFriendsDone);
            Debug.LogError("Excepcion");
		}
		else 
		{
			Debug.Log ("FBLoginCallback: User canceled login");
		}
	}

	public void CartelInfoFacebook()
	{

	}

	private void GetAllFriendsDone(FBResult result)
	{
		// An error string ends the chain. Otherwise the friends response is only logged, and an
		// app request is sent whose result reaches LogCallback.
		if (!string.IsNullOrEmpty(result.Error))
		{
            Debug.Log(result.Error);
		} 
		else
		{
			Debug.Log (result.Text);

			Facebook.FacebookDelegate callback1 = this.LogCallback;
			FB.AppRequest ("Friend Smash is smashing! Check it out.", title: string.Empty, callback: callback1);
		}
	}

	void LogCallback(FBResult response)
	{
		if (response!=null)
		{
			// The response text is parsed with the SDK's MiniJSON into a dictionary, and the
			// entries of its "to" list are counted; four or more only logs a message. A reply that
			// is not a JSON object, or one without "to", throws at the cast or the indexer.
			Dictionary<string, object> jsonData = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
			var Inv = (IEnumerable<object>)jsonData["to"];
			int SentInvite = Inv.Count();
			
			if (SentInvite >= 4)
			{
                Debug.LogError("Premio de monedas!!");
			}
		}
	}

	public void CartelInfoMoregames()
	{
        Debug.Log("CARTELINFOMOREGAMES");
        // Both the title and the body come from localization, so the title label stays visible,
        // unlike the null-title cartels.
        ShowCartelInfoSmall(CLocalization.GetText("shop.cartel_MoreGames"), CLocalization.GetText("shop.cartel_ComingSoon"));
	}

	public void rewardVideos()
	{
        ShowCartelInfoSmall(null, CLocalization.GetText("shop.cartel_RewarsVideos"));
	}

	//METODO PARA MOSTRAR LA INFO DE LAS DIFERENTES COMPRAS
	public void activateInfoShop()
	{
		// The info panel is activated before its labels are looked up, since Find skips inactive
		// objects.
		PanelInfo.SetActive (true);
		UILabel labelTitleInfoShop = GameObject.Find("labelTitleInfo").GetComponent<UILabel>();
		UILabel labelInfoShop = GameObject.Find("labelInfo").GetComponent<UILabel>();
		
		// The first active tab marker, checked in the order money, weapons, power-ups, ammo, life,
		// world, character, selects the texts. The section methods keep exactly one marker active;
		// if none is, the labels keep their old text.
		if (MoneyEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_Coins_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_Coins");
		}
		else if (SkinEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_Weapons_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_Weapons");
		}
		else if (FreeMoneyEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_PowerUps_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_PowerUps");
		}
		else if (AmmoEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_Ammo_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_Ammo");
		}
		else if (LifeEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_Life_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_Life");
		}
        else if (WorldEnable.activeSelf)
        {
            labelTitleInfoShop.text = CLocalization.GetText("shop.cartel_Info_World_Title");
            labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_World");
        }
		else if (PlayerEnable.activeSelf)
		{
			labelTitleInfoShop.text=CLocalization.GetText("shop.cartel_Info_Character_Title");
			labelInfoShop.text = CLocalization.GetText("shop.cartel_Info_Character");
		}
	}


	//METODO PARA CERRAR LA PARTE DE INFO DE LAS COMPRAS
	public void closePanelInfo()
	{
		PanelInfo.SetActive (false);
	}

	public void closePanelInfoSmall()
	{
		PanelInfoSmall.SetActive (false);
	}


    #region Shops
    //MOSTRAR EL PANEL DE LAS COMPRAS DE DINERO
    public void MoneyActive()
    {
        // Every section method follows the same pattern. It sets the title icon and its pixel
        // size, activates one tab marker and the matching content root, and deactivates the other
        // six of each. OnEnable and cartelInsuficientMoneyOk call these methods.
        _spriteAuxiliarInfo.spriteName = "big_coin";
        _spriteAuxiliarInfo.width = 64;
        _spriteAuxiliarInfo.height = 64;
        MoneyEnable.SetActive(true);
        SkinEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(false);

        contentMoney.SetActive(true);
		contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(false);
        contentLife.SetActive(false);
        contenSkin.SetActive(false);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
    }


    //MOSTRAR EL PANEL DE LAS COMPRAS DE LAS SKINS
    public void SkinActive()
    {
        _spriteAuxiliarInfo.spriteName = "weapons";
        _spriteAuxiliarInfo.width = 75;
        _spriteAuxiliarInfo.height = 28;
        SkinEnable.SetActive(true);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(false);

        contentMoney.SetActive(false);
		contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(false);
        contentLife.SetActive(false);
        contenSkin.SetActive(true);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
    }


    //MOSTRAR EL PANEL DE LAS COMPRAS MUNICION
    public void ammoActive()
    {
        _spriteAuxiliarInfo.spriteName = "ammo01";
        _spriteAuxiliarInfo.width = 20;
        _spriteAuxiliarInfo.height = 45;
        SkinEnable.SetActive(false);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(true);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(false);

        contentMoney.SetActive(false);
		contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(true);
        contentLife.SetActive(false);
        contenSkin.SetActive(false);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
    }


    //MOSTRAR EL PANEL DE LAS COMPRAS VIDAS
    public void lifeActive()
    {
        _spriteAuxiliarInfo.spriteName = "hearts01";
        _spriteAuxiliarInfo.width = 44;
        _spriteAuxiliarInfo.height = 45;
        SkinEnable.SetActive(false);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(true);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(false);

        contentMoney.SetActive(false);
		contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(false);
        contentLife.SetActive(true);
        contenSkin.SetActive(false);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
    }


	//MOSTRAR EL PANEL DE LAS COMPRAS DE LAS TRAMPAS
	public void freeMoneyActive()
	{
        // The FreeMoneyEnable marker pairs with the power-up icon, and activateInfoShop shows the
        // power-up texts for it.
        _spriteAuxiliarInfo.spriteName = "PowerUp";
        _spriteAuxiliarInfo.width = 57;
        _spriteAuxiliarInfo.height = 48;
        SkinEnable.SetActive(false);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(true);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(false);			
        
		contentMoney.SetActive(false);
		contentFreeMoney.SetActive(true);
        contentAmmo.SetActive(false);
        contentLife.SetActive(false);
        contenSkin.SetActive(false);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
    }

    //MOSTRAR EL PANEL DE LAS COMPRAS DE MUNDOS
    public void worldActive()
    {
        _spriteAuxiliarInfo.spriteName = "world";
        _spriteAuxiliarInfo.width = 44;
        _spriteAuxiliarInfo.height = 45;
        SkinEnable.SetActive(false);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(true);
        PlayerEnable.SetActive(false);

        contentMoney.SetActive(false);
		contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(false);
        contentLife.SetActive(false);
        contenSkin.SetActive(false);
        contentWorld.SetActive(true);
        contentPlayer.SetActive(false);
    }

    //MOSTRA EL PANEL DE LAS COMPRAS DE PERSONAJE
    public void playerActive()
    {
        // The character section is the one the player is sent back to after the code-14 purchase
        // when not coming from character selection, through PanelPlayer.
        _spriteAuxiliarInfo.spriteName = "galeria";
        _spriteAuxiliarInfo.width = 35;
        _spriteAuxiliarInfo.height = 58;
        SkinEnable.SetActive(false);
        MoneyEnable.SetActive(false);
        AmmoEnable.SetActive(false);
        LifeEnable.SetActive(false);
        FreeMoneyEnable.SetActive(false);
        WorldEnable.SetActive(false);
        PlayerEnable.SetActive(true);

        contentMoney.SetActive(false);
        contentFreeMoney.SetActive(false);
        contentAmmo.SetActive(false);
        contentLife.SetActive(false);
        contenSkin.SetActive(false);
        contentWorld.SetActive(false);
        contentPlayer.SetActive(false);
        contentPlayer.SetActive(true);
    }	
    #endregion

    #region MessageBuy
    public void MessageBuy_worldForest()
    {
        // Code 1 comes with the forest island icon. There is no balance check, and cartelOk has no
        // purchase for code 1.
        numBuy = 1;
        spriteName = "island_forest";
        width = 109;
		height=94;
        // buyTarget is set only for English and Spanish. In other languages it keeps its previous
        // value, and showMessage writes no question for them either.
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "WORLD 2";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "MUNDO 2";
                break;
        }
        showMessage();
    }

    //--1--
    public void MessageBuy_lives1()
    {
        
        // The balance is parsed back from the money label, which refreshLabels and UpdateShop fill
        // from CProfile.getCoins, and the price from the first lives entry's label. int.Parse
        // throws FormatException on text that is not a plain integer, and Find needs PanelLife to
        // be active.
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heart1Coins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(0).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heart1Coins;
        if (int.Parse(coins) < int.Parse(heart1Coins))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        // The code is only recorded here. The purchase happens when the player confirms and
        // cartelOk passes numBuy to the billing script.
        numBuy = 2;
        spriteName = "hearts01";
        width = 75;
		height=76;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "1 LIFE";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "1 VIDA";
                break;
        }
        showMessage();
    }

    //--2--
    public void MessageBuy_lives2()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heart3Coins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(1).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heart3Coins;
        // Remove(1, 1) drops the character at index 1 before parsing, so the label must carry a
        // separator there; "1.500", for example, compares as 1500.
        if (int.Parse(coins) < int.Parse(heart3Coins.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 3;
        spriteName = "hearts02";
        width = 124;
		height=90;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "3 LIVES";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "3 VIDAS";
                break;
        }
        showMessage();
    }
	
	//--3--
    public void MessageBuy_lives3()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heart6Coins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(2).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heart6Coins;
        if (int.Parse(coins) < int.Parse(heart6Coins.Remove(1, 1)))
        {
            // Builds the insufficient-coins popup inline, using the same labels and texts as
            // ShowInufficientMoneyPanel.
            PanelInsufficientMoneys.SetActive(true);
            UILabel _labelTitle = GameObject.Find("CartelNoMoney").transform.GetChild(1).GetComponent<UILabel>();
            UILabel _labelDescription = GameObject.Find("CartelNoMoney").transform.GetChild(2).GetComponent<UILabel>();
            _labelTitle.text = CLocalization.GetText("shop.cartel_insufficient_Coins");
            _labelDescription.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
            return;
        }
        numBuy = 4;
        spriteName = "hearts03";
        width = 93;
		height=100;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "6 LIVES";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "6 VIDAS";
                break;
        }
        showMessage();
    }

    //--4--
    public void MessageBuy_lives4()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heartInfiniteCoins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(3).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heartInfiniteCoins;
        if (int.Parse(coins) < int.Parse(heartInfiniteCoins.Remove(1, 1)))
        {
            PanelInsufficientMoneys.SetActive(true);
            UILabel _labelTitle = GameObject.Find("CartelNoMoney").transform.GetChild(1).GetComponent<UILabel>();
            UILabel _labelDescription = GameObject.Find("CartelNoMoney").transform.GetChild(2).GetComponent<UILabel>();
            _labelTitle.text = CLocalization.GetText("shop.cartel_insufficient_Coins");
            _labelDescription.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
            return;
        }
        numBuy = 5;
        spriteName = "hearts04";
        width = 87;
		height=88;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "INFINITE LIVES";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "VIDAS INFINITAS";
                break;
        }
        showMessage();
    }

    public void MessageBuy_lives5()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heart6Coins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(4).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heart6Coins;
        // Here index 2 is removed, which fits a five-digit price such as "15.000", compared as
        // 15000.
        if (int.Parse(coins) < int.Parse(heart6Coins.Remove(2, 1)))
        {
            PanelInsufficientMoneys.SetActive(true);
            UILabel _labelTitle = GameObject.Find("CartelNoMoney").transform.GetChild(1).GetComponent<UILabel>();
            UILabel _labelDescription = GameObject.Find("CartelNoMoney").transform.GetChild(2).GetComponent<UILabel>();
            _labelTitle.text = CLocalization.GetText("shop.cartel_insufficient_Coins");
            _labelDescription.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
            return;
        }
        // Only the price is updated. spriteName, width and height stay as the last MessageBuy call
        // left them, and showMessage shows that icon.
        numBuy = 6;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "70 LIVES";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "70 VIDAS";
                break;
        }
        showMessage();
    }

    public void MessageBuy_lives6()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string heartInfiniteCoins = GameObject.Find("PanelLife").transform.GetChild(6).transform.GetChild(5).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = heartInfiniteCoins;
        if (int.Parse(coins) < int.Parse(heartInfiniteCoins.Remove(2, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 7;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "INFINITE LIVES";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "VIDAS INFINITAS";
                break;
        }
		
        showMessage();
    }
	
    //--5--
    public void MessageBuy_ammo1()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo3Coins = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(0).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo3Coins;
        // This price is parsed as shown, with no separator removed, so the label must hold plain
        // digits.
        if (int.Parse(coins) < int.Parse(ammo3Coins))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 8;
        _labelConfirmShop.text = "556";
        spriteName = "ammo01";
        width = 23;
		height=76;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "300 BULLETS";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "300 BALAS";
                break;
        }
        showMessage();
    }
	
	//--6--
    public void MessageBuy_ammo2()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo6Coins = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(1).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo6Coins;
        // Same separator handling as the larger lives prices: index 1 is dropped before comparing.
        if (int.Parse(coins) < int.Parse(ammo6Coins.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 9;
        _labelConfirmShop.text = "1111";
        spriteName = "ammo02";
        width = 40;
		height=90;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "1000 BULLETS";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "1000 BALAS";
                break;
        }
        showMessage();
    }

    //--7--
    public void MessageBuy_ammo3()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo9Coins = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(2).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo9Coins;
        if (int.Parse(coins) < int.Parse(ammo9Coins.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 10;
        spriteName = "ammo03";
        width = 43;
		height=87;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "1500 BULLETS";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "1500 BALAS";
                break;
        }
        showMessage();
    }
	
	//--8--
    public void MessageBuy_ammo4()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo12Coins = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(3).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo12Coins;
        if (int.Parse(coins) < int.Parse(ammo12Coins.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 11;
        spriteName = "ammo04";
        width = 60;
		height=95;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "3000 BULLETS";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "3000 BALAS";
                break;
        }
        showMessage();
    }

    //--9--
    public void MessageBuy_ammo5()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo15Coins = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(4).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo15Coins;
        if (int.Parse(coins) < int.Parse(ammo15Coins.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;

        }
        numBuy = 12;
        spriteName = "ammo05";
        width = 80;
		height=100;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "6000 BULLETS";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "6000 BALAS";
                break;
        }
        showMessage();
    }
	
	public void MessageBuy_ammo6()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        string ammo999 = GameObject.Find("PanelAmmo").transform.GetChild(6).transform.GetChild(5).transform.GetChild(3).GetComponent<UILabel>().text;
        objectPrice = ammo999;
        // Code 13 is the ammo item after which cartelOk reactivates PanelAmmo.
        if (int.Parse(coins) < int.Parse(ammo999.Remove(1, 1)))
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 13;
        spriteName = "ammo06";
        width = 78;
		height=98;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "INFINITE AMMO";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "MUNICIÓN INFINITA";
                break;
        }
        showMessage();
    }
	//--10--
	public void MessageBuy_Lyda()
    {
        string coins = GameObject.Find("labelMoney").GetComponent<UILabel>().text;
        // The price comes from the Inspector field rather than a label, so no separator handling
        // applies. Its icon lives in the player atlas, which showMessage selects by this sprite
        // name.
        string priceLyda = lydaPrice.ToString();
        objectPrice = priceLyda;
        if (int.Parse(coins) < lydaPrice)
        {
            ShowInufficientMoneyPanel();
            return;
        }
        numBuy = 14;
        spriteName = "select_lyda_blue";
        width = 59;
		height=94;
        buyTarget = "LYDA";
        showMessage();
    }

    //--11--
    public void MessageBuy_FullGame()
    {
        // There is no balance check, and no price, icon or size is set; the cartel reuses the last
        // values. cartelOk hands code 15 to the billing script.
        numBuy = 15;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                buyTarget = "THE FULL GAME";
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                buyTarget = "EL JUEGO COMPLETO";
                break;
        }
        showMessage();
    }

    private void showMessage()
    {   
        // Only the character icon lives in the player atlas; every other item uses the menu atlas.
        if (spriteName == "select_lyda_blue")
        {
            _spriteConfirmShop.atlas = _AtlasPlayer;
        }
        else
        {
            _spriteConfirmShop.atlas = _AtlasMenu;
        }
        _spriteConfirmShop.spriteName = spriteName;
        _spriteConfirmShop.width = width;
        _spriteConfirmShop.height = height;
        _cartelShop.SetActive(true);
        // CartelShop is looked up after _cartelShop is activated, because Find skips inactive
        // objects. Its child 6 shows the price text and child 1 the question.
        UILabel _coins = GameObject.Find("CartelShop").transform.GetChild(6).GetComponent<UILabel>();
        _coins.text = objectPrice;
        switch (_hProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                string s = "BUY " + buyTarget + "?";
                _cartelShop.transform.GetChild(1).GetComponent<UILabel>().text = s;
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                string s2 = "¿COMPRAR " + buyTarget + "?";
                _cartelShop.transform.GetChild(1).GetComponent<UILabel>().text = s2;
                break;
        }
    }

    //MENSAJE PARA CANCELAR COMPRA
    public void cartelBack()
    {
        //MirarSiFromCharacters
        if (fromCharacter)
        {
            // When the shop was opened from character selection, cancelling closes the whole shop,
            // returns there and consumes the flag. Otherwise only the cartel closes.
            fromCharacter = false;
            PanelShop.SetActive(false);
            _cartelShop.SetActive(false);
            activateSelectCharacters.SetActive(true);
            buyTarget = string.Empty;
            return;
        }
        _cartelShop.SetActive(false);
        buyTarget = string.Empty;
    }

    //MENSAJE PARA ACEPTAR LA COMPRA
    public void cartelOk()
    {   
        // Dispatches the code stored by the last MessageBuy or GetOtherGames call.
        switch (numBuy)
        {
            
            case 2:
                billingScript.purchase_lives1();
                // The check short-circuits when neither panel is found, so _hHud is touched only
                // while a continue or score panel is active; in that case the HUD click guard is
                // re-enabled.
                if (GameObject.Find("PanelContinue") != null || GameObject.Find("PanelScore") != null)
                    _hHud.setClickOnce(true);
                break;
            case 3:
                billingScript.purchase_lives2();
                if (GameObject.Find("PanelContinue") != null ||
                    GameObject.Find("PanelScore") != null)
                    _hHud.setClickOnce(true);
                break;
            case 4:
                billingScript.purchase_lives3();
                if (GameObject.Find("PanelContinue") != null ||
                    GameObject.Find("PanelScore") != null)
                    _hHud.setClickOnce(true);
                break;
            case 5:
                billingScript.purchase_lives4();
                PanelLives.SetActive(true);
                if (GameObject.Find("PanelContinue") != null ||
                    GameObject.Find("PanelScore") != null)
                    _hHud.setClickOnce(true);
                break;
            case 6:
                billingScript.purchase_lives5();
                break;
			case 7:
                billingScript.purchase_lives6();
                break;
            case 8:
                billingScript.purchase_ammo1();
                break;
            case 9:
                billingScript.purchase_ammo2();
                break;
            case 10:
                billingScript.purchase_ammo3();
                break;
            case 11:
                billingScript.purchase_ammo4();
                break;
            case 12:
                billingScript.purchase_ammo5();
                break;
            case 13:
                billingScript.purchase_ammo6();
                PanelAmmo.SetActive(true);
                break;
            case 1:
                break;
			case 14:
                billingScript.purchase_lyda();
                // A confirmed character purchase consumes the fromCharacter flag and returns to
                // selection. Otherwise it shows the player panel.
                if (fromCharacter){
                    fromCharacter = false;
                    PanelShop.SetActive(false);
                    activateSelectCharacters.SetActive(true);
                }else{
				    PanelPlayer.SetActive(true);                
                }
                break;
            case 15:
                billingScript.purchase_FullGame();
                break;
			case 16:
				// The first slot of the checked-games array records whether the reward was
				// claimed. Only while it is 0 are coinsToWin (50) coins added, the array written
				// back, the profile saved and the labels refreshed. The external store page opens
				// in every case.
				if (CProfile.getCheckedGames()[0] == 0)
				{
					int[] array = CProfile.getCheckedGames();
					array [0] = 1;
					CProfile.setCheckedGames (array);
					CProfile.addCoins (coinsToWin);
					
                    CDataManager.instance().saveProfile(CDataManager.profileSave);
                    refreshLabels();
				}
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaltalia.gumrun");
				game1Checked = true;
				break;

        }
        _cartelShop.SetActive(false);
        _livesLabel.text = CProfile.getLives().ToString();
        // Inside a story level reached from the continue panel, a lives purchase (codes 2–5,
        // through numBuy>1 && numBuy<6) that leaves a nonzero count reloads the level through
        // PanelLoad. For example, numBuy 3 reloads, while numBuy 6 does not.
        if (CurrentLevel != "menu2")
        {
            switch (_hProfile.getMode())
            {
                case CProfile.MODE.STORY_MODE:
                    if (_hHud.fromPanelContinue && 
                        CProfile.getLives() != 0 &&
                        numBuy>1 &&
                        numBuy<6)
                        StartCoroutine(PanelLoad());
                    break;
                case CProfile.MODE.SURVIVAL_MODE:
                    break;                
            }			
        }

        UpdateShop();
    }


    #region COloadLevel
    //LOAD LEVEL
    //LOCALIZAR EL LEVEL Y CARGARLO
    private IEnumerator PanelLoad()
    {
        
        //GENERAR PANEL LOAD
        showPanelLoad();

        //LOCALIZAR EL WORLD Y LEVEL PARA EL DRAG DE LA VENTANA LOAD
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        // Children 2 and 3 of PanelLoading are the world and level sprites; only the level sprite
        // changes here.
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();

        //COMPROBAR EL MODO
        switch (_hProfile.getMode())
        {
            case CProfile.MODE.STORY_MODE:
                //SPRITE DEL LEVEL
                level.enabled = true;
                // The last character of the scene name picks the level badge: a name ending in "3"
                // gives lvl3, and one ending in "9" gives the boss badge; other endings keep the
                // current sprite. The current scene is then reloaded at once, while the survival
                // branch first waits two seconds.
                switch (CurrentLevel.Substring(CurrentLevel.Length - 1))
                {
                    case "1":
                        level.spriteName = "lvl1";
                        break;
                    case "2":
                        level.spriteName = "lvl2";
                        break;
                    case "3":
                        level.spriteName = "lvl3";
                        break;
                    case "4":
                        level.spriteName = "lvl4";
                        break;
                    case "5":
                        level.spriteName = "lvl5";
                        break;
                    case "6":
                        level.spriteName = "lvl6";
                        break;
                    case "7":
                        level.spriteName = "lvl7";
                        break;
                    case "8":
                        level.spriteName = "lvl8";
                        break;
                    case "9":
                        level.spriteName = "lvl_boss";
                        break;
                }
                Application.LoadLevel(Application.loadedLevel);
                break;
            default:
                switch (_hProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        level.spriteName = "survival_en";
                        level.width = 400;
                        level.height = 82;
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        level.spriteName = "survival_es";
                        level.width = 400;
                        level.height = 82;
                        break;
                }

                //LANZARLEVEL
                yield return new WaitForSeconds(2f);
                Application.LoadLevel(Application.loadedLevel);
                break;
        }
        
    }
    #endregion

    // PANEL SI NO TIENES ENOUGH COINS
    public void cartelInsuficientMoneyOk()
    {
        // Accepting the no-coins popup switches to the money section, where coins are sold.
        PanelInsufficientMoneys.SetActive(false);
		MoneyActive ();
    }

    public void carteInsuficientMoneyNO()
    {
        PanelInsufficientMoneys.SetActive(false);
    }

	public void GetOtherGames()
	{
		// Sets code 16 and writes the reward message straight into the cartel instead of calling
		// showMessage, so the icon and price labels stay unchanged.
		buyTarget = "FREE COINS";
        numBuy=16;
        			
		switch (_hProfile.getLanguage())
		{
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			string s = "TRY THESE GAMES AND WIN "+coinsToWin+" COINS!";
			_cartelShop.SetActive(true);
			_cartelShop.transform.GetChild(1).GetComponent<UILabel>().text = s;			
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			string s2 = "¡PRUEBA ESTOS JUEGOS Y GANA "+coinsToWin+" MONEDAS!";
			_cartelShop.SetActive(true);
			_cartelShop.transform.GetChild(1).GetComponent<UILabel>().text = s2;			
			break;
		}
		
	}

	public void watchVideoAds()
	{
		Unity_Ads.showVideoCoins ();
	}

    public void restorePurchases()
    {
        billingScript.restore_purchases();
    }

    #endregion

    #region Pause

    //METODO PARA QUITAR EL PANEL DE PAUSE
    public void unpauseMenu()
    {

        // When the shop was opened from the continue panel, resuming only closes the shop and
        // clears that flag. The pause fade and level resume below are skipped.
        if (_hHud.fromPanelContinue)
        {
            _hHud.fromPanelContinue = false;
            PanelShop.SetActive(false);
            _hHud.setClickOnce(true);
            return;
        }

        // Restores the controls that the pause disabled before the level state returns to resume.
        _hInputManager.setActiveRightJoystick(true);
        _hInputManager.setActiveLeftJoystick(true);

        //-----quitar los titles
        //TWEEN TRANSPARENCIA
        _hHud.buttonPause.enabled = true;

        _hHud.refreshLivesLabel();

        _hHud.hidePauseMenu();

        // Alpha is forced to 1 before the 0.3 s tween to 0, and hidePauseMenu deactivates the
        // panel after the same 0.3 s, so the fade finishes before the object disappears.
        panelPause.GetComponent<UIPanel>().alpha = 1.0f;

        StartCoroutine(hidePauseMenu(0.3f));

        TweenAlpha.Begin(panelPause, 0.3f, 0.0f);
        //----    

        hLevelManager.setState(CLevelManager.STATES.STATE_RESUME);


        //MONEDAS
        GameObject.Find("labelCoinsHud").GetComponent<UILabel>().text = CProfile.getCoins() + "";

        //VIDAS y AMMO

        if (CProfile.getLives() != -1)
        {
            // HUD counters are found by full path. For -1 the number (child 0) is hidden and child
            // 1, the infinite marker, is shown.
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/RetriesLives").transform.GetChild(0).GetComponent<UILabel>().text = CProfile.getLives() + "";
        }
        else
        {
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/RetriesLives").transform.GetChild(0).gameObject.SetActive(false);
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/RetriesLives").transform.GetChild(1).gameObject.SetActive(true);
        }

        if (CProfile.getAmmo() != -1)
        {
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/Ammo").transform.GetChild(0).GetComponent<UILabel>().text = CProfile.getAmmo() + "";
        }
        else
        {
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/Ammo").transform.GetChild(0).gameObject.SetActive(false);
            GameObject.Find("Hud/CameraHud/MainPanel/PanelMainMenu/Ammo").transform.GetChild(1).gameObject.SetActive(true);
        }
        
    }


    #region 1
    //MANDAR AL MENU PRINCIPLA CUANDO esta en el panel de pause
    public void loadMenu()
    {
        // Leaving charges one life only for positive counts, so -1 and 0 stay unchanged; a death
        // is recorded in the same case.
        if (CProfile.getLives() > 0)
        {
            CProfile.addLives(-1);
            _hProfile.addDeath();
        }
        // Pauses the level's music and starts the load. COloadMenu waits 0.5 s before showing the
        // loading panel.
        StartCoroutine(_soundManager.pauseSoundMusic(hLevelManager.getMusicLevel()));
        StartCoroutine(COloadMenu());
    }

    private IEnumerator COloadMenu()
    {
        yield return new WaitForSeconds(0.5f);
        //SACAR WINDOWLOAD
        showPanelLoad();

        // For non-purchasers, a Random.Range(1, 100) result above 80 (81–99, 19 of 99 values)
        // plays a video before leaving.
        if (!CProfile.getHasPurchased() && 80 < Random.Range(1,100))
        {
            Unity_Ads.showVideo();
        }

        //QUITAR VENTANA LOAD
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
        // The loading panel's world and level badges are hidden, since the menu is not a level.
        level.enabled = false;
        world.enabled = false;
        
        // The profile is saved through the data manager, and through ParseManager when an instance
        // exists, before menu2 is loaded.
        _dataManager.saveProfile(CDataManager.profileSave);

        if (ParseManager.Instance != null)
        {
            ParseManager.Instance.saveGame();
        }
        

        //LANZARLEVEL
        Application.LoadLevel("menu2");
    }
    #endregion

    public IEnumerator hidePauseMenu(float fadeVelocity)
    {
        // The delay matches the fade length passed by unpauseMenu, so the panel is deactivated
        // after it has faded out.
        yield return new WaitForSeconds(fadeVelocity);	
        panelPause.SetActive(false);
    }

    #region RESTART
    //METODO PARA RESTART
    public void restartLevel()
    {
        //si no esta en TODAS
        if (CProfile.getLives() != -1)
        {
            // A finite count of 1 or less blocks the restart outright, matching panelRestart,
            // which shows the no-lives cartel at exactly 1; above that, one life is spent. With -1
            // the restart costs nothing.
            if (CProfile.getLives() <= 1)
                return;
            CProfile.addLives(-1);
            _hProfile.addDeath();
        }

        StartCoroutine(_soundManager.pauseSoundMusic(hLevelManager.getMusicLevel()));
        StartCoroutine(CORestartLevel());

    }

    private IEnumerator CORestartLevel()
    {
        yield return new WaitForSeconds(0.5f);
        //SACAR WINDOWLOAD
        showPanelLoad();
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();

        //COMPROBAR EL MODO
        switch (_hProfile.getMode())
        {
            case CProfile.MODE.STORY_MODE:
                level.enabled = true;
                // Same level-badge choice as PanelLoad, from the last character of the scene name.
                switch (CurrentLevel.Substring(CurrentLevel.Length - 1))
                {
                    case "1":
                        level.spriteName = "lvl1";
                        break;
                    case "2":
                        level.spriteName = "lvl2";
                        break;
                    case "3":
                        level.spriteName = "lvl3";
                        break;
                    case "4":
                        level.spriteName = "lvl4";
                        break;
                    case "5":
                        level.spriteName = "lvl5";
                        break;
					case "6":
						level.spriteName = "lvl6";
						break;
					case "7":
						level.spriteName = "lvl7";
						break;
					case "8":
						level.spriteName = "lvl8";
						break;
                    case "9":
                        level.spriteName = "lvl_boss";
                        break;
                }
                break;
            default:
                switch (_hProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        level.spriteName = "survival_en";
                        level.width = 400;
                        level.height = 82;
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        level.spriteName = "survival_es";
                        level.width = 400;
                        level.height = 82;
                        break;
                }
                break;
        }

        // Characters 4–6 of the scene name pick the world badge. "Gra" sets the cemetery island
        // per language, while "For" and "Cas" keep the current one. Substring throws
        // ArgumentOutOfRangeException for names shorter than seven characters.
        switch (CurrentLevel.Substring(4, 3))
        {
            case "Gra":
                switch (_hProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        world.spriteName = "island_cemetery";
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        world.spriteName = "island_cemetery_es";
                        break;
                }
                
                break;
            case "For":
                break;
            case "Cas":
                break;
        }

        // The badges stay visible for a second; then ParseManager saves, when present, and the
        // same scene is loaded by name.
        yield return new WaitForSeconds(1f);

        //Guardar prefs
        if (ParseManager.Instance != null)
        {
            ParseManager.Instance.saveGame();
        }
        //LANZARLEVEL
        Application.LoadLevel(CurrentLevel);
    }
    #endregion
    #endregion

    #region ExitGame
    //SALIR A HOME LO QUE VIENE SIENDO SALIR DEL JUEGO A PARTIR DEL ESC
    public void exitGame()
    {
        // In a level, the quit dialog needs the Escape press, no CartelExitHud (Unity's null check
        // also treats a destroyed object as missing) and the input manager's no-escape timer at or
        // below 0. The lost-life line appears unless lives are -1. In the menu, any Escape opens
        // the dialog with no warning.
        if (CurrentLevel != "menu2")
        {
            if (
                Input.GetKeyDown(KeyCode.Escape)
                && !cartelExitHud
                && _hInputManager.getTimeNoEscape() <= 0
                )
            {
                PanelExit.SetActive(true);
                UILabel labelExitText = PanelExit.transform.GetChild(1).GetComponent<UILabel>();
                UILabel labelExitDeath = PanelExit.transform.GetChild(2).GetComponent<UILabel>();

                labelExitText.text = CLocalization.GetText("generic.exit_game");
                if (CProfile.getLives() != -1)
                {
                    labelExitDeath.text = CLocalization.GetText("shop.cartel_Lost_Live");
                }
                else
                {
                    labelExitDeath.text = string.Empty;
                }
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {

                PanelExit.SetActive(true);
                UILabel labelExitText = PanelExit.transform.GetChild(1).GetComponent<UILabel>();
                UILabel labelExitDeath = PanelExit.transform.GetChild(2).GetComponent<UILabel>();

                labelExitText.text = CLocalization.GetText("generic.exit_game");
                labelExitDeath.text = string.Empty;
            }
        }
    }
    //METODO PARA DARLE A QUE SI SALGO DEL JUEGO
    public void exitGameYes()
    {
        Application.Quit();
    }
    //METODO PARA DARLE A QUE NO SALGO DEL JUEGO
    public void exitGameNo()
    {
        //DESACTIVO LA VENTANA
        PanelExit.SetActive(false);
        // Only levels have an input manager, so the exit flag is reset only there.
        if (CurrentLevel != "menu2")
        {
            //Desactivamos el boolean para que el juego pueda volver a entrar en el panel de exit.

            _hInputManager.setActiveExit(false);
        }
    }
    #endregion

    #region ExitMenu
    //PANEL GAME TO SALIR AL LEVEL CORRESPONDIENTE
    public void panelExit()
    {
        //SACO EL PANEL EXIT
        goPanelExit.SetActive(true);
        // The labels are found after goPanelExit is active. The lost-life warning appears only for
        // 1 or more lives outside the continue flow; -1, 0 and the continue case show none, in
        // line with loadMenu charging only positive counts.
        UILabel labelExitText = GameObject.Find("PanelExitConfirm").transform.GetChild(1).GetComponent<UILabel>();
        UILabel labelExitDeath = GameObject.Find("PanelExitConfirm").transform.GetChild(2).GetComponent<UILabel>();
        labelExitText.text = CLocalization.GetText("generic.exit_to_menu");
        if (CProfile.getLives() < 1 || _hHud.fromPanelContinue)
        {
            labelExitDeath.text = string.Empty;
        }
        else
        {
            labelExitDeath.text = CLocalization.GetText("shop.cartel_Lost_Live");
        }
    }
    

    public void disablePanelExitSure()
    {
        goPanelExit.SetActive(false);
        
    }
    #endregion


    #region ReStart
    //PANEL GAME RESTART
    public void panelRestart()
    {
        //SACO EL PANEL RESTART LEVEL
        goPanelRestart.SetActive(true);
        // With exactly one life left, the restart dialog is swapped for the no-lives cartel, since
        // restartLevel refuses at 1 or below. Spanish text is moved to y 109.68, and the warning
        // shows for every finite count.
        UILabel labelExitText = GameObject.Find("PanelRestartConfirm").transform.GetChild(3).GetComponent<UILabel>();
        UILabel labelExitDeath = GameObject.Find("PanelRestartConfirm").transform.GetChild(4).GetComponent<UILabel>();
        if (CProfile.getLives() == 1)
        {
            goPanelRestart.SetActive(false);
            PanelNoLives.SetActive(true);
            UILabel labelExitText2 = GameObject.Find("CartelNoLives").transform.GetChild(1).GetComponent<UILabel>();
            UILabel labelExitText3 = GameObject.Find("CartelNoLives").transform.GetChild(2).GetComponent<UILabel>();
            UILabel labelRestart = GameObject.Find("CartelNoLives").transform.GetChild(6).GetComponent<UILabel>();
            labelExitText2.text = CLocalization.GetText("shop.cartel_Restart_NoLives01");
            labelExitText3.text = CLocalization.GetText("shop.cartel_Restart_NoLives02");
            labelRestart.text = CLocalization.GetText("shop.cartel_Restart_NoLives03");
        }
        else
        {
            switch (_hProfile.getLanguage())
            {
                case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                    break;
                case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                    labelExitText.transform.localPosition = new Vector3(0, 109.68f, 0);
                    break;
            }
            labelExitText.text = CLocalization.GetText("shop.cartel_Restart_Level");

            if (CProfile.getLives() != -1)
            {
                labelExitDeath.text = CLocalization.GetText("shop.cartel_Lost_Live");
            }
            else
            {
                labelExitDeath.text = string.Empty;
            }
        }
    }
    #endregion

    public void ShowInufficientMoneyPanel()
    {
        // The popup is activated first so that Find can reach CartelNoMoney's title (child 1) and
        // description (child 2).
        PanelInsufficientMoneys.SetActive(true);
        UILabel _labelTitle = GameObject.Find("CartelNoMoney").transform.GetChild(1).GetComponent<UILabel>();
        UILabel _labelDescription = GameObject.Find("CartelNoMoney").transform.GetChild(2).GetComponent<UILabel>();
        _labelTitle.text = CLocalization.GetText("shop.cartel_insufficient_Coins");
        _labelDescription.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
    }

    public void panelNoLivesYes()
    {
        // Brings the pause panel back and opens the lives panel so the player can buy lives,
        // hiding the money, ammo, more-games and player panels.
        panelPause.SetActive(true);
        PanelNoLives.SetActive(false);
        LifeEnable.SetActive(true);
		MoneyEnable.SetActive(false);
		PanelMoney.SetActive(false);
        PanelLives.SetActive(true);

        PanelAmmo.SetActive(false);
        PanelMoreGames.SetActive(false);
        PanelPlayer.SetActive(false);
    }

    public void panelNoLivesNo()
    {
        if (_hProfile.getMode() == CProfile.MODE.SURVIVAL_MODE)
        {
            PanelNoLives.SetActive(false);
        }
        else
        {
            PanelNoLives.SetActive(false);
        }
    }

    public void disablePanelRestartSure()
    {
        goPanelRestart.SetActive(false);
    }


    public void showPanelLoad()
    {
        // Places the loading panel at the world origin and activates it. PanelLoad, COloadMenu and
        // CORestartLevel call this before they look up PanelLoading.
        panelLoad.transform.position = Vector3.zero;
        panelLoad.SetActive(true);

    }
    public void setFromCharacters(bool from)
    {        
        // The caller sets this to true before opening the shop from character selection. OnEnable
        // then skips the random cartel, and cartelBack or a confirmed character purchase clears it
        // and returns to selection.
        fromCharacter = from;
    }
}
