/*
 * Runs the character-select menu. Each frame it reads the horizontal scroll position to decide
 * whether Uriel or Lyda is in focus, updates the indicators and the colour buttons, and changes
 * the hero type in the shared CProfile when the focused character changes. When the panel is
 * enabled it applies the saved colour, syncs survival scores with LeaderboardsVampire, and shows
 * Lyda as locked or purchased. Button handlers send the player to the shop, the info panel, the
 * exit prompt, or the next menu through MainMenu2.fadePanels. All state lives in the profile and
 * the scene objects; this component only reflects and edits it.
 */
using UnityEngine;

public class MenuCharacter2 : MonoBehaviour 
{
	//////////////
	//PUBLIC VARS
	public GameObject PanelExit;
	public GameObject PanelBuyConfirm;
	public GameObject PanelNoMoney;
	public GameObject PanelInfo;
	public GameObject PanelPowerUps;
    private MainMenu2 menuScript;

	public Transform[] _indicatorCharacter;
	public Transform _scrollViewCharacter;
    private float _characterPosition;
	private GameObject _buttonBuyLyda;
	private CProfile goProfile;
    private CSoundManager _soundManager;
    public UIAtlas playerAtlas;
	public MenuShop2 _scriptShop;

	public UILabel labelCurrentLevelPosition;
	public UILabel CurrentLevelCount;
	public GameObject levelBarPosition;

	public GameObject[] scrollElements;
	private float screenCenterX;

	private UIButton _buttonUriel, _buttonLyda;
	private UISprite _buttonRed, _buttonBlue, _buttonYellow, _buttonGreen;
	public GameObject _tabPlayers;
	public GameObject _panelPlayers;
	private UILabel _labelSelectPlayers;
	private UILabel _labelBuyLyda;

	public bool fromCharacters;
	public GameObject expLyda;

	//PRIVATE VARS
    private int _soundDrag = 4;
	/// <summary>
	/// Set to 1 or 2 in Update but never read in this class.
	/// </summary>
	private int CharacterSelect;

    /// <summary>
    /// The setter acts only when the value changes, so dragging within one character's zone does
    /// not replay the sound. A change to 0 selects Uriel, 1 selects Lyda, and 2 (Lyda locked) only
    /// plays the drag sound.
    /// </summary>
    public int soundDrag
    {
        set
        {
            //ON CHANGED VALUE
            if (value != _soundDrag)
            {
				_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_DRAG,transform.position,goProfile.getSoundVol());
				if(value == 0)
				{
					selectUriel();
				}else if(value == 1)
				{
					selectLyda();
				}
            }

            // The new value is stored after the comparison, even when it did not change, so the
            // next frame compares against it.
            _soundDrag = value;
        }
        get
        {
            return _soundDrag;
        }
    }
	
	///////////////////////////////////// 
	// FUNCTIONS    
	void Awake()
	{
		//GET PROFILE FROM INSPECTOR
		goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        // Components are looked up by scene object name. If any of these objects is missing or
        // renamed, Awake fails with a null reference.
        _soundManager = CGameManager.instanceSoundManager();
        menuScript = GameObject.Find("UI Root").GetComponent<MainMenu2>();
		_buttonBuyLyda = GameObject.Find("ButtonBuyLyda");
		_labelSelectPlayers = GameObject.Find("LabelSelectPlayers").GetComponent<UILabel>();
		_labelBuyLyda = GameObject.Find("ButtonBuyLyda").GetComponent<UILabel>();
		// The world X of the scroll view, captured once, is the centre that MainMenu2.scrollAspect
		// uses to style the scroll elements.
		screenCenterX = _scrollViewCharacter.position.x;
		
		//TO SHOW COLORS IN MENU
		_buttonRed = GameObject.Find("ButtonRed").GetComponent<UISprite>();
		_buttonBlue = GameObject.Find("ButtonBlue").GetComponent<UISprite>();
		_buttonYellow = GameObject.Find("ButtonYellow").GetComponent<UISprite>();
		_buttonGreen = GameObject.Find("ButtonGreen").GetComponent<UISprite>();
		// Both character buttons are found by child index under MenuCharacters (child 7, then 1,
		// then 0, then 0 for Uriel or 1 for Lyda). Reordering that hierarchy changes which button
		// these fields hold. The setColor methods use the same paths.
		_buttonUriel = GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<UIButton>();
		_buttonLyda = GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<UIButton>();

		// A duration of 0 hides the buy-Lyda button at once, before any frame is drawn.
		TweenAlpha.Begin(_buttonBuyLyda, 0, 0);
	}
	
	/// <summary>
	/// Call order matters. indicatorCharacter refreshes _characterPosition and the indicator
	/// sprites first, and the colour-button check below reads the indicator sprite it just set.
	/// </summary>
	void Update () 
	{
		indicatorCharacter();
		exitGame();
		UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
		
		_characterPosition = _scrollViewCharacter.localPosition.x;
		
		// The threshold -150 divides Uriel's zone from Lyda's. At exactly -150 this takes the else
		// branch (Lyda), while indicatorCharacter selects neither indicator.
		if(_characterPosition > -150) {
			soundDrag = 0;
			CharacterSelect = 1;
		}else
		{
			CharacterSelect = 2;
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				soundDrag = 1;
			}else{
				soundDrag = 2;
			}
		}

		menuScript.scrollAspect(scrollElements,screenCenterX);
		// When you are Lyda and it is locked button colors are blocked
		if(_buttonLyda.transform.GetChild(0).GetComponent<UISprite>().spriteName == "select_lyda_locked" && _indicatorCharacter[1].GetComponent<UISprite>().spriteName == "cuadro_select")
		{
			_buttonRed.spriteName = "deslizador";
			_buttonBlue.spriteName = "deslizador";
			_buttonGreen.spriteName = "deslizador";
			_buttonYellow.spriteName = "deslizador";
			
			_buttonRed.transform.GetComponent<UIButton>().enabled = false;
			_buttonBlue.transform.GetComponent<UIButton>().enabled = false;
			_buttonGreen.transform.GetComponent<UIButton>().enabled = false;
			_buttonYellow.transform.GetComponent<UIButton>().enabled = false;
			if (expLyda != null)
				expLyda.SetActive(false);
		}else
		{
			_buttonRed.spriteName = "color_rojo";
			_buttonBlue.spriteName = "color_azul";
			_buttonGreen.spriteName = "color_verde";
			_buttonYellow.spriteName = "color_amarillo";
			// This fades the buy button out unless Lyda is locked and focused. That overrides the
			// fade-in that indicatorCharacter starts for the Lyda zone, so the buy button ends up
			// visible only for a locked, focused Lyda.
			TweenAlpha.Begin(_buttonBuyLyda, 0.15f, 0);
			
			_buttonRed.transform.GetComponent<UIButton>().enabled = true;
			_buttonBlue.transform.GetComponent<UIButton>().enabled = true;
			_buttonGreen.transform.GetComponent<UIButton>().enabled = true;
			_buttonYellow.transform.GetComponent<UIButton>().enabled = true;
			if (expLyda != null)
				expLyda.SetActive(true);
		}

    }

	/// <summary>
	/// Reapplies the profile's stored colour through the matching setColor method, which also plays
	/// the pick-colour sound. A colour outside the four handled cases leaves everything unchanged.
	/// </summary>
	void setColorStart()
	{
		switch(goProfile.getColor())
		{
		case CHeroManager.HERO_COLORS.COLOR_BLUE:
			setColorBlue();
			break;
		case CHeroManager.HERO_COLORS.COLOR_GREEN:
			setColorGreen();
			break;
		case CHeroManager.HERO_COLORS.COLOR_RED:
			setColorRed();
			break;
		case CHeroManager.HERO_COLORS.COLOR_YELLOW:
			setColorYellow();
			break;
		}
	}
	/// <summary>
	/// OnEnable this instance.
	/// </summary>
	void OnEnable ()
	{
		setColorStart();
		
		// Survival only: if the server's score for this player is below the local max for the
		// current world, the local max is uploaded again. Then the global best is pulled down when
		// the server's value is higher. For example, a server best of 120 against a local global
		// best of 90 stores 120 locally.
		if(goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
		{
			LeaderboardsVampire.conectar();
			int seconds = LeaderboardsVampire.getPlayerHighestScore(goProfile.getCurrentWorld());
			if(seconds < goProfile.getMaxPoints(goProfile.getCurrentWorld())) // Si el dato del server no es el más alto local
			{
				LeaderboardsVampire.gestionMarcadores(goProfile.getMaxPoints(goProfile.getCurrentWorld()), goProfile.getCurrentWorld()); // Se vuelve a subir el dato local
			}
			
			int highestScore = LeaderboardsVampire.getHighestScore(goProfile.getCurrentWorld());
			if(highestScore > goProfile.getMaxGlobalPoints(goProfile.getCurrentWorld())) // Si el dato del server es más alto que el local
			{
				goProfile.setMaxGlobalPoints(highestScore, goProfile.getCurrentWorld()); // Se guarda en local
			}
		}
		refreshLanguage();
		
		//UPDATE PERSONAJE COLORES y LYDA que carga por defecto o en el activ
		string sprite = goProfile.getColor().ToString();
		// Keeps the text after the last underscore of the enum name and lowercases it. For
		// example, COLOR_BLUE becomes "blue", which produces the sprite names select_uriel_blue
		// and select_lyda_blue.
		sprite = sprite.Substring(sprite.LastIndexOf('_') + 1).ToLower();
		_buttonUriel.transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_uriel_"+sprite;
		_buttonUriel.normalSprite = "select_uriel_"+sprite;
	
		//Compra lyda
		if(!DataBilling.IsLydaPurchased)
		{
			_buttonLyda.transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_locked";
		}else{
			// By now sprite holds no underscore, so LastIndexOf returns -1 and Substring(0) leaves
			// the value unchanged.
			sprite = sprite.Substring(sprite.LastIndexOf('_') + 1).ToLower();
			_buttonLyda.transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_"+sprite;
			_buttonLyda.normalSprite = "select_lyda_"+sprite;
			// Once Lyda is purchased the buy button is deactivated, so the alpha tweens that
			// target it have no visible effect.
			_buttonBuyLyda.SetActive(false);
		}
    }

	///////////////////////////////// FUNCIONES COMANDOS //////////////////////////////////////

	/**
	 * En caso de no comprar el personaje se entraría aquí a comprar dinero para poder comprar el personaje
	 * **/
	public void buyLyda()
	{
		// Opening the shop from here always leaves the first-shop flag false. The flag is set back
		// to true only on the not-enough-money path below.
		if (goProfile.getFirstShop())
		{
			goProfile.setFirstShop(false);
		}
		menuScript.MenuShop.SetActive(true);
		menuScript.MenuCharacters.SetActive(false);
		// The panel swap runs only if an active object named MoneyEnabled exists, because
		// GameObject.Find does not see inactive objects. Otherwise the shop opens on whatever
		// section was already showing.
		if(GameObject.Find("MoneyEnabled") != null)
		{
			GameObject.Find("MoneyEnabled").SetActive(false);
			_tabPlayers.SetActive(true);
			GameObject.Find("PanelMoney").SetActive(false);
			_panelPlayers.SetActive(true);
			PanelBuyConfirm.SetActive(true);
		
			//Comprar
			_scriptShop = GameObject.Find("MenuShop").GetComponent<MenuShop2>();
			_scriptShop.setFromCharacters(true);
			// The shop card's image, title and price labels are found by child index 5, 1 and 6
			// under CartelShop.
			UISprite buttonImageShop = GameObject.Find("CartelShop").transform.GetChild(5).GetComponent<UISprite>();
			UILabel labelTitleShop = GameObject.Find("CartelShop").transform.GetChild(1).GetComponent<UILabel>();
			UILabel labelPrice = GameObject.Find("CartelShop").transform.GetChild(6).GetComponent<UILabel>();
		
			string aux = goProfile.LydaPrice.ToString();
			int money = CProfile.getCoins();
		
			UISprite infoMoney = GameObject.Find("spriteAuxiliarInfo").GetComponent<UISprite>();
			infoMoney.spriteName = "galeria";
			infoMoney.width = 35;
			infoMoney.height = 58;
		
			// This value tells MenuShop2 which purchase the confirm panel refers to. Its meaning
			// is defined in MenuShop2.
			_scriptShop.numBuy = 14;

			// The comparison is strict, so coins exactly equal to the price go to the
			// not-enough-money panel. The price is turned into a string and parsed back to an int
			// for this check.
			if (money > int.Parse(aux))
			{
				labelPrice.text = aux;
				buttonImageShop.atlas = playerAtlas;
				buttonImageShop.spriteName = "select_lyda_blue";
				buttonImageShop.width = 59;
				buttonImageShop.height = 94;
				
				labelTitleShop.text = CLocalization.GetText("menuCharacters.buy_lyda");
			}else
			{
				//Poner el cartel de no hay pasta
				PanelNoMoney.SetActive(true);
				PanelBuyConfirm.SetActive(false);
				UILabel titleNoMoney = GameObject.Find("CartelNoMoney").transform.GetChild(1).GetComponent<UILabel>();
				UILabel labelAviso = GameObject.Find("CartelNoMoney").transform.GetChild(2).GetComponent<UILabel>();
			
				titleNoMoney.text = CLocalization.GetText("shop.cartel_insufficient_Coins");
				labelAviso.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
				goProfile.setFirstShop(true);
			}
		}
	}
	
	/**
	 * En caso de querer comprar la tienda, abrimos también la tienda
	 * **/
	public void Shop()
	{
        _soundManager.playSound(CSoundManager.SOUND.SND_REWARD_COIN, transform.position, goProfile.getSoundVol());
        // Two fades both target MenuShop, one from the power-ups panel and one from the character
        // menu. This closes whichever of the two is showing.
        StartCoroutine(menuScript.fadePanels(menuScript.PanelPowerUps, menuScript.MenuShop));
        StartCoroutine(menuScript.fadePanels(menuScript.MenuCharacters, menuScript.MenuShop));
        
		// _scriptShop is public and is also assigned in buyLyda. This line needs it to be set
		// already, either from the inspector or by an earlier buyLyda call.
		_scriptShop.SectionToLoad = MenuShop2.ShopSections.SS_PowerUps;
		GenericBilling.Init();
	}
	/**
	 * Abrir cartel con info personajes*
	 * **/
	public void cartelInfo()
	{
		UILabel title = PanelInfo.transform.GetChild(0).GetComponent<UILabel>();
		UILabel txt = PanelInfo.transform.GetChild(1).GetComponent<UILabel>();
		//Segun modo linearars o survival
		if(goProfile.getMode() == CProfile.MODE.MODE_HISTORY)
		{
			title.text = CLocalization.GetText("menuCharacters.cartel_info_title");
			txt.text = CLocalization.GetText("menuCharacters.cartel_info01_History");
		}
		else if(goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
		{
			title.text = CLocalization.GetText("menuCharacters.cartel_info_title");
			txt.text = CLocalization.GetText("menuCharacters.cartel_info01_Survival");
		}
		
		PanelInfo.SetActive(true);
	}
	/**
	 * Botón back cartel
	 * **/
	public void backCartelInfo()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BACK,transform.position,goProfile.getSoundVol());
		PanelInfo.SetActive(false);
	}

	
	/// <summary>
	/// Esta función al volver atrás activa el panel de la pantalla anterior y desactiva el panel que estemos
	/// </summary>
	public void back()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BACK,transform.position,goProfile.getSoundVol());
		StartCoroutine(menuScript.fadePanels(menuScript.MenuCharacters, menuScript.MenuPanel));
	}
	
	private void refreshLanguage()
	{
		_labelSelectPlayers.text = CLocalization.GetText("menuCharacters.title");
		_labelBuyLyda.text = CLocalization.GetText("shop.cartel_insufficient_Coins_Buy");
	}

	public void buttonPoweUp()
	{
		PanelPowerUps.SetActive(true);
	}
	/// <summary>
	/// Esta función hace el paso de menú personajes a menú dificultad.
	/// </summary>
	public void ok()
	{
		// buy becomes true only when Lyda is focused and still locked. In that case the purchase
		// flow runs instead of moving to the level menu.
		bool buy=false;
		
		UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
		// At exactly -150 neither branch runs, so no sound plays. buy stays false, and the menu
		// still advances.
		if(_characterPosition > -150) 
		{
			_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK,transform.position,goProfile.getSoundVol());
		}else if(_characterPosition < -150) 
		{
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK,transform.position,goProfile.getSoundVol());
			}else
			{
				buy = true;
				_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_WRONG,transform.position,goProfile.getSoundVol());
				buyLyda();
			}
		}
		
		if (!buy){
			// The next menu depends on the game mode. Any other mode leaves the character menu
			// open.
			if(goProfile.getMode() == CProfile.MODE.MODE_HISTORY)
			{
				StartCoroutine(menuScript.fadePanels(menuScript.MenuCharacters, menuScript.MenuLevel));
			}
			else if(goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
			{
				StartCoroutine(menuScript.fadePanels(menuScript.MenuCharacters, menuScript.MenuLevelSurvival));
			}
		}
	}
	
	/// <summary>
	/// Indicators the character.
	/// </summary>
	public void indicatorCharacter() 
	{
		_characterPosition = _scrollViewCharacter.localPosition.x;
		
		_indicatorCharacter[0].GetComponent<UISprite>().spriteName = "cuadro_deselect";
		_indicatorCharacter[1].GetComponent<UISprite>().spriteName = "cuadro_deselect";
		_buttonUriel.enabled = false;
		_buttonLyda.enabled = false;
		
		if(_characterPosition > -150) 
		{
			_indicatorCharacter[0].GetComponent<UISprite>().spriteName = "cuadro_select";
			_buttonUriel.enabled = true;
		}
		else if(_characterPosition < -150 & _characterPosition > -350) 
		{
			_indicatorCharacter[1].GetComponent<UISprite>().spriteName = "cuadro_select";
			_buttonLyda.enabled = true;
			TweenAlpha.Begin(_buttonBuyLyda, 0.15f, 1);
		}
		else if(_characterPosition < -350) 
		{
			_indicatorCharacter[1].GetComponent<UISprite>().spriteName = "cuadro_select";
			TweenAlpha.Begin(_buttonBuyLyda, 0.15f, 0);
		}
	}
	//////////////////////////////////////////////// BOTONES PERSONAJE /////////////
	
	//////////////////////////COLORES
	public void selectUriel()
	{
		goProfile.setType(CHeroManager.HERO_TYPES.TYPE_URIEL);
		setColorStart();
	}
	
	/// <summary>
	/// Index 1 is passed to CProfile.isCharacterUnlocked. If it returns false, the hero type and
	/// colour are left unchanged.
	/// </summary>
	public void selectLyda()
	{
		if(goProfile.isCharacterUnlocked(1)) 
		{
			goProfile.setType(CHeroManager.HERO_TYPES.TYPE_LYDA);
			setColorStart();
		}
	}
	
	/// <summary>
	/// Sets the color green.
	/// </summary>
	public void setColorGreen()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,transform.position,goProfile.getSoundVol());
		goProfile.setColor(CHeroManager.HERO_COLORS.COLOR_GREEN);
		
		if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_URIEL)
		{
			// This repeats the child-index path used in Awake, then goes one child deeper to reach
			// the button's sprite.
			GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_uriel_green";
			_buttonUriel.normalSprite = "select_uriel_green";
		}else if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_LYDA)
		{
			UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_green";
				_buttonLyda.normalSprite = "select_lyda_green";
			}
		}
	}
	
	/// <summary>
	/// Same steps as setColorGreen, using blue.
	/// </summary>
	public void setColorBlue()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,transform.position,goProfile.getSoundVol());
		goProfile.setColor(CHeroManager.HERO_COLORS.COLOR_BLUE);
		
		if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_URIEL)
		{
			GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_uriel_blue";
			_buttonUriel.normalSprite = "select_uriel_blue";
		}else if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_LYDA)
		{
			UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_blue";
				_buttonLyda.normalSprite = "select_lyda_blue";
			}
		}
	}
	
	/// <summary>
	/// Same steps as setColorGreen, using red.
	/// </summary>
	public void setColorRed()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,transform.position,goProfile.getSoundVol());
		goProfile.setColor(CHeroManager.HERO_COLORS.COLOR_RED);
		
		if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_URIEL)
		{
			GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_uriel_red";
			_buttonUriel.normalSprite = "select_uriel_red";
		}else if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_LYDA)
		{
			UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_red";
				_buttonLyda.normalSprite = "select_lyda_red";
			}
		}
	}
	
	/// <summary>
	/// Same steps as setColorGreen, using yellow.
	/// </summary>
	public void setColorYellow()
	{
		_soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,transform.position,goProfile.getSoundVol());
		goProfile.setColor(CHeroManager.HERO_COLORS.COLOR_YELLOW);
		
		if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_URIEL)
		{
			GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_uriel_yellow";
			_buttonUriel.normalSprite = "select_uriel_yellow";
		}else if(goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_LYDA)
		{
			UISprite buttonLydaSelect = GameObject.Find("spriteLyda").GetComponent<UISprite>();
			if (buttonLydaSelect.spriteName != "select_lyda_locked"){
				GameObject.Find("MenuCharacters").transform.GetChild(7).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<UISprite>().spriteName = "select_lyda_yellow";
				_buttonLyda.normalSprite = "select_lyda_yellow";
			}
		}
	}
	
	// Contruir el guardado del parse en disable
	void OnDisable()
	{
		if(ParseManager.Instance != null)
		{
			ParseManager.Instance.saveGame();
		}
	}
	
	//////////////// FUNCINES SALIR /////////
	public void exitGame()
	{
		// Polled from Update, so the exit prompt opens on the frame Escape is pressed while this
		// menu is active. The label text is set after SetActive because GameObject.Find only sees
		// active objects.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			PanelExit.SetActive(true);
			//Asignacion de texto, a CArtel popup salir del juego
			UILabel labelExit = GameObject.Find("CartelExit").transform.GetChild(1).GetComponent<UILabel>();
			labelExit.text = CLocalization.GetText("generic.exit_game");

		}
	}
	public void exitGameYes()
	{
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
	public void exitGameNo()
	{
		PanelExit.SetActive(false);
	}
}
