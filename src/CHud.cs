/*
 * Runs the single-player heads-up display. Awake caches managers and scene widgets, and Start
 * builds pools of flying pickup icons and sets the hero's face and hearts. Game code then calls in
 * to update counters, hearts, the damage overlay and the ammo, coin and lives labels, and to start
 * coroutines that slide paired left/right banners in and out. Update retires flying icons once
 * they reach their HUD target. A shared flag makes four of the banners take turns, and a banner
 * counter set against a goal count lets callers tell when the objective banners are done. The end
 * of a run goes through the continue, no-lives, pause and exit panels, which reload the current
 * scene or load the menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so Unity calls Awake, Start and Update on it. Most public methods read fields
/// filled in Awake and Start, so they are only usable after both have run.
/// </summary>
public class CHud : MonoBehaviour
{
	// COSAS COPIADAS DE CGAMEOVER.CS!!!! 
    [Header("Upper Left Main Hud Widgets")]
    public UISprite SpriteFaceNormal;
    public UISprite SpriteFaceDamage;
    public UISprite SpriteFaceDead;
    /// <summary>
    /// showLife fills the hearts from 1 upward. Heart 5 covers the top fifth of max life and heart
    /// 1 the bottom fifth.
    /// </summary>
    public UISprite SpriteHeart1;
    public UISprite SpriteHeart2;
    public UISprite SpriteHeart3;
    public UISprite SpriteHeart4;
    public UISprite SpriteHeart5;

    /// <summary>
    /// Also the template cloned into the crystal icon pool and the point the flying crystal icons
    /// head for. It is tinted gray once the crystal goal needs nothing more.
    /// </summary>
    public UISprite SpriteCrystalIcon;
    public UILabel LabelCrystalCount;

    /// <summary>
    /// The "done" markers replace the numeric counter when a goal is met or was never required.
    /// </summary>
    public UISprite SpriteDoneCrystal;
    public UISprite SpriteEnemyIcon;
    public UILabel LabelEnemyCount;
    public UISprite SpriteDoneEnemy;

	/// <summary>
	/// Each banner is a left/right pair moved by a TweenPosition: PlayForward slides it in and
	/// PlayReverse slides it out.
	/// </summary>
	[Space(20)]
	public GameObject HurryUpLeft;
	[Space(20)]
	public GameObject HurryUpRight;

	/// <summary>
	/// Most banner pairs follow the same pattern: enable the tweens, play forward, wait a fixed
	/// time, then play in reverse.
	/// </summary>
	public GameObject ReadyLeft, ReadyRight, GoLeft, GoRight;
	public GameObject levelUpLeft, levelUpRight, itemHourglass1Left, itemHourglass1Right, itemHourglass2Left, itemHourglass2Right, itemHeart1Left, itemHeart1right;
	public GameObject itemHeart2Left, itemHeart2Right, itemSpeedUpLeft, itemSpeedRight, bossLeft, bossRight, timeOutLeft, timeOutRight, levelCompleteLeft, levelCompleteRight;
	public GameObject zombieKilledLeft, zombieKilledRight, crystalsLeft, crystalsRight, waveCompleteLeft, waveCompleteRight, waveLeft, waveRight, waveCenter;

	/// <summary>
	/// Filled in Awake from the wave banners and written together by showWave, so all three always
	/// show the same text.
	/// </summary>
	private UILabel labelWaveLeft, labelWaveRight, labelWaveCenter;

	/// <summary>
	/// Used by ShowPowerUpSign, which activates these objects only while its sign is showing.
	/// </summary>
	public GameObject PowerUpLeft;
	public GameObject PowerUpRight;
	public GameObject PowerUpIcon;

	/// <summary>
	/// Shared by every method that launches a flying icon (enemies, crystals, ammo, coins). The
	/// first such call in this object's life only updates counters, and that call clears the flag
	/// for all four kinds.
	/// </summary>
	private bool bFirst = true;
    /// <summary>
    /// Wave counter panel. ReadyGo shows it only in adventure mode outside level 9; waveComplete
    /// and metodoLevelComplete hide it.
    /// </summary>
    public GameObject waveHud;
    /// <summary>
    /// Found in Awake by position under ObjetiveCrystals and ObjetiveEnemies. Child 0 is the left
    /// side and child 1 the right side; under each, grandchild 0 is the sliding panel, 1 the count
    /// label and 2 the done marker. Reordering those children breaks these references.
    /// </summary>
    private GameObject objetiveCrystalsLeft, objetiveCrystalsRight;
	private GameObject objetiveEnemiesLeft, objetiveEnemiesRight;
	private GameObject doneCrystalsLeft, doneCrystalsRight;
	private GameObject doneEnemiesLeft, doneEnemiesRight;
	private UILabel labelObjetiveCrystalsLeft, labelObjetiveCrystalsRight;
	private UILabel labelObjetiveEnemiesLeft, labelObjetiveEnemiesRight;
	/// <summary>
	/// panelScore is also checked by exitGameNo to decide how to leave the pause panel.
	/// </summary>
	public GameObject panelScore, panelInfoScore, panelExit, panelNoLives, cartelGameComplete;

    // PRIVATE ATTRIBUTES
    private CProfile goProfile;
    /// <summary>
    /// Hero 0 from the hero manager, fetched in Start. startWave, the show methods and showLife
    /// read its kill, crystal and life counts.
    /// </summary>
    private CHero goHero;
    private MenuShop2 _menuShop;
    private CLevelManager hLevelManager;
    private CInputManager _hInputManager;
    protected CDataManager _dataManager;
    private CSoundManager _soundManager;
	/// <summary>
	/// Set by startWave from the level manager's targets minus the hero's counts. The show methods
	/// then recompute the remaining values on each pickup or kill.
	/// </summary>
	private int iRemainingEnemies, iTargetEnemies, iRemainingCrystals, iTargetCrystals;
    private int iTime;
    private float fAux;
    private float fValorTween;

    /// <summary>
    /// Four fixed pools of 20 icons, cloned in Start. When all 20 of a kind are in flight, a
    /// further pickup updates its counter without a flying icon. showPanelContinue loops over all
    /// four with goEnemiesDead.Length, so the arrays must stay the same length.
    /// </summary>
    private GameObject[] goEnemiesDead = new GameObject[20];
	private GameObject[] goCrystals = new GameObject[20];
	private GameObject[] goCoins = new GameObject[20];
	private GameObject[] goAmmo = new GameObject[20];
	private GameObject EnemiesIcon;
	private GameObject CrystalsIcon;
	private GameObject CoinsIcon;
	private GameObject AmmoIcon;
	/// <summary>
	/// Gates for the ScaleIcon coroutines: while one pulse of an icon runs, further arrivals of
	/// that kind do not start another.
	/// </summary>
	private bool bEnemiesIcon = true;
	private bool bCrystalsIcon = true;
	private bool bCoinsIcon = true;
	private bool bAmmoIcon = true;
	/// <summary>
	/// Lets showPanelContinue do its work only once per loaded scene.
	/// </summary>
	private bool bDoOnce = true;
    /// <summary>
    /// Guards continueYes and continueNo against a double tap. It is re-armed only by
    /// panelNoLivesNo outside adventure mode or by setClickOnce.
    /// </summary>
    private bool _bClickOnce = true;

	/// <summary>
	/// Timer label; showTime writes it as mm:ss and blinkClock toggles its visibility during the
	/// wave intro.
	/// </summary>
	public GameObject CurrentTime;
    private UILabel labelCurrentTime;

    /// <summary>
    /// The coloured heart sprite chosen by setHearts. showLife puts it back on a heart that had
    /// switched to the empty sprite.
    /// </summary>
    private string _sBackUpSpriteName;

    /// <summary>
    /// Continue-panel widgets, looked up only in the non-survival branch of showPanelContinue. They
    /// stay null until then, which is why the later uses are wrapped in adventure-mode checks.
    /// </summary>
    private UISprite _spriteInfiniteLivesContinue;
    private UILabel _labelLivesContinue;
    private UILabel _labelLivesBarContinue;
    private UILabel _labelLivesTotalContinue;

    /// <summary>
    /// Full-screen damage overlay. It starts at alpha 0, bloodOn and bloodOff fade it, and
    /// randomColorBlood swaps its sprite.
    /// </summary>
    private UISprite sBlood;
	private UILabel lCoins;
	private UILabel lLives;
	/// <summary>
	/// Read from the profile in Awake: true tints the overlay red, false tints it green.
	/// </summary>
	private bool bBlood;

	/// <summary>
	/// Set to true when panelNoLivesYes opens the shop from the no-lives panel.
	/// </summary>
	public bool fromPanelContinue = false;

	public float _FadeDuration = 0.5f;
	public float _LevelAlpha = 0.5f;

	/// <summary>
	/// Wave total shown by showWave, read once in Start.
	/// </summary>
	private int _numMissions;
	private int iCurrentMission;

    /// <summary>
    /// panelMainMenu is hidden while the pause snapshot is rendered or the continue panel is up,
    /// and shown again by hidePauseMenu.
    /// </summary>
    public GameObject panelPause, panelLoad, panelMainMenu;

	private CHeroManager _hHeroManager;

	/// <summary>
	/// refreshAmmoLabel writes the numeric label; showInfiniteAmmo hides it and shows the infinite
	/// marker instead.
	/// </summary>
	private UILabel _labelAmmo;
	private GameObject _infiniteAmmo;

	/// <summary>
	/// Current, separator and total labels for lives. refreshLivesLabel moves them apart when the
	/// count has two digits.
	/// </summary>
	private UILabel _livesLabelCurrent;
	private UILabel _livesLabelBar;
	private UILabel _livesLabelTotal;
	private GameObject _infiniteLives;

	/// <summary>
	/// Starts at alpha 0 and inactive in Start, so the TweenAlpha in showPanelContinue fades it in
	/// from transparent.
	/// </summary>
	public GameObject goPanelContinue;

	/// <summary>
	/// Continue countdown controller. timeState(false) is called before the no-lives panel or a
	/// scene change.
	/// </summary>
	private CContinue _hContinue;

	/// <summary>
	/// Seconds between visibility toggles in the blink coroutines. It must be positive: their loop
	/// only ends once the summed steps reach _fTimeIntro.
	/// </summary>
	public float _fBlinkFreq;
	public float _fBlinkTime;
	public float _fDelay;
	/// <summary>
	/// Seconds the "Go" banner stays in before ReadyGo slides it out.
	/// </summary>
	public float _fTimeGo;

	/// <summary>
	/// Four banner coroutines (hurry up, time out, enemies killed, crystals obtained) take turns
	/// through this flag. Each polls every 0.1 s until it is clear, then sets it. Coroutines all
	/// run on Unity's main thread, so the check and the set cannot interleave.
	/// </summary>
	private bool _bLockCarteles = false;
	/// <summary>
	/// _iNumGoals counts the wave's non-zero targets (0 to 2), and _iNumCarteles counts finished
	/// enemies-killed and crystals-obtained banners. startWave resets both, and CartelsFinished
	/// compares them.
	/// </summary>
	private int _iNumGoals = 0;
	private int _iNumCarteles = 0;

	/// <summary>
	/// Fixed at 5 s in Start. It sets how long the wave and objective banners stay in, how long the
	/// blinks run, and the two halves of the Ready delay.
	/// </summary>
	private float _fTimeIntro;

	/// <summary>
	/// Text of the enemy counter when a survival run ends, saved by showPanelContinue.
	/// </summary>
	public string _EnemiesDeath;

	/// <summary>
	/// Found again in Awake by name, so that lookup replaces any reference assigned in the
	/// inspector.
	/// </summary>
	public UISprite buttonPause;

	/// <summary>
	/// bBuyAmmo is the first child of the scene's bBuyAmmo object. contBuyAmmo counts how many
	/// times ammo has reached exactly 10, and boolBuyAmmo makes each stay at 10 count once.
	/// </summary>
	private GameObject bBuyAmmo;
	private int contBuyAmmo = 0;
	private bool boolBuyAmmo = false;

	//REWARD FOR COMPLETING THE SAGA
	private int reward = 0;

	/// <summary>
	/// Game camera; activatePanelPause renders one frame of it into rt as a frozen background.
	/// </summary>
	private Camera MainCamera;
	public GameObject RenderBG;
	/// <summary>
	/// Temporary texture from RenderTexture.GetTemporary. Each activatePanelPause gets a new one
	/// and hidePauseMenu returns it, so the two calls must pair.
	/// </summary>
	private RenderTexture rt;

    /// <summary>
    /// Runs before Start and before any public method, filling the fields they use. GameObject.Find
    /// returns only active objects, so every object named here must be active when the scene loads.
    /// </summary>
    void Awake()
    {
        _hInputManager = CGameManager.instanceInputManager();
        hLevelManager = CGameManager.instanceLevelManager();
        _soundManager = CGameManager.instanceSoundManager();
        _dataManager = CDataManager.instance();
        _hHeroManager = CGameManager.instanceHeroManager();

        // The leading slash finds Profile only as a root object of the scene.
        goProfile = GameObject.Find("/Profile").GetComponent<CProfile>();
        buttonPause = GameObject.Find("bPause").GetComponent<UISprite>();
        bBlood = goProfile.getBloodColor();

        // The buy-ammo banner is the first child of the bBuyAmmo object.
        bBuyAmmo = GameObject.Find("bBuyAmmo").transform.GetChild(0).gameObject;

        labelCurrentTime = CurrentTime.GetComponent<UILabel>();
        lCoins = GameObject.Find("labelCoinsHud").GetComponent<UILabel>();

        // CRISTALS & ENEMIES OBJECTIVE CARTELS
        objetiveCrystalsLeft = GameObject.Find("ObjetiveCrystals").transform.GetChild(0).transform.GetChild(0).gameObject;
        objetiveCrystalsRight = GameObject.Find("ObjetiveCrystals").transform.GetChild(1).transform.GetChild(0).gameObject;
        objetiveEnemiesLeft = GameObject.Find("ObjetiveEnemies").transform.GetChild(0).transform.GetChild(0).gameObject;
        objetiveEnemiesRight = GameObject.Find("ObjetiveEnemies").transform.GetChild(1).transform.GetChild(0).gameObject;
        labelObjetiveCrystalsLeft = GameObject.Find("ObjetiveCrystals").transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>();
        labelObjetiveCrystalsRight = GameObject.Find("ObjetiveCrystals").transform.GetChild(1).transform.GetChild(1).GetComponent<UILabel>();
        labelObjetiveEnemiesLeft = GameObject.Find("ObjetiveEnemies").transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>();
        labelObjetiveEnemiesRight = GameObject.Find("ObjetiveEnemies").transform.GetChild(1).transform.GetChild(1).GetComponent<UILabel>();
        doneCrystalsLeft = GameObject.Find("ObjetiveCrystals").transform.GetChild(0).transform.GetChild(2).gameObject;
        doneCrystalsRight = GameObject.Find("ObjetiveCrystals").transform.GetChild(1).transform.GetChild(2).gameObject;
        doneEnemiesLeft = GameObject.Find("ObjetiveEnemies").transform.GetChild(0).transform.GetChild(2).gameObject;
        doneEnemiesRight = GameObject.Find("ObjetiveEnemies").transform.GetChild(1).transform.GetChild(2).gameObject;

        // The wave banners start 1000 units beyond the screen edge on their own side and end at x
        // = 0. On a 1920-wide screen the left one slides in from -2920 and the right one from
        // 2920.
        waveLeft.GetComponent<TweenPosition>().from.x = -Screen.width - 1000;
        waveRight.GetComponent<TweenPosition>().from.x = Screen.width + 1000;
        waveLeft.GetComponent<TweenPosition>().to.x = 0;
        waveRight.GetComponent<TweenPosition>().to.x = 0;

        labelWaveLeft = waveLeft.GetComponent<UILabel>();
        labelWaveRight = waveRight.GetComponent<UILabel>();
        labelWaveCenter = waveCenter.GetComponent<UILabel>();

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE && goProfile.iCurrentLevel != 9)
            waveHud.SetActive(false);
        else
            waveHud.SetActive(false);

        // Done markers stay hidden until a goal is met or a wave starts with that target at zero.
        SpriteDoneEnemy.enabled = false;
        SpriteDoneCrystal.enabled = false;

        // COSAS COPIADAS DE CGAMEOVER.CS!!!!
        sBlood = GameObject.Find("ScreenBlood").transform.GetChild(0).GetComponent<UISprite>();

        // The overlay gets a fixed tint per blood setting; later fades change only its alpha, not
        // this colour.
        if (bBlood)
        {
            sBlood.color = new Color(0.75f, 0, 0);
        }
        else
        {
            sBlood.color = new Color(0, 0.75f, 0);
        }

        // A zero-length TweenAlpha sets alpha 0 at once. The overlay is then activated, so it is
        // present but invisible until bloodOn.
        TweenAlpha.Begin(sBlood.gameObject, 0, 0);
        sBlood.gameObject.SetActive(true);
        
        // The infinite-ammo marker stays hidden until refreshAmmoLabel sees the ammo count -1.
        _infiniteAmmo = GameObject.Find("Ammo").transform.FindChild("SpriteInfinite").gameObject;
        _infiniteAmmo.SetActive(false);

        _labelAmmo = GameObject.Find("labelAmmoHud").GetComponent<UILabel>();

		// Infinite-lives marker, shown by showInfiniteLives and by showPanelContinue when the
		// lives count is -1.
		_infiniteLives = GameObject.Find("RetriesLives").transform.FindChild("SpriteInfinite").gameObject;

		_livesLabelCurrent = GameObject.Find("labelLivesHudCurrent").GetComponent<UILabel>();
		_livesLabelBar = GameObject.Find("labelLivesHudBar").GetComponent<UILabel>();
		_livesLabelTotal = GameObject.Find("labelLivesHudTotal").GetComponent<UILabel>();

        // The continue controller is found by a fixed child path under this HUD's transform;
        // reordering those children breaks it.
        _hContinue = transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<CContinue>();

		// Initialize Texts

		ReadyLeft.GetComponent<UILabel> ().text = CLocalization.GetText ("hud.ready");
		ReadyRight.GetComponent<UILabel> ().text = CLocalization.GetText ("hud.ready");
		GoLeft.GetComponent<UILabel> ().text = CLocalization.GetText ("hud.go");
		GoRight.GetComponent<UILabel> ().text = CLocalization.GetText ("hud.go");
		waveCompleteLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.wave_complete");	
		waveCompleteRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.wave_complete");
		timeOutLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.time_out");
		timeOutRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.time_out");
		levelCompleteLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.level_complete");
		levelCompleteRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.level_complete");
		zombieKilledLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.enemies_killed");
		zombieKilledRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.enemies_killed");
		crystalsLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.crystals_obtained");
		crystalsRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.crystals_obtained");
		HurryUpLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.hurry_up");
		HurryUpRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.hurry_up");
		levelUpLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.level_up");
		levelUpRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.level_up");
		// Banner texts are localized once here, and the boss banner always gets the same text key
		// whatever the level.
		bossLeft.GetComponent<UILabel> ().text = CLocalization.GetText("hud.boss_01");
		bossRight.GetComponent<UILabel> ().text = CLocalization.GetText("hud.boss_01");

		// Looked up by name; the pause snapshot renders through it.
		MainCamera = GameObject.Find("SinglePlayerCamera").GetComponent<Camera>();
    }

	// Use this for initialization
	void Start () 
	{
		// Hiding the continue panel with alpha 0 as well as deactivating it lets showPanelContinue
		// fade it in from transparent later.
		goPanelContinue.GetComponent<UIPanel>().alpha = 0;
		goPanelContinue.SetActive(false);
        // Deactivate Damage & Dead faces on HUD
        SpriteFaceDamage.alpha = 0;
        // The damage and dead faces stay in place but start invisible, so alpha tweens can reveal
        // them.
        SpriteFaceDead.alpha = 0;

		// Each pool clones its HUD icon, gives the clone its sprite name and deactivates it.
		// Update and the show methods later activate and move the clones.
		EnemiesIcon = SpriteEnemyIcon.gameObject;
		for(int i=0; i<goEnemiesDead.Length; i++)
		{
			goEnemiesDead[i] = (GameObject)Instantiate(EnemiesIcon);
			goEnemiesDead[i].GetComponent<UISprite>().spriteName = "icon_skull";
			goEnemiesDead[i].SetActive(false);
		}

		CrystalsIcon = SpriteCrystalIcon.gameObject;
		for(int i=0; i<goCrystals.Length; i++)
		{
			goCrystals[i] = (GameObject)Instantiate(CrystalsIcon);
			goCrystals[i].GetComponent<UISprite>().spriteName = "icon_crystals";
			goCrystals[i].SetActive(false);
		}

		// The coin and ammo templates are child 2 of the Coins and Ammo objects.
		CoinsIcon = GameObject.Find ("Coins").transform.GetChild(2).gameObject;
		for(int i=0; i<goCoins.Length; i++)
		{
			goCoins[i] = (GameObject)Instantiate(CoinsIcon);
			goCoins[i].GetComponent<UISprite>().spriteName = "shanmoneys_small";
			goCoins[i].SetActive(false);
		}

		AmmoIcon = GameObject.Find ("Ammo").transform.GetChild(2).gameObject;
		for(int i=0; i<goAmmo.Length; i++)
		{
			goAmmo[i] = (GameObject)Instantiate(AmmoIcon);
			goAmmo[i].GetComponent<UISprite>().spriteName = "ammo01";
			goAmmo[i].SetActive(false);
		}
        // Called with moveIcone false, so no icon flies and bFirst is left set.
        refreshAmmoLabel(false);
        refreshLivesLabel();
        refreshCoinsLabel(false);

        // Get the player hero type and color
        goHero = _hHeroManager.getHero(0).GetComponent<CHero>();
        // The face and hearts come from the profile's hero type and colour, not from the hero
        // object.
        setFace();
        setHearts();

		// Read once; showWave prints it as the wave total.
		_numMissions = hLevelManager.getNumberOfMissions ();

		// Reward for wave complete
		reward = 0;

		// Set here rather than in the inspector, so any serialized value is overwritten.
		_fTimeIntro = 5.0f;
    }

	// Update is called once per frame
	void Update () {

		// Skipped while paused, which leaves flying icons in place until play resumes. Each pass
		// retires any active icon within 0.5 world units of its HUD target and pulses that target
		// icon.
		if (hLevelManager.getState () != CLevelManager.STATES.STATE_PAUSE) 
		{
			for (int i = 0; i < goEnemiesDead.Length; i++) 
			{
				// Deactivating the icon frees its pool slot and keeps it from triggering a second
				// pulse.
				if(goEnemiesDead[i].activeInHierarchy && Vector3.Distance(goEnemiesDead[i].transform.position, SpriteEnemyIcon.transform.position) < 0.5f)
				{
					StartCoroutine(ScaleIconEnemies());
					goEnemiesDead[i].SetActive(false);
				}
			}

			for (int i = 0; i < goCrystals.Length; i++) 
			{
				if(goCrystals[i].activeInHierarchy && Vector3.Distance(goCrystals[i].transform.position, SpriteCrystalIcon.transform.position) < 0.5f)
				{
					StartCoroutine(ScaleIconCrystals());
					goCrystals[i].SetActive(false);
				}
			}

			for (int i = 0; i < goCoins.Length; i++) 
			{
				// Coin and ammo targets are looked up by name on each check rather than cached.
				if(goCoins[i].activeInHierarchy && Vector3.Distance(goCoins[i].transform.position, GameObject.Find("Coins").transform.position) < 0.5f)
				{
					StartCoroutine(ScaleIconCoins());
					goCoins[i].SetActive(false);
				}
			}

			for (int i = 0; i < goAmmo.Length; i++) 
			{
				if(goAmmo[i].activeInHierarchy && Vector3.Distance(goAmmo[i].transform.position, GameObject.Find("Ammo").transform.position) < 0.5f)
				{
					StartCoroutine(ScaleIconAmmo());
					goAmmo[i].SetActive(false);
				}
			}

		}
	}

	/// <summary>
	/// Starts a wave: reads the targets, works out what remains from the hero's counts, resets the
	/// banner counters and counts the goals. Example: enemy target 10, crystal target 0 and 3 kills
	/// so far give iRemainingEnemies 7 and _iNumGoals 1. Adventure mode then runs waveGo; other
	/// modes set the enemy counter to 0 and mark the crystal goal done. ReadyGo runs alongside
	/// either branch.
	/// </summary>
	public void startWave()
	{		
		iTargetEnemies = hLevelManager.getTargetEnemies ();
		iTargetCrystals = hLevelManager.getTargetScore();
		// Remaining counts subtract what the hero already holds, so an earlier pickup or kill can
		// leave them at zero or below.
		iRemainingCrystals = iTargetCrystals - goHero.getPickedCrystals();
		iRemainingEnemies = iTargetEnemies - goHero.getKilledEnemies();
		iCurrentMission = hLevelManager.getCurrentMission ();
        _iNumCarteles = 0;
        _iNumGoals = 0;

        // Goals are the non-zero targets, and CartelsFinished waits for that many objective
        // banners.
        if (iTargetEnemies > 0) _iNumGoals++;
        if (iTargetCrystals > 0) _iNumGoals++;

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
            StartCoroutine(waveGo());
        else
        {
            // Outside adventure mode the enemy counter starts at 0 and counts kills up, and the
            // crystal goal shows as done at once.
            LabelEnemyCount.text = 0.ToString();
            LabelCrystalCount.enabled = false;
            SpriteDoneCrystal.enabled = true;

            TweenColor.Begin(SpriteCrystalIcon.gameObject, 0f, Color.gray);
        }

        // Not awaited, so the Ready/Go sequence overlaps waveGo's intro.
        StartCoroutine (ReadyGo ());
	}

    /// <summary>
    /// Timeline: wait half of _fTimeIntro, slide Ready in, wait the other half, swap Ready for Go,
    /// hold Go for _fTimeGo, then slide it out. With _fTimeIntro 5 the Go banner starts at 5 s.
    /// </summary>
    public IEnumerator ReadyGo()
    {
		// The first half of the intro delay lets waveGo's banners show before Ready appears.
		yield return new WaitForSeconds (_fTimeIntro / 2);	
		ReadyLeft.GetComponent<TweenPosition>().enabled = true;
		ReadyRight.GetComponent<TweenPosition>().enabled = true;
		ReadyLeft.GetComponent<TweenPosition>().PlayForward();
		ReadyRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds (_fTimeIntro / 2);
		ReadyLeft.GetComponent<TweenPosition>().PlayReverse();
		ReadyRight.GetComponent<TweenPosition>().PlayReverse();
		GoLeft.GetComponent<TweenPosition>().enabled = true;
		GoRight.GetComponent<TweenPosition>().enabled = true;
		GoLeft.GetComponent<TweenPosition>().PlayForward();
		GoRight.GetComponent<TweenPosition>().PlayForward();

        // Only after Go leaves is the wave counter panel shown; the mode and level test is the
        // same one Awake uses.
        yield return new WaitForSeconds(_fTimeGo);
		GoLeft.GetComponent<TweenPosition>().PlayReverse ();
		GoRight.GetComponent<TweenPosition>().PlayReverse ();

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE && goProfile.iCurrentLevel != 9)
            waveHud.SetActive(true);
        else
        {
            waveHud.SetActive(false);
        }
    }

	/// <summary>
	/// Plays the level-up sound, then shows the level-up banner for 4 s. It does not take the
	/// banner lock, so it can overlap other banners.
	/// </summary>
	public IEnumerator characterLevelUp()
	{
		Debug.Log ("ADDLEVEL55");

		//Sonido nivel de personaje
		_soundManager.playSound(CSoundManager.SOUND.SND_LEVELUP, transform.position, goProfile.getSoundVol());

		levelUpLeft.GetComponent<TweenPosition>().enabled = true;
		levelUpRight.GetComponent<TweenPosition>().enabled = true;
		levelUpLeft.GetComponent<TweenPosition>().PlayForward();
		levelUpRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		levelUpLeft.GetComponent<TweenPosition>().PlayReverse();
		levelUpRight.GetComponent<TweenPosition>().PlayReverse();
	}

	/// <summary>
	/// Same 4-second slide-in and slide-out as the other item banners; none of them takes the
	/// banner lock.
	/// </summary>
	public IEnumerator itemHourglass1()
	{
		itemHourglass1Left.GetComponent<TweenPosition>().enabled = true;
		itemHourglass1Right.GetComponent<TweenPosition>().enabled = true;
		itemHourglass1Left.GetComponent<TweenPosition>().PlayForward();
		itemHourglass1Right.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		itemHourglass1Left.GetComponent<TweenPosition>().PlayReverse();
		itemHourglass1Right.GetComponent<TweenPosition>().PlayReverse();
	}
	
	public IEnumerator itemHourglass2()
	{
		itemHourglass2Left.GetComponent<TweenPosition>().enabled = true;
		itemHourglass2Right.GetComponent<TweenPosition>().enabled = true;
		itemHourglass2Left.GetComponent<TweenPosition>().PlayForward();
		itemHourglass2Right.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		itemHourglass2Left.GetComponent<TweenPosition>().PlayReverse();
		itemHourglass2Right.GetComponent<TweenPosition>().PlayReverse();
	}

	public IEnumerator itemHeart1()
	{
		itemHeart1Left.GetComponent<TweenPosition>().enabled = true;
		itemHeart1right.GetComponent<TweenPosition>().enabled = true;
		itemHeart1Left.GetComponent<TweenPosition>().PlayForward();
		itemHeart1right.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		itemHeart1Left.GetComponent<TweenPosition>().PlayReverse();
		itemHeart1right.GetComponent<TweenPosition>().PlayReverse();
	}

	public IEnumerator itemHeart2()
	{
		itemHeart2Left.GetComponent<TweenPosition>().enabled = true;
		itemHeart2Right.GetComponent<TweenPosition>().enabled = true;
		itemHeart2Left.GetComponent<TweenPosition>().PlayForward();
		itemHeart2Right.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		itemHeart2Left.GetComponent<TweenPosition>().PlayReverse();
		itemHeart2Right.GetComponent<TweenPosition>().PlayReverse();
	}

	public IEnumerator itemSpeedUp()
	{
		itemSpeedUpLeft.GetComponent<TweenPosition>().enabled = true;
		itemSpeedRight.GetComponent<TweenPosition>().enabled = true;
		itemSpeedUpLeft.GetComponent<TweenPosition>().PlayForward();
		itemSpeedRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(4f);
		itemSpeedUpLeft.GetComponent<TweenPosition>().PlayReverse();
		itemSpeedRight.GetComponent<TweenPosition>().PlayReverse();

	}

	/// <summary>
	/// Blinks the goal counters at once, then waits the optional delay plus one second before the
	/// boss banner. It holds for 4 s and then slides out.
	/// </summary>
	public IEnumerator bossGo(float delay = 0)
	{
		blinkGoals ();
		yield return new WaitForSeconds (delay);

		yield return new WaitForSeconds (1);
		// Only the tweens are enabled here, with no PlayForward; enabling a tween lets it run in
		// whatever direction it last had.
		bossLeft.GetComponent<TweenPosition>().enabled = true;
		bossRight.GetComponent<TweenPosition>().enabled = true;
		yield return new WaitForSeconds(4f);
		bossLeft.GetComponent<TweenPosition>().PlayReverse();
		bossRight.GetComponent<TweenPosition>().PlayReverse();
	}

	/// <summary>
	/// Blinks the goals, fills the left and right objective banners, sets the wave text and slides
	/// the banners in. After _fTimeIntro it may report the wave to the level manager, then slides
	/// them out.
	/// </summary>
	public IEnumerator waveGo()
	{
		blinkGoals ();

		// ENEMIES
		if (iTargetEnemies == 0) 
        {
			// A zero target clears the count and shows the done marker instead.
			labelObjetiveEnemiesLeft.text = "";
			labelObjetiveEnemiesRight.text = "";
			doneEnemiesLeft.SetActive (true);
			doneEnemiesRight.SetActive (true);
		} else 
        {
			labelObjetiveEnemiesLeft.text = iTargetEnemies.ToString();
			labelObjetiveEnemiesRight.text = iTargetEnemies.ToString();
			doneEnemiesLeft.SetActive (false);
			doneEnemiesRight.SetActive (false);
		}

		// CRYSTALS
		if (iTargetCrystals == 0) 
        {
			labelObjetiveCrystalsLeft.text = "";
			labelObjetiveCrystalsRight.text= "";
			doneCrystalsLeft.SetActive (true);
			doneCrystalsRight.SetActive (true);
		} else 
        {
			labelObjetiveCrystalsLeft.text = iTargetCrystals.ToString();
			labelObjetiveCrystalsRight.text = iTargetCrystals.ToString();
			doneCrystalsLeft.SetActive (false);
			doneCrystalsRight.SetActive (false);
		}

		// The wave text has to be set before the wave banners start moving.
		showWave ();

		// The objective banners move only in adventure mode, while the wave banners move in every
		// mode.
		waveLeft.GetComponent<TweenPosition>().enabled = true;
		waveRight.GetComponent<TweenPosition>().enabled = true;

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
        {
            objetiveCrystalsLeft.GetComponent<TweenPosition>().enabled = true;
            objetiveCrystalsRight.GetComponent<TweenPosition>().enabled = true;
            objetiveEnemiesLeft.GetComponent<TweenPosition>().enabled = true;
            objetiveEnemiesRight.GetComponent<TweenPosition>().enabled = true;
        }

        waveLeft.GetComponent<TweenPosition>().PlayForward();
        waveRight.GetComponent<TweenPosition>().PlayForward();

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
        {
            objetiveCrystalsLeft.GetComponent<TweenPosition>().PlayForward();
            objetiveCrystalsRight.GetComponent<TweenPosition>().PlayForward();
            objetiveEnemiesLeft.GetComponent<TweenPosition>().PlayForward();
            objetiveEnemiesRight.GetComponent<TweenPosition>().PlayForward();
        }

        // Banners hold for the full intro, the same span the blink coroutines run.
        yield return new WaitForSeconds (_fTimeIntro);

		// Not reported on mission index 0, so the first wave never sets the wave-finished flag
		// here.
		if (hLevelManager.getCurrentMission() != 0)
		{
			Debug.Log ("He llegado ahora");
			hLevelManager.SetWaveFinished (true);
		}

		waveLeft.GetComponent<TweenPosition>().PlayReverse ();
		waveRight.GetComponent<TweenPosition>().PlayReverse ();

        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
        {
            objetiveCrystalsLeft.GetComponent<TweenPosition>().PlayReverse();
            objetiveCrystalsRight.GetComponent<TweenPosition>().PlayReverse();
            objetiveEnemiesLeft.GetComponent<TweenPosition>().PlayReverse();
            objetiveEnemiesRight.GetComponent<TweenPosition>().PlayReverse();
        }
    }

	/// <summary>
	/// Slides the buy-ammo prompt in, fades it out from 1.1 s on, holds 8 s, then slides it back.
	/// The alpha tween is disabled 0.3 s after that.
	/// </summary>
	public IEnumerator cartelBuyAmmo()
	{
		bBuyAmmo.GetComponent<TweenPosition>().enabled = true;
		bBuyAmmo.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.1f);
		// The fade target is set to 0 just for this run.
		bBuyAmmo.GetComponent<TweenAlpha>().enabled = true;
		bBuyAmmo.GetComponent<TweenAlpha>().to = 0;
		bBuyAmmo.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(8f);
		// The fade target goes back to 1 before the slide out.
		bBuyAmmo.GetComponent<TweenAlpha>().to = 1;
		bBuyAmmo.GetComponent<TweenPosition>().PlayReverse();
		yield return new WaitForSeconds(0.3f);
		bBuyAmmo.GetComponent<TweenAlpha>().enabled = false;
	}

    /// <summary>
    /// Delays the score panel by 1.5 s after a survival run ends.
    /// </summary>
    IEnumerator ScreenScore()
    {
        yield return new WaitForSeconds(1.5f);

        showPanelScore();
    }

    /// <summary>
    /// Also starts the game-over routine of the camera's CCameraIntro on the SinglePlayerCamera
    /// object.
    /// </summary>
    public void showPanelScore()
    {
        panelScore.SetActive(true);
        StartCoroutine(GameObject.Find("SinglePlayerCamera").GetComponent<CCameraIntro>().GameOverSurvival());
    }

	/// <summary>
	/// Resets the HUD counters to the wave's full targets and blinks them. A zero crystal target
	/// shows the done marker and a gray icon instead. Survival mode always shows and blinks the
	/// enemy counter, even with target 0. The clock blink starts in every case.
	/// </summary>
	public void blinkGoals()
	{
        if (iTargetCrystals > 0)
        {
            LabelCrystalCount.enabled = true;
            SpriteDoneCrystal.enabled = false;

            // TweenColor with zero duration sets the tint at once, undoing the gray left by a met
            // goal.
            TweenColor.Begin(SpriteCrystalIcon.gameObject, 0f, Color.white);

            LabelCrystalCount.text = iTargetCrystals.ToString();
            StartCoroutine(blinkCrystals());
        }
        else
        {
            LabelCrystalCount.enabled = false;
            SpriteDoneCrystal.enabled = true;

            TweenColor.Begin(SpriteCrystalIcon.gameObject, 0f, Color.gray);
        }
		// The mode test makes survival show the enemy count whatever the target.
		if (iTargetEnemies > 0 || goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL) 
		{
			LabelEnemyCount.enabled = true;
            SpriteDoneEnemy.enabled = false;

            TweenColor.Begin(SpriteEnemyIcon.gameObject, 0f, Color.white);

			LabelEnemyCount.text = iTargetEnemies.ToString();
			StartCoroutine (blinkEnemies ());
		}
        else
        {
            LabelEnemyCount.enabled = false;
            SpriteDoneEnemy.enabled = true;

            TweenColor.Begin(SpriteEnemyIcon.gameObject, 0f, Color.gray);
        }

        StartCoroutine(blinkClock());
    }

    /// <summary>
    /// Writes the mission time, then toggles the label each _fBlinkFreq until _fTimeIntro has
    /// passed. With 5 s and 0.5 s that is 10 toggles.
    /// </summary>
    IEnumerator blinkClock()
    {
        float counter = 0;
        showTime((int)hLevelManager.getMissionTime());

        while (counter < _fTimeIntro)
        {
            labelCurrentTime.enabled = !labelCurrentTime.enabled;
            yield return new WaitForSeconds(_fBlinkFreq);
            counter += _fBlinkFreq;
        }

        // Forces the label visible, whatever the last toggle left.
        labelCurrentTime.enabled = true;
    }

    /// <summary>
    /// The crystal icon follows the label's toggled state, so both blink in step.
    /// </summary>
    IEnumerator blinkCrystals()
	{
		float counter = 0;

		while (counter < _fTimeIntro)
		{
			LabelCrystalCount.enabled = !LabelCrystalCount.enabled;
			SpriteCrystalIcon.enabled = LabelCrystalCount.enabled;
			yield return new WaitForSeconds(_fBlinkFreq);
			counter += _fBlinkFreq;
		}

		LabelCrystalCount.enabled = true;
		SpriteCrystalIcon.enabled = true;
	}

	IEnumerator blinkEnemies()
	{
		float counter = 0;

		while (counter < _fTimeIntro)
		{
			LabelEnemyCount.enabled = !LabelEnemyCount.enabled;
			SpriteEnemyIcon.enabled = LabelEnemyCount.enabled;
			yield return new WaitForSeconds(_fBlinkFreq);
			counter += _fBlinkFreq;
		}

		LabelEnemyCount.enabled = true;
		SpriteEnemyIcon.enabled = true;
	}

	/// <summary>
	/// The localized format takes the 1-based wave number and the total, so mission index 0 of 5
	/// gives wave 1 of 5.
	/// </summary>
	private void showWave()
	{
		string text = string.Format(CLocalization.GetText("hud.current_wave"), (iCurrentMission + 1), _numMissions);
		
		labelWaveLeft.text = text;
		labelWaveRight.text = text;
		labelWaveCenter.text = text;
	}

	/// <summary>
	/// A locked banner: waits for the flag, plays rotation and slide, and plays the hurry-up sound.
	/// It holds 2.75 s, slides out, waits 1 s for the reverse to finish, then disables the tweens
	/// and releases the flag.
	/// </summary>
	public IEnumerator metodoHurry()
	{
		// Polls every 0.1 s; several callers queue up this way, with no fixed order between them.
		while (_bLockCarteles) 
		{
			yield return new WaitForSeconds (0.1f);
		}

		_bLockCarteles = true;

		HurryUpLeft.GetComponent<TweenRotation>().enabled = true;
		HurryUpRight.GetComponent<TweenRotation>().enabled = true;
		HurryUpLeft.GetComponent<TweenPosition>().enabled = true;
		HurryUpRight.GetComponent<TweenPosition>().enabled = true;
		HurryUpLeft.GetComponent<TweenRotation>().PlayForward();
		HurryUpRight.GetComponent<TweenRotation>().PlayForward();
		HurryUpLeft.GetComponent<TweenPosition>().PlayForward();
		HurryUpRight.GetComponent<TweenPosition>().PlayForward();

        //Sonido hurry up!
        _soundManager.playSound(CSoundManager.SOUND.SND_HURRY_UP, transform.position, goProfile.getSoundVol());

        // Hold time before the slide-out.
        yield return new WaitForSeconds (2.75f);

		HurryUpLeft.GetComponent<TweenPosition>().PlayReverse ();
		HurryUpRight.GetComponent<TweenPosition>().PlayReverse ();

		// Gives the reverse tween time to finish before the tweens are disabled.
		yield return new WaitForSeconds (1f);

		HurryUpLeft.GetComponent<TweenRotation>().enabled = false;
		HurryUpRight.GetComponent<TweenRotation>().enabled = false;
		HurryUpLeft.GetComponent<TweenPosition>().enabled = false;
		HurryUpRight.GetComponent<TweenPosition>().enabled = false;

		// Released last, so the next locked banner starts only after this one is off screen.
		_bLockCarteles = false;
	}

	/// <summary>
	/// Fills the power-up text and icon, activates the three objects and plays all four tweens. It
	/// holds 2.75 s, reverses them for 1 s, then disables and deactivates everything. It does not
	/// take the banner lock, and every call shares the same three objects.
	/// </summary>
	public IEnumerator ShowPowerUpSign(string Message, string SpriteName)
	{
		PowerUpLeft.GetComponent<UILabel>().text = Message;
		PowerUpRight.GetComponent<UILabel>().text = Message;
		PowerUpIcon.GetComponent<UISprite>().spriteName = SpriteName;

        PowerUpLeft.SetActive(true);
        PowerUpRight.SetActive(true);
        PowerUpIcon.SetActive(true);

		TweenPosition TweenLeft = PowerUpLeft.GetComponent<TweenPosition>();
		TweenPosition TweenRight = PowerUpRight.GetComponent<TweenPosition>();
		TweenScale TweenScaleIcon = PowerUpIcon.GetComponent<TweenScale>();
		TweenAlpha TweenAlphaIcon = PowerUpIcon.GetComponent<TweenAlpha>();

		TweenLeft.enabled = true;
		TweenRight.enabled = true;
		TweenScaleIcon.enabled = true;
		TweenAlphaIcon.enabled = true;

		TweenLeft.PlayForward ();
		TweenRight.PlayForward ();
		TweenAlphaIcon.PlayForward ();
		TweenScaleIcon.PlayForward ();

		// Same 2.75 s hold and 1 s reverse as metodoHurry.
		yield return new WaitForSeconds (2.75f);

		TweenLeft.PlayReverse ();
		TweenRight.PlayReverse ();
		TweenAlphaIcon.PlayReverse ();
		TweenScaleIcon.PlayReverse ();

		yield return new WaitForSeconds (1f);

		TweenLeft.enabled = false;
		TweenRight.enabled = false;
		TweenScaleIcon.enabled = false;
		TweenAlphaIcon.enabled = false;

		PowerUpLeft.SetActive(false);
		PowerUpRight.SetActive(false);
		PowerUpIcon.SetActive(false);
	}

	/// <summary>
	/// Locked time-out banner (1.5 s in). It then clears the level manager's timeout flag, waits 1
	/// s, runs the fade, and opens the continue panel or, in survival mode, the score screen.
	/// </summary>
	public IEnumerator metodoTimeOut()
	{
		while (_bLockCarteles) 
		{
			yield return new WaitForSeconds (0.1f);
		}

		_bLockCarteles = true;

		timeOutLeft.GetComponent<TweenPosition>().enabled = true;
		timeOutRight.GetComponent<TweenPosition>().enabled = true;
		timeOutLeft.GetComponent<TweenPosition>().PlayForward();
		timeOutRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.5f);

		timeOutLeft.GetComponent<TweenPosition>().PlayReverse();
		timeOutRight.GetComponent<TweenPosition>().PlayReverse();

		// The flag is released before the fade and the panel, so other banners can run while they
		// show.
		_bLockCarteles = false;

		// Resets the timeout flag before showPanelContinue runs.
		hLevelManager.SetTimeoutFinished(false);

		yield return new WaitForSeconds (1f);

		// FadeOut and FadeIn are called back to back on the same Fade component.
		GameObject.Find ("Hud/Fade").GetComponent<Fade>().FadeOut ();
		GameObject.Find ("Hud/Fade").GetComponent<Fade>().FadeIn ();

		// showPanelContinue only acts on its first call per scene.
		showPanelContinue ();
	}

	/// <summary>
	/// Hides the wave counter, shows the wave-complete banner for 2 s and slides it out. One second
	/// later it calls startWave, so each completion starts the next wave's intro.
	/// </summary>
	public IEnumerator waveComplete()
	{
        waveHud.SetActive(false);
        waveCompleteLeft.GetComponent<TweenPosition>().enabled = true;
		waveCompleteRight.GetComponent<TweenPosition>().enabled = true;
		waveCompleteLeft.GetComponent<TweenPosition>().PlayForward();
		waveCompleteRight.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds (2f);

		waveCompleteLeft.GetComponent<TweenPosition>().PlayReverse();
		waveCompleteRight.GetComponent<TweenPosition>().PlayReverse();

		yield return new WaitForSeconds (1.0f);

		// Chains straight into the next wave, reading new targets from the level manager.
		startWave ();
	}

	/// <summary>
	/// Shows the level-complete banner for 2 s and hides the wave counter. Unlike waveComplete,
	/// nothing runs afterwards.
	/// </summary>
	public IEnumerator metodoLevelComplete()
	{
        waveHud.SetActive(false);
        levelCompleteLeft.GetComponent<TweenPosition>().enabled = true;
		levelCompleteRight.GetComponent<TweenPosition>().enabled = true;
		levelCompleteLeft.GetComponent<TweenPosition>().PlayForward();
		levelCompleteRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds (2f);
		levelCompleteLeft.GetComponent<TweenPosition>().PlayReverse();
		levelCompleteRight.GetComponent<TweenPosition>().PlayReverse();
	}

	/// <summary>
	/// Locked banner for the enemy goal. It counts toward CartelsFinished only after it has fully
	/// played.
	/// </summary>
	public IEnumerator metodoEnemiesKilled()
	{
		while (_bLockCarteles) 
		{
			yield return new WaitForSeconds (0.1f);
		}

		_bLockCarteles = true;

		zombieKilledLeft.GetComponent<TweenPosition>().enabled = true;
		zombieKilledRight.GetComponent<TweenPosition>().enabled = true;
		zombieKilledLeft.GetComponent<TweenPosition>().PlayForward();
		zombieKilledRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		zombieKilledLeft.GetComponent<TweenPosition>().PlayReverse();
		zombieKilledRight.GetComponent<TweenPosition>().PlayReverse();

		_bLockCarteles = false;
		// Counted after the lock is released, so a check made during the banner still sees it as
		// unfinished.
		_iNumCarteles ++;
	}

	/// <summary>
	/// Same flow as metodoEnemiesKilled, for the crystal goal; both add to the same counter.
	/// </summary>
	public IEnumerator metodoCrystalObtained()
	{
		while (_bLockCarteles) 
		{
			yield return new WaitForSeconds (0.1f);
		}

		_bLockCarteles = true;

		crystalsLeft.GetComponent<TweenPosition>().enabled = true;
		crystalsRight.GetComponent<TweenPosition>().enabled = true;
		crystalsLeft.GetComponent<TweenPosition>().PlayForward();
		crystalsRight.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		crystalsLeft.GetComponent<TweenPosition>().PlayReverse();
		crystalsRight.GetComponent<TweenPosition>().PlayReverse();

		_bLockCarteles = false;
		_iNumCarteles ++;
	}

    /// <summary>
    /// Survival form of showEnemiesKilled. It sends a skull icon from vPos and shows the hero's
    /// total kills rather than a remaining count.
    /// </summary>
    public void showEnemiesKilledSurvival(Transform vPos)
    {
        if (!bFirst)
        {
            for (int i = 0; i < goEnemiesDead.Length; i++)
            {
                if (!goEnemiesDead[i].activeInHierarchy)
                {
                    // A zero-length TweenPosition puts the icon at vPos's local position at once.
                    // TweenTransform then moves it toward the enemy icon over 0.8 s, and Update
                    // retires it on arrival.
                    TweenPosition.Begin(goEnemiesDead[i], 0, vPos.localPosition);
                    goEnemiesDead[i].SetActive(true);
                    TweenTransform.Begin(goEnemiesDead[i], 0.8f, goEnemiesDead[i].transform, SpriteEnemyIcon.gameObject.transform);
                    // Setting i to the length ends the search after the first free slot, so one
                    // kill launches at most one icon.
                    i = goEnemiesDead.Length;
                }
            }
        }

        // Cleared even when the icon step was skipped, so only the first call of any icon kind
        // goes without an icon.
        bFirst = false;

        // Despite the field name, this holds the total kill count in survival mode.
        iRemainingEnemies = goHero.getKilledEnemies();
        LabelEnemyCount.text = iRemainingEnemies.ToString();
    }

    /// <summary>
    /// Sends a skull icon from vPos and updates the remaining-enemy count. When nothing remains, or
    /// there was no target, it hides the count and shows the done marker.
    /// </summary>
    public void showEnemiesKilled(Transform vPos)
    {
        if (!bFirst)
        {
            for (int i = 0; i < goEnemiesDead.Length; i++)
            {
                if (!goEnemiesDead[i].activeInHierarchy)
                {
                    TweenPosition.Begin(goEnemiesDead[i], 0, vPos.localPosition);
                    goEnemiesDead[i].SetActive(true);
                    TweenTransform.Begin(goEnemiesDead[i], 0.8f, goEnemiesDead[i].transform, SpriteEnemyIcon.gameObject.transform);
                    i = goEnemiesDead.Length;
                }
            }
        }

        bFirst = false;

        // Example: target 10 and 10 kills give 0, so the counter hides, the done marker shows and
        // the icon turns gray.
        iRemainingEnemies = iTargetEnemies - goHero.getKilledEnemies();

        // A zero target also takes the done branch, whatever the kill count.
        if (iTargetEnemies > 0 && iRemainingEnemies > 0)
            LabelEnemyCount.text = iRemainingEnemies.ToString();
        else
        {
            LabelEnemyCount.enabled = false;
            SpriteDoneEnemy.enabled = true;
        }

        // The gray tint depends only on the remaining count; with target 0 it also applies once
        // any remaining value is 0 or less.
        if (iRemainingEnemies <= 0)
        {
            TweenColor.Begin(SpriteEnemyIcon.gameObject, 0f, Color.gray);
        }
    }

	/// <summary>
	/// Crystal version of showEnemiesKilled: it flies a crystal icon and counts down the crystals
	/// still needed.
	/// </summary>
	public void showPickedCrystals(Transform vPos)
	{
		if (!bFirst)
		{
			for (int i = 0; i < goCrystals.Length; i++) 
			{
				if(!goCrystals[i].activeInHierarchy)
				{
					TweenPosition.Begin(goCrystals[i], 0, vPos.localPosition);
					goCrystals[i].SetActive(true);
					TweenTransform.Begin(goCrystals[i], 0.8f, goCrystals[i].transform, SpriteCrystalIcon.gameObject.transform);
					i = goCrystals.Length;
				}
			}
		}

		bFirst = false;

		// Example: target 5 with 2 picked gives 3 on the counter; at 5 picked the counter hides
		// and the done marker shows.
		iRemainingCrystals = iTargetCrystals - goHero.getPickedCrystals();

		if (iTargetCrystals > 0 && iRemainingCrystals > 0)
			LabelCrystalCount.text = iRemainingCrystals.ToString();
        else
        {
			LabelCrystalCount.enabled = false;
            SpriteDoneCrystal.enabled = true;
		}

		if (iRemainingCrystals <= 0) 
		{
			TweenColor.Begin(SpriteCrystalIcon.gameObject, 0f, Color.gray);
		}
	}

    /// <summary>
    /// Fills the game-complete panel from the profile's reward level and language. Level 0 or any
    /// value above 3 hides the panel. It then raises the stored difficulty by one, capped at 2.
    /// </summary>
    public void cartelGameCompleteInfo()
    {
        UILabel cartelInfo2 = GameObject.Find("PanelInfoGame").transform.GetChild(1).GetComponent<UILabel>();
        UILabel cartelInfo3 = GameObject.Find("PanelInfoGame").transform.GetChild(2).GetComponent<UILabel>();
        UILabel cartelInfo4 = GameObject.Find("PanelInfoGame").transform.GetChild(3).GetComponent<UILabel>();

        // Panel labels are children 1 to 3 of PanelInfoGame. A language other than English or
        // Spanish leaves their text as it was but still shows the panel.
        switch (goProfile.getRewardLvl1())
        {
            case 0:
                cartelGameComplete.SetActive(false);
                break;
            case 1:
                switch (goProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        cartelInfo2.text = "WORLD 1 COMPLETED.";
                        cartelInfo3.text = "HARD DIFFICULTY MODE UNLOCKED.";
                        cartelInfo4.text = "REWARD: 2000 COINS OBTAINED";
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        cartelInfo2.text = "MUNDO 1 COMPLETADO.";
                        cartelInfo3.text = "MODO DIFÍCIL DESBLOQUEADO.";
                        cartelInfo4.text = "RECOMPENSA: 2000 MONEDAS OBTENIDAS.";
                        break;
                }
                cartelGameComplete.SetActive(true);
                break;
            case 2:
                switch (goProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        cartelInfo2.text = "WORLD 1 COMPLETED.";
                        cartelInfo3.text = "NIGHTMARE DIFFICULTY MODE UNLOCKED.";
                        cartelInfo4.text = "REWARD: 3000 COINS OBTAINED.";
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        cartelInfo2.text = "MUNDO 1 COMPLETADO.";
                        cartelInfo3.text = "MODO PESADILLA DESBLOQUEADO.";
                        cartelInfo4.text = "RECOMPENSA: 3000 MONEDAS OBTENIDAS.";
                        break;
                }
                cartelGameComplete.SetActive(true);
                break;
            case 3:
                switch (goProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        cartelInfo2.text = "WORLD 1 COMPLETED.";
                        cartelInfo3.text = "REWARD: 4000 COINS OBTAINED.";
                        cartelInfo4.text = "";
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        cartelInfo2.text = "MUNDO 1 COMPLETADO.";
                        cartelInfo3.text = "RECOMPENSA: 4000 MONEDAS OBTENIDAS.";
                        cartelInfo4.text = "";
                        break;
                }
                cartelGameComplete.SetActive(true);
                break;
            default:
                cartelGameComplete.SetActive(false);
                break;
        }

        // Difficulty steps 0 to 1 to 2 and then stays at 2, whatever the reward branch was.
        if (goProfile.getDifficulty() < 2)
            goProfile.setDifficulty(goProfile.getDifficulty() + 1);
    }

    /// <summary>
    /// Closes the game-complete panel, shows the loading panel without its world and level
    /// pictures, sets a static flag on MainMenu2 and loads the menu scene.
    /// </summary>
    public void exitPanelCompleteGameInfo()
    {
        cartelGameComplete.SetActive(false);

        panelLoad.SetActive(true);
        UISprite worldLoading = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite levelLoading = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
        worldLoading.enabled = false;
        levelLoading.enabled = false;

        // The static flag is set before the scene change, so the menu scene can read it after
        // loading.
        MainMenu2.defeatSharkon = true;
        Application.LoadLevel("menu2");
    }

	/// <summary>
	/// Formats whole seconds as mm:ss; 125 gives 02:05. Values below zero pass through unchanged as
	/// seconds.
	/// </summary>
	public void showTime(int time)
	{
        labelCurrentTime.text = string.Format("{0:00}:{1:00}",getMinutes(time, 0),getSeconds(time));
    }

	/// <summary>
	/// Picks the three face sprites from the profile's hero type and colour. A combination with no
	/// branch leaves the current sprite names.
	/// </summary>
	private void setFace()
	{
		if (goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_URIEL)
		{
			if (goProfile.getColor() == CHeroManager.HERO_COLORS.COLOR_RED)
			{
				SpriteFaceNormal.spriteName = "uriel_normal_red";
				SpriteFaceDead.spriteName = "uriel_defeated_red";
				SpriteFaceDamage.spriteName = "uriel_damaged_red";
			}
			else if (goProfile.getColor () == CHeroManager.HERO_COLORS.COLOR_BLUE)
			{
				SpriteFaceNormal.spriteName = "uriel_normal_blue";
				SpriteFaceDead.spriteName = "uriel_defeated_blue";
				SpriteFaceDamage.spriteName = "uriel_damaged_blue";
			}
			else if (goProfile.getColor () == CHeroManager.HERO_COLORS.COLOR_GREEN)
			{
				SpriteFaceNormal.spriteName = "uriel_normal_green";
				SpriteFaceDead.spriteName = "uriel_damaged_green";
				SpriteFaceDamage.spriteName = "uriel_damaged_green";
			}
			else if (goProfile.getColor() == CHeroManager.HERO_COLORS.COLOR_YELLOW)
			{
				SpriteFaceNormal.spriteName = "uriel_normal_yellow";
				SpriteFaceDead.spriteName = "uriel_defeated_yellow";
				SpriteFaceDamage.spriteName = "uriel_damaged_yellow";
			}
		}
		else if (goProfile.getType() == CHeroManager.HERO_TYPES.TYPE_LYDA)
		{
			if (goProfile.getColor() == CHeroManager.HERO_COLORS.COLOR_RED)
			{
				SpriteFaceNormal.spriteName = "lyda_normal_red";
				SpriteFaceDead.spriteName = "lyda_defeated_red";
				SpriteFaceDamage.spriteName = "lyda_damaged_red";
			}
			else if (goProfile.getColor () == CHeroManager.HERO_COLORS.COLOR_BLUE)
			{
				SpriteFaceNormal.spriteName = "lyda_normal_blue";
				SpriteFaceDead.spriteName = "lyda_defeated_blue";
				SpriteFaceDamage.spriteName = "lyda_damaged_blue";
			}
			else if (goProfile.getColor () == CHeroManager.HERO_COLORS.COLOR_GREEN)
			{
				SpriteFaceNormal.spriteName = "lyda_normal_green";
				SpriteFaceDead.spriteName = "lyda_damaged_green";
				SpriteFaceDamage.spriteName = "lyda_damaged_green";
			}
			else if(goProfile.getColor() == CHeroManager.HERO_COLORS.COLOR_YELLOW)
			{
				SpriteFaceNormal.spriteName = "lyda_normal_yellow";
				SpriteFaceDead.spriteName = "lyda_defeated_yellow";
				SpriteFaceDamage.spriteName = "lyda_damaged_yellow";
			}
		}
	}

	/// <summary>
	/// True once as many objective banners have finished as the wave had goals; with no goals it is
	/// true straight after startWave.
	/// </summary>
	public bool CartelsFinished() {
		return _iNumGoals == _iNumCarteles;
	}

    /// <summary>
    /// Gives all five hearts the colour's sprite and keeps it in _sBackUpSpriteName for showLife.
    /// An unmatched colour changes nothing.
    /// </summary>
    private void setHearts()
    {
        switch (goProfile.getColor())
        {
            case CHeroManager.HERO_COLORS.COLOR_BLUE:
                _sBackUpSpriteName = "life_player_blue";

                SpriteHeart1.spriteName = "life_player_blue";
                SpriteHeart2.spriteName = "life_player_blue";
                SpriteHeart3.spriteName = "life_player_blue";
                SpriteHeart4.spriteName = "life_player_blue";
                SpriteHeart5.spriteName = "life_player_blue";
                break;
            case CHeroManager.HERO_COLORS.COLOR_GREEN:
                    _sBackUpSpriteName = "life_player_green";

                    SpriteHeart1.spriteName = "life_player_green";
                    SpriteHeart2.spriteName = "life_player_green";
                    SpriteHeart3.spriteName = "life_player_green";
                    SpriteHeart4.spriteName = "life_player_green";
                    SpriteHeart5.spriteName = "life_player_green";
                    break;
            case CHeroManager.HERO_COLORS.COLOR_RED:
                _sBackUpSpriteName = "life_player_red";

                SpriteHeart1.spriteName = "life_player_red";
                SpriteHeart2.spriteName = "life_player_red";
                SpriteHeart3.spriteName = "life_player_red";
                SpriteHeart4.spriteName = "life_player_red";
                SpriteHeart5.spriteName = "life_player_red";
                break;
            case CHeroManager.HERO_COLORS.COLOR_YELLOW:
                _sBackUpSpriteName = "life_player_yellow";

                SpriteHeart1.spriteName = "life_player_yellow";
                SpriteHeart2.spriteName = "life_player_yellow";
                SpriteHeart3.spriteName = "life_player_yellow";
                SpriteHeart4.spriteName = "life_player_yellow";
                SpriteHeart5.spriteName = "life_player_yellow";

                break;
        }
    }

    /// <summary>
    /// The normal face fades out over 0.1 s while the damage face and the overlay snap in over 0.02
    /// s.
    /// </summary>
    public void bloodOn()
    {
        TweenAlpha.Begin(SpriteFaceNormal.gameObject, 0.1f, 0);
        TweenAlpha.Begin(SpriteFaceDamage.gameObject, 0.02f, 1);
        TweenAlpha.Begin(sBlood.gameObject, 0.02f, 1);
    }

    /// <summary>
    /// The damage face and overlay fade out over 0.2 s while the normal face returns over 0.4 s, so
    /// the faces briefly cross.
    /// </summary>
    public void bloodOff()
    {
        TweenAlpha.Begin(SpriteFaceDamage.gameObject, 0.2f, 0);
        TweenAlpha.Begin(SpriteFaceNormal.gameObject, 0.4f, 1);
        TweenAlpha.Begin(sBlood.gameObject, 0.2f, 0);
    }

    /// <summary>
    /// Picks one of four overlay sprites; the tint set in Awake stays.
    /// </summary>
    public void randomColorBlood()
    {
        // Random.Range with ints excludes the upper bound, so aux is 1 to 100. Each remainder mod
        // 4 occurs 25 times, and the default case is never reached.
        int aux = UnityEngine.Random.Range(1, 101);

        switch (aux % 4)
        {
            case 0:
                sBlood.spriteName = "ScreenBlood01";
                break;
            case 1:
                sBlood.spriteName = "ScreenBlood02";
                break;
            case 2:
                sBlood.spriteName = "ScreenBlood03";
                break;
            case 3:
                sBlood.spriteName = "ScreenBlood04";
                break;
            default:
                sBlood.spriteName = "ScreenBlood01";
                break;
        }
    }

    /// <summary>
    /// Every call sets all five hearts. Each heart covers a fifth of max life, hearts above the one
    /// holding current life become the empty sprite at alpha 0.5, and hearts below are full. The
    /// heart holding current life gets alpha 1 - min(bandTop - life, step) / (1.5 * step), which
    /// runs from 1 at the top of its band down to 1/3 at the bottom. Example: max 100 and life 70
    /// give step 20, heart 5 empty, and heart 4 at 1 - 10/30 ≈ 0.67.
    /// </summary>
    public void showLife()
    {
		// Width of one heart's band.
		float stepLife = goHero.getMaxLife () / 5;
		// Alpha used for empty hearts.
		float lifeEmpty = 0.5f;

		//Life top - Partial shown
		if (goHero.getCurrentLife() > goHero.getMaxLife () * 0.8f)
		{
			// Top band: the missing life is capped at one step, so heart 5 never drops below 1/3
			// alpha while life is above 80%.
			SpriteHeart5.alpha = 1 - Mathf.Min (goHero.getMaxLife () * 1.0f - goHero.getCurrentLife(), stepLife) / (stepLife * 1.5f);
			SpriteHeart4.alpha = 1;
			SpriteHeart3.alpha = 1;
			SpriteHeart2.alpha = 1;
			SpriteHeart1.alpha = 1;

			SpriteHeart5.spriteName = _sBackUpSpriteName;
			SpriteHeart4.spriteName = _sBackUpSpriteName;
			SpriteHeart3.spriteName = _sBackUpSpriteName;
			SpriteHeart2.spriteName = _sBackUpSpriteName;
			SpriteHeart1.spriteName = _sBackUpSpriteName;
		}
		else
		{
			// Heart 5 is marked empty before the lower bands are tested, so each deeper branch
			// only handles the hearts below it.
			SpriteHeart5.alpha = lifeEmpty;
			SpriteHeart5.spriteName = "life_empty";

			//Life middle 4 - Partial shown
			if (goHero.getCurrentLife() > goHero.getMaxLife () * 0.6f)
			{
				// Same formula with the band top at 80% of max life.
				SpriteHeart4.alpha = 1 - Mathf.Min (goHero.getMaxLife () * 0.8f - goHero.getCurrentLife(), stepLife) / (stepLife * 1.5f);
				SpriteHeart3.alpha = 1;
				SpriteHeart2.alpha = 1;
				SpriteHeart1.alpha = 1;

				SpriteHeart4.spriteName = _sBackUpSpriteName;
				SpriteHeart3.spriteName = _sBackUpSpriteName;
				SpriteHeart2.spriteName = _sBackUpSpriteName;
				SpriteHeart1.spriteName = _sBackUpSpriteName;
			}
			else
			{
				SpriteHeart4.alpha = lifeEmpty;
				SpriteHeart4.spriteName = "life_empty";

				//Life middle 3 - Partial shown
				if (goHero.getCurrentLife() > goHero.getMaxLife () * 0.4f)
				{
					SpriteHeart3.alpha = 1 - Mathf.Min (goHero.getMaxLife () * 0.6f - goHero.getCurrentLife(), stepLife) / (stepLife * 1.5f);
					SpriteHeart2.alpha = 1;
					SpriteHeart1.alpha = 1;
					
					SpriteHeart3.spriteName = _sBackUpSpriteName;
					SpriteHeart2.spriteName = _sBackUpSpriteName;
					SpriteHeart1.spriteName = _sBackUpSpriteName;
				}
				else
				{
					SpriteHeart3.alpha = lifeEmpty;
					SpriteHeart3.spriteName = "life_empty";

					//Life middle 2 - Partial shown
					if (goHero.getCurrentLife() > goHero.getMaxLife () * 0.2f)
					{
						SpriteHeart2.alpha = 1 - Mathf.Min (goHero.getMaxLife () * 0.4f - goHero.getCurrentLife(), stepLife) / (stepLife * 1.5f);
						SpriteHeart1.alpha = 1;

						SpriteHeart2.spriteName = _sBackUpSpriteName;
						SpriteHeart1.spriteName = _sBackUpSpriteName;
					}
					else
					{
						SpriteHeart2.alpha = lifeEmpty;
						SpriteHeart2.spriteName = "life_empty";

						//Life low 1 - Partial shown
						if (goHero.getCurrentLife() > 0)
						{
							// Last band: any positive life keeps heart 1 partly visible.
							SpriteHeart1.alpha = 1 - Mathf.Min (goHero.getMaxLife () * 0.2f - goHero.getCurrentLife(), stepLife) / (stepLife * 1.5f);
						
							SpriteHeart1.spriteName = _sBackUpSpriteName;
						}
						else
						{
							SpriteHeart1.alpha = lifeEmpty;
							SpriteHeart1.spriteName = "life_empty";
						}
					}
				}
			}
		}

		// The dead face swaps in only at exactly zero life.
		if(goHero.getCurrentLife() == 0)
		{
			TweenAlpha.Begin(SpriteFaceNormal.gameObject, 0.5f, 0);
			TweenAlpha.Begin(SpriteFaceDead.gameObject, 0.5f, 1);
		}
    }

    /// <summary>
    /// Returns the hundreds digit for i = 3 and the tens digit for i = 2; any other i returns n
    /// unchanged. Example: 4567 gives 5 for i = 3 and 6 for i = 2.
    /// </summary>
    private int getNumber(int n, int i)
    {
        if(i == 3)
        {
            n = n % 1000;
            n = n / 100;
        }
        else if(i == 2)
        {
            n = n % 100;
            n = n / 10;
        }
        return n;
    }

    /// <summary>
    /// Counts decimal digits recursively: 4567 gives 4, and any n below 10, negatives included,
    /// gives 1.
    /// </summary>
    private int cifras(int n)
    {
        if (n < 10) return 1;
        return 1 + cifras(n/10);
    }

    /// <summary>
    /// Adds one minute per 60 seconds subtracted, recursing once per minute: getMinutes(125, 0)
    /// gives 2.
    /// </summary>
    private int getMinutes(int s, int m)
    {
        if (s >= 60)
            m = getMinutes(s - 60, m + 1);
        return m;
    }

    /// <summary>
    /// Subtracts 60 until under a minute; for non-negative s it equals s % 60, so 125 gives 5.
    /// </summary>
    private int getSeconds(int s)
    {
        if (s >= 60)
            s = getSeconds(s - 60);
        return s;
    }
    
    /// <summary>
    /// Forwards to the profile, so callers get the colour the HUD was set up with.
    /// </summary>
    public CHeroManager.HERO_COLORS getColor()
    {
        return goProfile.getColor();
    }

    public CHeroManager.HERO_TYPES getType()
    {
        return goProfile.getType();
    }

    /// <summary>
    /// Shows and fades in the pause panel, turns off both joysticks, hides the pause button and
    /// puts the level into the pause state. It then takes a quarter-size snapshot of the game
    /// camera to show behind the panel.
    /// </summary>
    public void activatePanelPause()
    {
        panelPause.SetActive(true);
        _hInputManager.setActiveRightJoystick(false);
        _hInputManager.setActiveLeftJoystick(false);
        buttonPause.enabled = false;
        panelPause.GetComponent<UIPanel>().alpha = 0;
        TweenAlpha.Begin(panelPause, 0.3f, 1);        
        // The pause state also stops Update from retiring flying icons.
        hLevelManager.setState(CLevelManager.STATES.STATE_PAUSE);
		// Each shift by two divides by 4, so a 1920x1080 screen gives 480x270. Depth is 16 bits
		// and the texture uses 8 samples of antialiasing.
		rt = RenderTexture.GetTemporary(Screen.width >> 2, Screen.height >> 2, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 8);
		
		// The camera is disabled so it stops drawing live; the manual Render below still draws one
		// frame into the texture.
		MainCamera.enabled = false;
		panelMainMenu.SetActive(false);
		
		// Pointing the camera at the texture only for that one Render leaves its normal output
		// unchanged.
		MainCamera.targetTexture = rt;
		MainCamera.Render();
		MainCamera.targetTexture = null;
		
		// RenderBG shows the frozen frame until hidePauseMenu takes it down.
		RenderBG.GetComponent<UITexture>().mainTexture = rt;
		RenderBG.GetComponent<UITexture>().enabled = true;
	}

	/// <summary>
	/// Undoes the snapshot from activatePanelPause. The texture is detached from RenderBG before it
	/// goes back to the pool. The level state and pause panel are left as they are.
	/// </summary>
	public void hidePauseMenu()
	{
		RenderBG.GetComponent<UITexture>().enabled = false;
		RenderBG.GetComponent<UITexture>().mainTexture = null;
		
		panelMainMenu.SetActive(true);
		MainCamera.enabled = true;
		// Returns the texture taken in activatePanelPause.
		RenderTexture.ReleaseTemporary(rt);
	}

    /// <summary>
    /// End-of-life screen, acting only on its first call per scene. It hides every flying icon.
    /// Survival mode saves the kill text and opens the score screen after 1.5 s; other modes show
    /// and lay out the continue panel. Then it fades the panel in, sets the lives display and flags
    /// the work as done.
    /// </summary>
    public void showPanelContinue()
    {
        if (bDoOnce)
        {
            // Indexes all four pools with the enemy pool's length.
            for (int i = 0; i < goEnemiesDead.Length; i++)
            {
                goEnemiesDead[i].SetActive(false);
                goCrystals[i].SetActive(false);
                goCoins[i].SetActive(false);
                goAmmo[i].SetActive(false);
            }

            panelMainMenu.SetActive(false);

            // In survival mode the continue panel is not activated here and its widgets are never
            // looked up.
            if (goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
            {
                _EnemiesDeath = LabelEnemyCount.text;
                StartCoroutine(ScreenScore());
            }
            else
            {
                goPanelContinue.SetActive(true);
                UISprite spriteContinues = GameObject.Find("SpriteContinues").GetComponent<UISprite>();

                _labelLivesContinue = GameObject.Find("SpriteContinues").transform.GetChild(0).GetComponent<UILabel>();
                _labelLivesBarContinue = GameObject.Find("labelLivesBarContinue").GetComponent<UILabel>();
                _labelLivesTotalContinue = GameObject.Find("labelLivesTotalContinue").GetComponent<UILabel>();

                // Counts above 9 take two digits, so the continue widgets move to a wider layout.
                if (CProfile.getLives() > 9)
                {
                    spriteContinues.transform.localPosition = new Vector3(-102.3f, -228.63f, 0);

                    _labelLivesContinue.transform.localPosition = new Vector3(68.1f, -4, 0);
                    _labelLivesBarContinue.transform.localPosition = new Vector3(112, -4, 0);
                    _labelLivesTotalContinue.transform.localPosition = new Vector3(157.8f, -4, 0);
                }
                else
                {
                    spriteContinues.transform.localPosition = new Vector3(-88.6f, -228.63f, 0);

                    _labelLivesContinue.transform.localPosition = new Vector3(56.7f, -4, 0);
                    _labelLivesBarContinue.transform.localPosition = new Vector3(89.4f, -4, 0);
                    _labelLivesTotalContinue.transform.localPosition = new Vector3(103.53f, -4, 0);
                }

                _spriteInfiniteLivesContinue = GameObject.Find("SpriteContinues").transform.GetChild(1).transform.GetChild(0).GetComponent<UISprite>();
            }
                
            // Re-enables the pause button that activatePanelPause hid.
            buttonPause.enabled = true;
            _hInputManager.setActiveLeftJoystick(false);
            _hInputManager.setActiveRightJoystick(false);
            TweenAlpha.Begin(goPanelContinue, 0.3f, 1);

            // -1 stands for unlimited lives and shows the infinite marker in place of numbers; the
            // continue-panel widgets change only in adventure mode.
            if (CProfile.getLives() == -1)
            {
                if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
                {
                    _spriteInfiniteLivesContinue.enabled = true;

                    _labelLivesContinue.enabled = false;
                    _labelLivesBarContinue.enabled = false;
                    _labelLivesTotalContinue.enabled = false;
                }

                _livesLabelCurrent.gameObject.SetActive(false);
                _livesLabelBar.gameObject.SetActive(false);
                _livesLabelTotal.gameObject.SetActive(false);

                _infiniteLives.SetActive(true);
            }
            else
            {
                if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
                {
                    _spriteInfiniteLivesContinue.enabled = false;
                    _labelLivesContinue.enabled = true;
                    _labelLivesBarContinue.enabled = true;
                    _labelLivesTotalContinue.enabled = true;
                    _labelLivesContinue.text = CProfile.getLives().ToString();
                    Debug.Log(CProfile.getMaxLives());
                    _labelLivesTotalContinue.text = CProfile.getMaxLives().ToString();
                }

                _infiniteLives.SetActive(false);
                refreshLivesLabel();
            }

            bDoOnce = false;
        }
    }

	/// <summary>
	/// Acts only while _bClickOnce is armed and disarms it at once. With lives left (any count but
	/// 0, including -1 for unlimited) the hero is released and the current scene reloads. With none
	/// left, the continue timer stops and the no-lives panel opens with localized text.
	/// </summary>
	public void continueYes()
	{
        if (_bClickOnce)
        {
            _bClickOnce = false;

            // The hero state is set before the reload path is chosen, so both modes apply it.
            if (CProfile.getLives() != 0)
            {
                goHero.setState(CHeroManager.HERO_STATE.ST_RELEASE);

                // Outside survival mode the reload waits 3.5 s in WaitForContinue.
                if (goProfile.getMode() != CProfile.MODE.MODE_SURVIVAL)
                {
                    StartCoroutine(WaitForContinue());
                }
                else
                {
                    // Survival mode reloads at once, after switching the loading picture to a
                    // per-language survival sprite.
                    showPanelLoad();
                    UISprite worldLoading = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
                    UISprite levelLoading = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
                    worldLoading.enabled = true;
                    switch (goProfile.getLanguage())
                    {
                        case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                            levelLoading.spriteName = "survival_en";
                            levelLoading.width = 400;
                            levelLoading.height = 82;
                            break;
                        case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                            levelLoading.spriteName = "survival_es";
                            levelLoading.width = 400;
                            levelLoading.height = 82;
                            break;
                    }

                    // Reloads the scene by the name that is currently loaded.
                    string currentLevel = Application.loadedLevelName;
                    Application.LoadLevel(currentLevel);
                }
            }
            else
            {
                // The click guard stays disarmed here until panelNoLivesNo or setClickOnce re-arms
                // it.
                _hContinue.timeState(false);
                panelNoLives.SetActive(true);
                UILabel noLivesLabel1 = GameObject.Find("CartelNoLives").transform.GetChild(1).GetComponent<UILabel>();
                UILabel noLivesLabel2 = GameObject.Find("CartelNoLives").transform.GetChild(2).GetComponent<UILabel>();
                UILabel noLivesLabel6 = GameObject.Find("CartelNoLives").transform.GetChild(6).GetComponent<UILabel>();
                switch (goProfile.getLanguage())
                {
                    case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                        noLivesLabel1.text = "YOU DON'T HAVE ANY LIVES LEFT";
                        noLivesLabel2.text = "BUY NOW?";
                        noLivesLabel6.text = "RECOVER ONE LIFE EVERY 20 MINUTES";
                        break;
                    case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                        noLivesLabel1.text = "NO TE QUEDAN MÁS VIDAS";
                        noLivesLabel2.text = "¿COMPRAR AHORA?";
                        noLivesLabel6.text = "RECUPERAS UNA VIDA CADA 20 MINUTOS";
                        break;
                }
            }
        }
	}

	/// <summary>
	/// Acts only while _bClickOnce is armed. It marks the hero permanently dead and goes back to
	/// the menu through WaitForReturnMenu.
	/// </summary>
	public void continueNo()
	{
        if (_bClickOnce)
        {
            _bClickOnce = false;

            goHero.setState(CHeroManager.HERO_STATE.ST_DEATH_FOREVER);
            StartCoroutine(WaitForReturnMenu());
        }
	}

	/// <summary>
	/// Opens the pause panel and the shop with only the lives panel showing. Survival mode keeps
	/// the resume button, adventure mode hides it, and both hide restart. It closes the no-lives
	/// panel and sets fromPanelContinue.
	/// </summary>
	public void panelNoLivesYes()
	{
        panelPause.SetActive(true);
        GameObject.Find("BackgroundShop").SetActive(true);
        TweenAlpha.Begin(panelPause, 0.3f, 1);

        _menuShop = GameObject.Find("MenuShop").GetComponent<MenuShop2>();

		UISprite returnButton = GameObject.Find("ButtonReanude").GetComponent<UISprite>();
		UISprite restartButton = GameObject.Find("ButtonRestart").GetComponent<UISprite>();

        // The two branches differ only in whether the resume button stays enabled.
        if (goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
        {
            returnButton.enabled = true;

            _menuShop.MoneyEnable.SetActive(false);
            _menuShop.LifeEnable.SetActive(true);
            _menuShop.PanelMoney.SetActive(false);
            _menuShop.PanelPlayer.SetActive(false);
            _menuShop.PanelMoney.SetActive(false);
            _menuShop.PanelAmmo.SetActive(false);
            _menuShop.PanelMoreGames.SetActive(false);
            _menuShop.PanelLives.SetActive(true);

            restartButton.enabled = false;
            panelNoLives.SetActive(false);
			fromPanelContinue = true;
        }
        else
        {
            _menuShop.MoneyEnable.SetActive(false);
            _menuShop.LifeEnable.SetActive(true);
            _menuShop.PanelMoney.SetActive(false);
            _menuShop.PanelPlayer.SetActive(false);
            _menuShop.PanelMoney.SetActive(false);
            _menuShop.PanelAmmo.SetActive(false);
            _menuShop.PanelMoreGames.SetActive(false);
            _menuShop.PanelLives.SetActive(true);
            _menuShop.PanelLives.SetActive(true);

            returnButton.enabled = false;
            restartButton.enabled = false;
            panelNoLives.SetActive(false);
			fromPanelContinue = true;
        }
	}

	/// <summary>
	/// Adventure mode loads the menu scene. Other modes re-arm the click guard and close the panel,
	/// so the player can pick continue or quit again.
	/// </summary>
	public void panelNoLivesNo()
	{
        if (goProfile.getMode() == CProfile.MODE.MODE_ADVENTURE)
        {
            Application.LoadLevel("Menu2");
            panelNoLives.SetActive(false);
        }
        else
        {
            // Re-arming lets continueYes or continueNo act again.
            _bClickOnce = true;
            panelNoLives.SetActive(false);
        }
	}

	/// <summary>
	/// Stops the continue timer, waits 2 s, shows the loading panel, waits 1.5 s, then reloads the
	/// current scene.
	/// </summary>
	public IEnumerator WaitForContinue()
	{
		_hContinue.timeState(false);
		yield return new WaitForSeconds (2);
		showPanelLoad();
		yield return new WaitForSeconds (1.5f);
    	// The scene name is read only after the waits, just before the load.
    	string currentLevel = Application.loadedLevelName;
		Application.LoadLevel(currentLevel);
	}

	/// <summary>
	/// Same timing as WaitForContinue, but it hides the world and level pictures and loads the menu
	/// scene instead.
	/// </summary>
	public IEnumerator WaitForReturnMenu()
	{
		_hContinue.timeState(false);
		yield return new WaitForSeconds (2);
		showPanelLoad();
		UISprite worldLoading = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
		UISprite levelLoading = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
		worldLoading.enabled = false;
		levelLoading.enabled = false;
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel("menu2");
	}

    /// <summary>
    /// Writes the label directly, without the infinite-ammo check in refreshAmmoLabel.
    /// </summary>
    public void setAmmoLabel(int newAmmo)
    {
        _labelAmmo.text = newAmmo.ToString();
    }

    /// <summary>
    /// Optionally sends an ammo icon, scaled to 3.5, from vPos to the Ammo object, then refreshes
    /// the label. A count of -1 switches to the infinite marker. Every fifth time the count reaches
    /// exactly 10 it also shows the buy-ammo prompt.
    /// </summary>
    public void refreshAmmoLabel(bool moveIcone, Transform vPos = null)
    {
        if (moveIcone && vPos != null)
        {
            if (!bFirst)
            {
                for (int i = 0; i < goAmmo.Length; i++)
                {
                    if (!goAmmo[i].activeInHierarchy)
                    {
                        // The clone is enlarged before it flies.
                        goAmmo[i].transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
                        TweenPosition.Begin(goAmmo[i], 0, vPos.localPosition);
                        goAmmo[i].SetActive(true);
                        TweenTransform.Begin(goAmmo[i], 0.8f, goAmmo[i].transform, GameObject.Find("Ammo").transform);
                        i = goAmmo.Length;
                    }
                }
            }

            bFirst = false;
        }

        // -1 stands for unlimited ammo.
        if (CProfile.getAmmo() == -1)
        {
            showInfiniteAmmo();
        }
        else
        {
            _labelAmmo.text = CProfile.getAmmo().ToString();

            // The test is on the label text, so it fires only at exactly 10. boolBuyAmmo counts
            // each stay at 10 once and clears when the count moves away.
            if (_labelAmmo.text == "10")
            {
                if (!boolBuyAmmo)
                {
                    Debug.Log(contBuyAmmo);
                    boolBuyAmmo = true;
                    contBuyAmmo++;
                }
                // Example: on the fifth arrival at 10 contBuyAmmo reaches 5, so the prompt shows
                // and the count resets. The != 0 test keeps the reset value from firing again
                // while ammo is still 10.
                if (contBuyAmmo % 5 == 0 && contBuyAmmo != 0)
                {
                    Debug.Log("COMPRA AMMO: " + contBuyAmmo);
                    StartCoroutine(cartelBuyAmmo());
                    contBuyAmmo = 0;
                }
            }
            else
                boolBuyAmmo = false;
        }
    }
	
	/// <summary>
	/// Coin version of refreshAmmoLabel: optionally flies a coin icon scaled to 2 toward Coins,
	/// then writes the profile's coin count.
	/// </summary>
	public void refreshCoinsLabel(bool moveIcone, Transform vPos = null)
	{
		if (moveIcone && vPos != null)
		{
			if (!bFirst)
			{
				for (int i = 0; i < goCoins.Length; i++) 
				{
					if(!goCoins[i].activeInHierarchy)
					{
						goCoins[i].transform.localScale = new Vector3(2, 2, 2);
						TweenPosition.Begin(goCoins[i], 0, vPos.localPosition);
						goCoins[i].SetActive(true);
						TweenTransform.Begin(goCoins[i], 0.8f, goCoins[i].transform, GameObject.Find("Coins").transform);
						i = goCoins.Length;
					}
				}
			}
			
			bFirst = false;
		}
		
		lCoins.text = CProfile.getCoins().ToString();
	}

	/// <summary>
	/// -1 shows the infinite marker. Otherwise it writes current and maximum lives, moving the
	/// separator and total to the right when the current count has two digits.
	/// </summary>
	public void refreshLivesLabel()
	{
		if (CProfile.getLives() == -1)
		{
			showInfiniteLives();
		}
		else
		{
			_livesLabelCurrent.text = CProfile.getLives().ToString();
			_livesLabelTotal.text = CProfile.getMaxLives().ToString();
			
			// Only the separator and total move; the current label stays at x = 20 in both
			// layouts.
			if(CProfile.getLives() > 9)
			{
				_livesLabelCurrent.transform.localPosition = new Vector3(20f, 0, 0);
				_livesLabelBar.transform.localPosition = new Vector3(57, 0f, 0);
				_livesLabelTotal.transform.localPosition = new Vector3(74f, 0f, 0);
			}
			else
			{
				_livesLabelCurrent.transform.localPosition = new Vector3(20f, 0, 0);
				_livesLabelBar.transform.localPosition = new Vector3(43, 0f, 0);
				_livesLabelTotal.transform.localPosition = new Vector3(62f, 0f, 0);
			}
		}
	}

	/// <summary>
	/// Shows the loading panel. The level picture is picked from the last character of the loaded
	/// scene name: "1" to "8" give lvl1 to lvl8, and "9" gives a per-world picture with its own
	/// size. The world backdrop is picked by world and language. A world, character or language
	/// with no case leaves that sprite as it was.
	/// </summary>
	public void showPanelLoad()
	{
		panelLoad.SetActive(true);

		UISprite worldLoading = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
		UISprite levelLoading = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();
		worldLoading.enabled = true;
		levelLoading.enabled = true;
		
		string _iAux;
		// Substring of length minus one needs a non-empty scene name.
		_iAux = Application.loadedLevelName.Substring (Application.loadedLevelName.Length - 1);
		
		switch (_iAux) {
		case "1":
			levelLoading.spriteName = "lvl1";
			break;
		case "2":
			levelLoading.spriteName = "lvl2";
			break;
		case "3":
			levelLoading.spriteName = "lvl3";
			break;
		case "4":
			levelLoading.spriteName = "lvl4";
			break;
		case "5":
			levelLoading.spriteName = "lvl5";
			break;
		case "6":
			levelLoading.spriteName = "lvl6";
			break;
		case "7":
			levelLoading.spriteName = "lvl7";
			break;
		case "8":
			levelLoading.spriteName = "lvl8";
			break;
		// Scenes ending in 9 get a per-world sprite and explicit width and height instead of a
		// numbered level sprite.
		case "9":
			
			switch(goProfile.getCurrentWorld())
			{
			case 1:
				levelLoading.spriteName = "loading_sarkon";
				levelLoading.width = 329;
				levelLoading.height = 80;
				break;
			case 2:
				levelLoading.spriteName = "loading_ornak";
				levelLoading.width = 297;
				levelLoading.height = 80;
				break;
			case 3:
				levelLoading.spriteName = "loading_ghoros";
				levelLoading.width = 326;
				levelLoading.height = 79;
				break;
			}
			
			break;
		}
		
		// Worlds 1 to 3 have separate Spanish backdrops.
		switch (goProfile.getCurrentWorld()) {
		case 1:
			switch(goProfile.getLanguage())
			{
			case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
				worldLoading.spriteName = "island_cemetery";
				break;
			case CProfile.LANGUAGE.LANGUAGE_SPANISH:
				worldLoading.spriteName = "island_cemetery_es";
				break;
			}
			break;
		case 2:
			switch(goProfile.getLanguage())
			{
			case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
				worldLoading.spriteName = "island_forest";
				break;
			case CProfile.LANGUAGE.LANGUAGE_SPANISH:
				worldLoading.spriteName = "island_forest_es";
				break;
			}
			break;
		case 3:
			switch(goProfile.getLanguage())
			{
			case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
				worldLoading.spriteName = "island_castle";
				break;
			case CProfile.LANGUAGE.LANGUAGE_SPANISH:
				worldLoading.spriteName = "island_castle_es";
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Hides the numeric ammo label and shows the infinite marker with its first child.
	/// </summary>
	public void showInfiniteAmmo()
	{
		_labelAmmo.gameObject.SetActive(false);
		
		_infiniteAmmo.SetActive(true);
		_infiniteAmmo.transform.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Lives counterpart of showInfiniteAmmo, hiding all three lives labels.
	/// </summary>
	public void showInfiniteLives()
	{
		_livesLabelCurrent.gameObject.SetActive(false);
		_livesLabelBar.gameObject.SetActive(false);
		_livesLabelTotal.gameObject.SetActive(false);
		
		_infiniteLives.SetActive(true);
		_infiniteLives.transform.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Pauses with the snapshot, opens the exit panel and fills its localized text. The lose-a-life
	/// warning appears only when lives are not unlimited.
	/// </summary>
	public void exitGame()
	{
        activatePanelPause();
        panelExit.SetActive(true);

		UILabel infoExitHUD1 = GameObject.Find("CartelExitHud").transform.GetChild(1).GetComponent<UILabel>();
        UILabel infoExitHUD2 = GameObject.Find("CartelExitHud").transform.GetChild(2).GetComponent<UILabel>();
        switch (goProfile.getLanguage())
        {
            case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                infoExitHUD1.text = "EXIT THE GAME?";
                // Unlimited lives leave the second line empty.
                if(CProfile.getLives() == -1)
                {
                    infoExitHUD2.text = "";
                }
                else
                {
                    infoExitHUD2.text = "YOU WILL LOSE A LIFE";
                }
                break;
            case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                infoExitHUD1.text = "¿SALIR DEL JUEGO?";
                if(CProfile.getLives() == -1)
                {
                    infoExitHUD2.text = "";
                }
                else
                {
                    infoExitHUD2.text = "PERDERÁS UNA VIDA";
                }
                break;
        }
    }

	/// <summary>
	/// Closes the application through Application.Quit.
	/// </summary>
	public void exitGameYes()
	{
        Application.Quit();
    }
    
	/// <summary>
	/// Closes the exit panel and resets the input manager's exit state and escape timer. With no
	/// score panel showing, the shop's unpauseMenu resumes play; otherwise only the pause panel is
	/// hidden.
	/// </summary>
	public void exitGameNo()
	{
		_menuShop = GameObject.Find("MenuShop").GetComponent<MenuShop2>();
		
        panelExit.SetActive(false);
        _hInputManager.setActiveExit(false);
        _hInputManager.resetEscapeTime();
        // The score panel decides whether play resumes or only the pause overlay goes.
        if (!panelScore.activeSelf)
        {
            _menuShop.unpauseMenu();
        }
        else
        {
            panelPause.SetActive(false);
        }
    }

	/// <summary>
	/// Pulses the coin icon to 1.5 times its scale over 0.1 s and back over 0.1 s. The flag turns
	/// arrivals during a running pulse into no-ops.
	/// </summary>
	IEnumerator ScaleIconCoins()
	{
		if (bCoinsIcon) 
		{
			bCoinsIcon = false;
			TweenScale.Begin(CoinsIcon, 0.1f, CoinsIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds(0.1f);
			// The shrink target is the scale at this moment divided by 1.5, not a stored original.
			TweenScale.Begin(CoinsIcon, 0.1f, CoinsIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds(0.1f);
			bCoinsIcon = true;
		}
		yield return null;
	}

	/// <summary>
	/// Ammo icon pulse, same timing and gate as ScaleIconCoins.
	/// </summary>
	IEnumerator ScaleIconAmmo()
	{
		if (bAmmoIcon) 
		{
			bAmmoIcon = false;
			TweenScale.Begin(AmmoIcon, 0.1f, AmmoIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(AmmoIcon, 0.1f, AmmoIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds(0.1f);
			bAmmoIcon = true;
		}
		yield return null;
	}

	/// <summary>
	/// Crystal icon pulse, same timing and gate as ScaleIconCoins.
	/// </summary>
	IEnumerator ScaleIconCrystals()
	{
		if (bCrystalsIcon) 
		{
			bCrystalsIcon = false;
			TweenScale.Begin(CrystalsIcon, 0.1f, CrystalsIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(CrystalsIcon, 0.1f, CrystalsIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds(0.1f);
			bCrystalsIcon = true;
		}
		yield return null;
	}

	/// <summary>
	/// Enemy icon pulse, same timing and gate as ScaleIconCoins.
	/// </summary>
	IEnumerator ScaleIconEnemies()
	{
		if (bEnemiesIcon) 
		{
			bEnemiesIcon = false;
			TweenScale.Begin(EnemiesIcon, 0.1f, EnemiesIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(EnemiesIcon, 0.1f, EnemiesIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds(0.1f);
			bEnemiesIcon = true;
		}
		yield return null;
	}

	/// <summary>
	/// Hands off to the leaderboard wrapper's static method.
	/// </summary>
	public void openScoreboard()
	{
		GooglePlayVampire.abrirPuntuaciones();
	}

    /// <summary>
    /// Lets other code re-arm or disarm the continue and quit click guard.
    /// </summary>
    public void setClickOnce(bool b)
    {
        _bClickOnce = b;
    }
}
