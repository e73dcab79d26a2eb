/*
 * Keeps one Parse-backed save manager alive across scenes and moves player data between the
 * signed-in Parse user and the scene's CProfile component. loadConfig switches to the Loading
 * scene. For a user already marked NotNew, it fetches the Profile and Character rows and unpacks
 * them into CProfile's profile, character and statistics structs. For a new user, it builds both
 * rows with defaults, saves them onto the user and fills CProfile with the same defaults. saveGame
 * and saveGameSettings copy CProfile's current structs back into the rows and save them. The
 * shared progress field advances at each step so a loading screen can poll getProgress, and a
 * faulted or cancelled Parse task signs the user out to the Login scene.
 */
using UnityEngine;
using System.Collections;
using Parse;

public class ParseManager : MonoBehaviour {
	/// <summary>
	/// Copied into allGamePurchased only when a brand-new character is created, both on the server
	/// row and in the local struct; a returning user gets the stored value instead.
	/// </summary>
	public bool allGame;
	/// <summary>
	/// Starting coin balance for a new character, written both to the Parse row and to CProfile; a
	/// returning user keeps the saved coin count.
	/// </summary>
	public int startCoins = 5000;
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so Instance keeps pointing at that
	/// first manager across scene loads.
	/// </summary>
	private static ParseManager instance = null;
	public static ParseManager Instance { get { return instance; } }
	/// <summary>
	/// Records which operation is running; saveConfig branches on it to choose the character or the
	/// profile save, and loaded and saved put it back to OPEN.
	/// </summary>
	private enum SAVE_STATUS {
		INIT_GAME,
		SAVING_PROFILE,
		SAVING_CHARACTER,
		OPEN
	}	
	/// <summary>
	/// Refreshed from ParseUser.CurrentUser at the start of every operation rather than relied on
	/// from an earlier call.
	/// </summary>
	private ParseUser user;
	/// <summary>
	/// Cached Parse rows; profile and character are reassigned from the user's pointers each time a
	/// load or save runs.
	/// </summary>
	private ParseObject profile;
	private ParseObject character;
	private ParseObject stadistics;
	private ParseObject shop;
	/// <summary>
	/// Rough completion fraction that each coroutine raises step by step. A returning user's load
	/// goes 0.1, 0.2, 0.5, 0.7, 0.8, 0.9, then 0.93 when scene loading starts and 0.95 when it
	/// ends; a new user passes 0.25, 0.5 and 0.9 instead.
	/// </summary>
	private float progress;
	private bool bSaveGame;
	private SAVE_STATUS state;
	/// <summary>
	/// Scene opened by progressLoadLevel once the data is in place; loadLevel overwrites it,
	/// otherwise this default is used.
	/// </summary>
	private string nextLevel = "menu2";
	
	/// <summary>
	/// The fields are reset before the duplicate check, so a second copy only touches its own
	/// fields before it is destroyed.
	/// </summary>
	void Awake()
	{
		state = SAVE_STATUS.OPEN;
		progress = 0.0f;
		bSaveGame = false;
		// Keeps only the first manager: when a scene holding another copy loads, that copy
		// destroys its own GameObject and returns before it can replace instance.
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Surviving scene changes is what lets the coroutines started here keep running after
		// loadConfig switches to the Loading scene.
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Polled from outside to show load or save progress; the values come from the steps set in the
	/// coroutines below.
	/// </summary>
	public float getProgress()
	{
		return progress;	
	}

	/// <summary>
	/// Every Parse task that faults or is cancelled ends here: the session is cleared and the Login
	/// scene loads, abandoning whatever operation was running.
	/// </summary>
	public void logOut(){
		ParseUser.LogOut();
		Application.LoadLevel("Login");
	}

	/// <summary>
	/// Caches the signed-in user if there is one; every operation re-reads CurrentUser anyway, so
	/// this is only an early copy.
	/// </summary>
	void Start () {

		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
		}
	}

	/// <summary>
	/// Path for a user without the NotNew key: iniParse builds default server rows and local
	/// structs, and its chain finishes in loaded.
	/// </summary>
	public void iniConfig()
	{
		state = SAVE_STATUS.INIT_GAME;
		StartCoroutine(iniParse());
	}
	
	/// <summary>
	/// Chooses between loading saved data and creating defaults, showing the Loading scene
	/// meanwhile.
	/// </summary>
	public void loadConfig()
	{
		progress = 0.0f;
		

		// With no current user the application quits; an authenticated check failing only logs an
		// error and leaves progress at 0.
		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated) 
			{
				// The scene switch is requested first; the coroutines below run on this persistent
				// object, so they carry on across it, and each chain ends in loaded, which opens
				// nextLevel.
				Application.LoadLevel("Loading");
				// NotNew is added by iniParse in the same save that attaches the first Profile and
				// Character, so its presence means the user already has both pointers.
				if(user.ContainsKey("NotNew"))
				{
					StartCoroutine(processProfile());
				}

				else
				{
					iniConfig();
				}

			}
			else		
			{
				Debug.LogError("NO AUTHENTICATED");
			}
			
		}
		else
		{
			Application.Quit();
		}

	}

	/// <summary>
	/// Reloads all data from the server before changing scenes: nextLevel is stored first so that
	/// loaded, reached at the end of the loadConfig chain, opens levelName rather than the previous
	/// target.
	/// </summary>
	public void loadLevel(string levelName)
	{
		state = SAVE_STATUS.INIT_GAME;
		bSaveGame = false;
		nextLevel = levelName;
		loadConfig();

	}


	/// <summary>
	/// Sends the whole character and statistics structs from CProfile to the Character row; state
	/// is set before saveConfig because that is the value it branches on.
	/// </summary>
	public void saveGame()
	{
		state = SAVE_STATUS.SAVING_CHARACTER;
		bSaveGame = true;
		saveConfig();
	}
	
	/// <summary>
	/// Sends only the settings held in CProfile's profile struct to the Profile row.
	/// </summary>
	public void saveGameSettings()
	{
		state = SAVE_STATUS.SAVING_PROFILE;
		saveConfig();
	}


	/// <summary>
	/// Starts the coroutine matching state; any state other than the two saving ones starts
	/// nothing, and an unauthenticated user is skipped with no message.
	/// </summary>
	private void saveConfig()
	{
		progress = 0.0f;
		if(ParseUser.CurrentUser != null)
		{		
			user = ParseUser.CurrentUser;			
			if(user.IsAuthenticated)
			{
				if(state == SAVE_STATUS.SAVING_CHARACTER)
				{
					StartCoroutine(saveCharacter());
				}
				else if(state == SAVE_STATUS.SAVING_PROFILE)
				{
					StartCoroutine(saveProfile());
				}
				
			}
			
		}
		else
		{
			Application.Quit();	
		}

	}

	/// <summary>
	/// Last step of both load paths: marks the manager OPEN, sets progress to 0.93 and starts the
	/// asynchronous load of nextLevel.
	/// </summary>
	private void loaded()
	{
		state = SAVE_STATUS.OPEN;
		progress = 0.93f;
		StartCoroutine(progressLoadLevel());
	}

	private IEnumerator progressLoadLevel(){
		// Start loading the next scene
		AsyncOperation async = Application.LoadLevelAsync(nextLevel);
		
		// Wait until the load operation has finished
		yield return async;
		// Reached only after the awaited scene load finishes; 0.95 is the highest value progress
		// takes anywhere in this class.
		progress = 0.95f;

	}
	/// <summary>
	/// End of a successful character save; it uses the same 0.93 as loaded but opens no scene.
	/// </summary>
	private void saved()
	{
		progress = 0.93f;
		state = SAVE_STATUS.OPEN;
	}



//==============================================
//inti user

	IEnumerator iniParse()
	{
	
		// Creates a fresh Profile row and Character row with defaults, attaches both to the user,
		// marks the user NotNew and saves, then fills CProfile with matching defaults through
		// initProfile. The keys written here are the ones processProfile, processCharacter and the
		// save coroutines read and write by name, so a key renamed here must be renamed there too.
		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated) 
			{
				//new profile
				profile= new ParseObject("Profile");
				profile["nick"] = "test";
				profile["version"] = 0.1f;
				CProfile.LANGUAGE langAux;
				// Only English and Spanish are mapped; any other system language falls back to
				// English. The enum is stored as its int value, which processProfile casts back.
				switch (Application.systemLanguage) 
				{
				case SystemLanguage.English:
					langAux = CProfile.LANGUAGE.LANGUAGE_ENGLISH;
					break;
				case SystemLanguage.Spanish:
					langAux = CProfile.LANGUAGE.LANGUAGE_SPANISH;
					break;
				default:
					langAux = CProfile.LANGUAGE.LANGUAGE_ENGLISH;
					break;
				}
				profile["language"] = (int)langAux;
				profile["blood"] = false;
				profile["firstTime"] = true;
				profile["firstTimeSurvival"] = true;
				profile["firstShop"] = true;
				profile["autoShoot"] = true;
				// Both volumes start at the same fraction, and initProfile sets the same numbers
				// locally so the server row and CProfile agree.
				profile["musicVolume"] = 0.4444444f;
				profile["soundVolume"] = 0.4444444f;
				
				
				user["profile"] = profile;
				
				
				
				// processCharacter reads every key below back by name with Get, so the set of keys
				// created here has to match what it and saveCharacter use.
				character= new ParseObject("Character");
				
				progress = 0.25f;
				
				character["allGamePurchased"] = allGame;
				character["hero"] = 0;
				character["color0"] = 0;
				character["color1"] = 0;
				character["color2"] = 0;
				character["color3"] = 0;
				// Four entries per hero slot, suffixes 0 to 3, matching the four-element level,
				// experience, life and color arrays in the local struct.
				character["iLife0"] = 500;
				character["iLife1"] = 500;
				character["iLife2"] = 500;
				character["iLife3"] = 500;
				character["level0"] = 1;
				character["level1"] = 1;
				character["level2"] = 1;
				character["level3"] = 1;
				character["experience0"] = 1;
				character["experience1"] = 1;
				character["experience2"] = 1;
				character["experience3"] = 1;
				character["currentLevelWorld"] = 1;
				character["currentWorld"] = 1;
				character["currentSurvivalWorld"] = 1;
				character["currentSurvivalLevel"] = 1;
				character["mode"] = 0;
				character["difficulty"] = 0;
				character["lives"] = 2;
				character["maxLifes"] = 2;
				character["coins"] = startCoins;
				character["ammo"] = 500;
				character["activePowerUp1"] = 2;
				character["activePowerUp2"] = 3;
				character["activePowerUp3"] = 4;
				character["activePowerUp4"] = 6;

				

				// Key numbers are the index plus one, so this loop writes powerUp1 to powerUp45.
				// Indices 4, 6, 9 and 42 start at 2; for example i = 9 writes powerUp10 = 2, and
				// every other key gets 0.
				for(int i = 0; i < 45; i++) {
					string powerUpValue = "powerUp"+(i+1);
					if(i == 9 || i == 6 || i == 42 || i == 4) 
						character[powerUpValue] = 2;
					else 
						character[powerUpValue] = 0;
				}

				// Writes powerUp46 to powerUp55 with 0; the load and save loops cover only
				// powerUp1 to powerUp45, so these stay at their created values.
				for(int i = 45; i < 55; i++) {
					string powerUpValue = "powerUp"+(i+1);
					character[powerUpValue] = 0;
				}
				
				// levelWeapon0 to levelWeapon30 are created at 1, while the load and save loops
				// read and write only levelWeapon0 to levelWeapon15.
				character["levelWeapon0"] = 1;
				character["levelWeapon1"] = 1;
				character["levelWeapon2"] = 1;
				character["levelWeapon3"] = 1;
				character["levelWeapon4"] = 1;
				character["levelWeapon5"] = 1;
				character["levelWeapon6"] = 1;
				character["levelWeapon7"] = 1;
				character["levelWeapon8"] = 1;
				character["levelWeapon9"] = 1;
				character["levelWeapon10"] = 1;
				character["levelWeapon11"] = 1;
				character["levelWeapon12"] = 1;
				character["levelWeapon13"] = 1;
				character["levelWeapon14"] = 1;
				character["levelWeapon15"] = 1;
				character["levelWeapon16"] = 1;
				character["levelWeapon17"] = 1;
				character["levelWeapon18"] = 1;
				character["levelWeapon19"] = 1;
				character["levelWeapon20"] = 1;
				character["levelWeapon21"] = 1;
				character["levelWeapon22"] = 1;
				character["levelWeapon23"] = 1;
				character["levelWeapon24"] = 1;
				character["levelWeapon25"] = 1;
				character["levelWeapon26"] = 1;
				character["levelWeapon27"] = 1;
				character["levelWeapon28"] = 1;
				character["levelWeapon29"] = 1;
				character["levelWeapon30"] = 1;
				
				
				// levelQuest0 to levelQuest19 start at 1; processCharacter and saveCharacter
				// handle only levelQuest0 to levelQuest7.
				character["levelQuest0"] = 1;
				character["levelQuest1"] = 1;
				character["levelQuest2"] = 1;

				//new quests

				character["levelQuest3"] = 1;
				character["levelQuest4"] = 1;
				character["levelQuest5"] = 1;
				character["levelQuest6"] = 1;
				character["levelQuest7"] = 1;
				character["levelQuest8"] = 1;
				character["levelQuest9"] = 1;
				character["levelQuest10"] = 1;
				character["levelQuest11"] = 1;
				character["levelQuest12"] = 1;
				character["levelQuest13"] = 1;
				character["levelQuest14"] = 1;
				character["levelQuest15"] = 1;
				character["levelQuest16"] = 1;
				character["levelQuest17"] = 1;
				character["levelQuest18"] = 1;
				character["levelQuest19"] = 1;

				
				// Only the first character and first world start unlocked. The loaders use
				// charsUnlocked0 to 2 and worldsUnlocked1 to 3, so worldsUnlocked4 to 6 exist only
				// on the server.
				character["charsUnlocked0"] = 1;
				character["charsUnlocked1"] = 0;
				character["charsUnlocked2"] = 0;
				character["worldsUnlocked1"] = 1;
				character["worldsUnlocked2"] = 0;
				character["worldsUnlocked3"] = 0;
				character["worldsUnlocked4"] = 0;
				character["worldsUnlocked5"] = 0;
				character["worldsUnlocked6"] = 0;
				
				// Each world, level and difficulty is stored as 0, 1 or 2, which processCharacter
				// turns into null, false and true. Only world 1 level 1 on Normal starts at 1,
				// matching the single false cell initCharacter puts in the local grid.
				character["world1Level1Normal"] = 1;
				character ["world1Level2Normal"] = 0;
				character ["world1Level3Normal"] = 0;
				character ["world1Level4Normal"] = 0;
				character ["world1Level5Normal"] = 0;
				character ["world1Level6Normal"] = 0;
				character ["world1Level7Normal"] = 0;
				character ["world1Level8Normal"] = 0;
				character ["world1Level9Normal"] = 0;
				character ["world2Level1Normal"] = 0;
				character ["world2Level2Normal"] = 0;
				character ["world2Level3Normal"] = 0;
				character ["world2Level4Normal"] = 0;
				character ["world2Level5Normal"] = 0;
				character ["world2Level6Normal"] = 0;
				character ["world2Level7Normal"] = 0;
				character ["world2Level8Normal"] = 0;
				character ["world2Level9Normal"] = 0;
				character ["world3Level1Normal"] = 0;
				character ["world3Level2Normal"] = 0;
				character ["world3Level3Normal"] = 0;
				character ["world3Level4Normal"] = 0;
				character ["world3Level5Normal"] = 0;
				character ["world3Level6Normal"] = 0;
				character ["world3Level7Normal"] = 0;
				character ["world3Level8Normal"] = 0;
				character ["world3Level9Normal"] = 0;
				
				character["world1Level1Difficult"] = 0;
				character ["world1Level2Difficult"] = 0;
				character ["world1Level3Difficult"] = 0;
				character ["world1Level4Difficult"] = 0;
				character ["world1Level5Difficult"] = 0;
				character ["world1Level6Difficult"] = 0;
				character ["world1Level7Difficult"] = 0;
				character ["world1Level8Difficult"] = 0;
				character ["world1Level9Difficult"] = 0;
				character ["world2Level1Difficult"] = 0;
				character ["world2Level2Difficult"] = 0;
				character ["world2Level3Difficult"] = 0;
				character ["world2Level4Difficult"] = 0;
				character ["world2Level5Difficult"] = 0;
				character ["world2Level6Difficult"] = 0;
				character ["world2Level7Difficult"] = 0;
				character ["world2Level8Difficult"] = 0;
				character ["world2Level9Difficult"] = 0;
				character ["world3Level1Difficult"] = 0;
				character ["world3Level2Difficult"] = 0;
				character ["world3Level3Difficult"] = 0;
				character ["world3Level4Difficult"] = 0;
				character ["world3Level5Difficult"] = 0;
				character ["world3Level6Difficult"] = 0;
				character ["world3Level7Difficult"] = 0;
				character ["world3Level8Difficult"] = 0;
				character ["world3Level9Difficult"] = 0;
				
				character["world1Level1Extreme"] = 0;
				character ["world1Level2Extreme"] = 0;
				character ["world1Level3Extreme"] = 0;
				character ["world1Level4Extreme"] = 0;
				character ["world1Level5Extreme"] = 0;
				character ["world1Level6Extreme"] = 0;
				character ["world1Level7Extreme"] = 0;
				character ["world1Level8Extreme"] = 0;
				character ["world1Level9Extreme"] = 0;
				character ["world2Level1Extreme"] = 0;
				character ["world2Level2Extreme"] = 0;
				character ["world2Level3Extreme"] = 0;
				character ["world2Level4Extreme"] = 0;
				character ["world2Level5Extreme"] = 0;
				character ["world2Level6Extreme"] = 0;
				character ["world2Level7Extreme"] = 0;
				character ["world2Level8Extreme"] = 0;
				character ["world2Level9Extreme"] = 0;
				character ["world3Level1Extreme"] = 0;
				character ["world3Level2Extreme"] = 0;
				character ["world3Level3Extreme"] = 0;
				character ["world3Level4Extreme"] = 0;
				character ["world3Level5Extreme"] = 0;
				character ["world3Level6Extreme"] = 0;
				character ["world3Level7Extreme"] = 0;
				character ["world3Level8Extreme"] = 0;
				character ["world3Level9Extreme"] = 0;
				
				// Year 1 at midnight equals DateTime.MinValue; initCharacter uses the same
				// timeLives default.
				System.DateTime auxDate = new System.DateTime(1,1,1,0,0,0);
				character["timeLives"] = auxDate;
				
				progress = 0.5f;
				
				// Statistics are stored on the Character row itself; processCharacter splits them
				// back out into the separate statistics struct.
				character["survivalScoreWorld1"] = 0;
				character["survivalScoreWorld2"] = 0;
				character["survivalScoreWorld3"] = 0;
				character["survivalScoreGlobalWorld1"] = 0;
				character["survivalScoreGlobalWorld2"] = 0;
				character["survivalScoreGlobalWorld3"] = 0;
				character["arcadeScore"] = 0;
				character["decorationDestroyed"] = 0;
				character["decorationKills"] = 0;
				character["allCrystals"] = 0;
				character["allKills"] = 0;
				character["allKillsSurvival"] = 0;
				character["allDeaths"] = 0;
				character["difficultRewardLvl1"] = 0;
				character["arcadeProgress"] = 0.0f;
				character["arcadeProgressWorld1"] = 0.0f;
				character["arcadeProgressWorld2"] = 0.0f;
				character["arcadeProgressWorld3"] = 0.0f;
				
				
				user["character"] = character;
				
				// Marks the user so later loadConfig calls take the processProfile path; it goes
				// out in the same save as the two new pointers.
				user.Add("NotNew", 1);

				// The task is polled once per frame, because the coroutine yields null until it
				// completes; a fault or cancellation logs the user out and stops here, before
				// CProfile is filled.
				var saveTask = user.SaveAsync();
				while (!saveTask.IsCompleted) yield return null;

				if (saveTask.IsFaulted || saveTask.IsCanceled)
				{
					logOut();
					yield break;
				}

				// Local defaults are filled only after the server save succeeded. initProfile
				// calls initCharacter, which calls initStadistics, which calls loaded, so this one
				// call finishes the new-user path.
				initProfile();
				
				
			}
			else		
			{
				
			}
			
		}
		else
		{
			
		}
		
	}



	/// <summary>
	/// Fills CProfile's profile struct with the same defaults written to the Profile row, without
	/// reading anything back from the server. It needs an active GameObject named Profile carrying
	/// CProfile in the scene when it runs; the same lookup repeats in every method below.
	/// </summary>
	void initProfile()
	{
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		
		CProfile.PROFILEPARSE_CONFIG profile;
		
		profile = new CProfile.PROFILEPARSE_CONFIG();
		
		profile.nick = "test";
		profile.version = 0.1f;
		CProfile.LANGUAGE langAux;
		// Same language mapping as in iniParse, so the local language and the stored language
		// agree.
		switch (Application.systemLanguage) 
		{
		case SystemLanguage.English:
			langAux = CProfile.LANGUAGE.LANGUAGE_ENGLISH;
			break;
		case SystemLanguage.Spanish:
			langAux = CProfile.LANGUAGE.LANGUAGE_SPANISH;
			break;
		default:
			langAux = CProfile.LANGUAGE.LANGUAGE_ENGLISH;
			break;
		}
		profile.language = langAux;
		profile.blood = false;
		profile.firstTime = true;
		profile.firstTimeSurvival = true;
		profile.firstShop = true;
		profile.autoShoot = true;
		profile.musicvolume = 0.4444444f;
		profile.soundVolumne = 0.4444444f;
		
		hMainProfile.setProfile(profile);
		
		initCharacter();
	}


	/// <summary>
	/// Builds the default character struct locally, mirroring the values iniParse stored on the
	/// server, and hands it to CProfile before moving on to statistics.
	/// </summary>
	void initCharacter()
	{
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		
		CProfile.CHARACTER_CONFIG character;
		
		character = new CProfile.CHARACTER_CONFIG();
		
		// The arrays are sized for 45 power-ups, 30 weapons and 20 quests, but only part of each
		// is filled below; entries past those filled keep their type's default field values.
		CProfile.ITEMTYPE_CONFIG[] powerUpConfig = new CProfile.ITEMTYPE_CONFIG[45];
		CProfile.WEAPONLEVEL_CONFIG[] weaponsLevelConfig = new CProfile.WEAPONLEVEL_CONFIG[30];
		CProfile.QUEST_CONFIG[] questLevelConfig = new CProfile.QUEST_CONFIG[20];
		int[] powerUps = new int[4];
		int[] charsUnlockedConfig = new int[6];
		int[] worldsUnlockedConfig = new int[6];
		// Grid indexed [world-1, level-1, difficulty-1] for 3 worlds, 9 levels and Normal,
		// Difficult, Extreme; every cell starts null.
		bool?[,,] levelsUnlockedConfig = new bool?[3,9,3];
		CHeroManager.HERO_COLORS[] color = new CHeroManager.HERO_COLORS[4];
		int[] iLife = new int[4];
		int[] experience = new int[4];
		int[] level = new int[4];
		
		progress = 0.9f;
		
		level[0] = 1;
		level[1] = 1;
		level[2] = 1;
		level[3] = 1;
				
		experience[0] = 1;
		experience[1] = 1;
		experience[2] = 1;
		experience[3] = 1;
				
		iLife[0] = 500;
		iLife[1] = 500;
		iLife[2] = 500;
		iLife[3] = 500;
				
		color[0] = CHeroManager.HERO_COLORS.COLOR_BLUE;
		color[1] = CHeroManager.HERO_COLORS.COLOR_BLUE;
		color[2] = CHeroManager.HERO_COLORS.COLOR_BLUE;
		color[3] = CHeroManager.HERO_COLORS.COLOR_BLUE;
		
		character.allGamePurchased = allGame;
		character.currentInfo.hero = CHeroManager.HERO_TYPES.TYPE_URIEL; 
		character.currentInfo.levelWorld = 1;
		character.currentInfo.world = 1;
		character.currentInfo.survivalWorld = 1;
		character.currentInfo.survivalLevel = 1;
		character.currentInfo.mode = CProfile.MODE.MODE_ARCADE;
		character.currentInfo.difficulty = 0;
		character.currentInfo.lives = 2;
		character.currentInfo.maxLifes = 2;
		character.currentInfo.coins = startCoins;
		character.currentInfo.ammo = 500; 

		// The four active slots hold item indices 9, 6, 42 and 4, the same indices that get a
		// starting quantity of 2 in the loop below.
		powerUps[0] = 9;
		powerUps[1] = 6;
		powerUps[2] = 42;
		powerUps[3] = 4;

		character.currentInfo.level = level;
		character.currentInfo.experience = experience;
		character.currentInfo.iLife = iLife;
		character.currentInfo.color = color;
		character.currentInfo.powerUp = powerUps;
		// The index doubles as the item type, so entry i describes CItemManager.ITEM_TYPE value i.
		for(int i = 0; i < 45; i++) {
			powerUpConfig[i].type = (CItemManager.ITEM_TYPE)i;
			if(i == 9 || i == 6 || i == 42 || i == 4)
				powerUpConfig[i].value = 2; 
			else
				powerUpConfig[i].value = 0;
		}
		
		character.powerUpsQuantity = powerUpConfig;

		// Indices 0 to 15 inclusive are filled, 16 of the 30 slots, each at level 1; the loaders
		// use the same range.
		for(int i = 0; i <= 15; i++) {
			weaponsLevelConfig[i].type = (CBullet.BULLET_TYPE)i;
			weaponsLevelConfig[i].value = 1;
		}
		
		character.levelWeapons = weaponsLevelConfig;
		// Quests 0 to 7 get level 1; the remaining twelve entries keep default values.
		for(int i = 0; i < 8; i++) {
			questLevelConfig[i].type = (CQuestManager.TYPE_QUEST) i;
			questLevelConfig[i].level = 1;
			
		}
		character.quests = questLevelConfig;
		// Only the first three slots of each six-element array are set, which covers the three
		// indices the save code writes back.
		charsUnlockedConfig[0] = 1;
		charsUnlockedConfig[1] = 0;
		charsUnlockedConfig[2] = 0;
		worldsUnlockedConfig[0] = 1;
		worldsUnlockedConfig[1] = 0;
		worldsUnlockedConfig[2] = 0;
		character.charsUnlocked = charsUnlockedConfig;
		character.worldsUnlocked = worldsUnlockedConfig;

		// This loop only writes null into the Normal column, which already holds null from array
		// creation, so the grid stays all null.
		for(int i=1; i<4; i++)	
		{
			for(int j=1; j<10; j++)
			{
				for(int x=1; x<4; x++)
				{
					string var = string.Empty;
					if(x == 1)
						levelsUnlockedConfig[i-1,j-1,x-1] = null;				
				}			
			}			
		}
		// [0,0,0] is world 1 level 1 Normal; false here corresponds to the stored value 1 written
		// by iniParse.
		levelsUnlockedConfig[0,0,0] = false; 
		character.levelsUnlocked = levelsUnlockedConfig;
		
		character.currentInfo.timeLives = new System.DateTime(1,1,1,0,0,0);
		
		hMainProfile.setCharacter(character);
		
		initStadistics();	
	}
	
	/// <summary>
	/// Sets the statistics struct to zero totals locally and then calls loaded, which ends the
	/// new-user path by opening nextLevel.
	/// </summary>
	void initStadistics()
	{		
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		
		CProfile.STADISTICS_CONFIG stadistics;
		stadistics = new CProfile.STADISTICS_CONFIG();
		
		stadistics.allCrystals = 0;
		stadistics.allKills = 0;
		stadistics.allKillsSurvival = 0;
		stadistics.allDeaths = 0;
		

		stadistics.arcadeScore = 0;
		stadistics.decorationDestroyed = 0;
		stadistics.decorationKills = 0;
		stadistics.difficultRewardLvl1 = 0;
		stadistics.progressArcade.totalProgress = 0.0f;
		stadistics.progressArcade.progressWorld01 = 0.0f;
		stadistics.progressArcade.progressWorld02 = 0.0f;
		stadistics.progressArcade.progressWorld03 = 0.0f;
		stadistics.survivalScore.world01 = 0;
		stadistics.survivalScore.world02 = 0;
		stadistics.survivalScore.world03 = 0;
		
		hMainProfile.setStadistics(stadistics);
		loaded();
	}


//==============================================
//load user

	IEnumerator processProfile()
	{
		// First stage of a returning user's load: fetches the Profile row the user points to,
		// copies its fields into CProfile's profile struct and starts processCharacter. The
		// CProfile lookup runs before any Parse check, so it happens even when no user is signed
		// in.
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		CProfile.PROFILEPARSE_CONFIG profileConfig;
		
		profileConfig = new CProfile.PROFILEPARSE_CONFIG();
		
		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated) 
			{       
				// FetchIfNeededAsync downloads the row only if the pointer has no data yet; the
				// loop waits one frame at a time, and a failed fetch signs the user out.
				profile = user.Get<ParseObject>("profile");
				progress = 0.1f;
				var fetchTask = profile.FetchIfNeededAsync();
				while (!fetchTask.IsCompleted) yield return null;

				if (fetchTask.IsFaulted || fetchTask.IsCanceled)
				{
					logOut();
					yield break;
				}
				progress = 0.2f;
				
				profileConfig.nick = profile.Get<string>("nick");
				profileConfig.version = profile.Get<float>("version");
				// language was stored as an int and is cast back to the enum here.
				profileConfig.language = (CProfile.LANGUAGE)profile.Get<int>("language");
				profileConfig.blood = profile.Get<bool>("blood");
				profileConfig.firstTime = profile.Get<bool>("firstTime");
				profileConfig.firstTimeSurvival = profile.Get<bool>("firstTimeSurvival");
				profileConfig.firstShop = profile.Get<bool>("firstShop");
				profileConfig.autoShoot = profile.Get<bool>("autoShoot");
				profileConfig.musicvolume = profile.Get<float>("musicVolume");
				// The struct fields are spelled musicvolume and soundVolumne while the Parse keys
				// are musicVolume and soundVolume; saveProfile maps them the same way.
				profileConfig.soundVolumne = profile.Get<float>("soundVolume");
							
				hMainProfile.setProfile(profileConfig);

				// Started rather than yielded, so this coroutine ends while processCharacter
				// carries the load on to loaded.
				StartCoroutine(processCharacter());
				
			}
			else		
			{
				
			}
			
		}
		else
		{
			
		}	
	}


	
	IEnumerator saveProfile()
	{
		// Copies the current CProfile settings onto the user's Profile row, saves the row,
		// re-links it on the user and saves the user; either save failing signs the user out.
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		CProfile.PROFILEPARSE_CONFIG userProfile = hMainProfile.getProfile();	
		if(ParseUser.CurrentUser != null)
		{		
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated)
			{
				progress = 0.1f;
				profile= user.Get<ParseObject>("profile");
				// Fetched first so the row holds server data before the settings below overwrite
				// its fields.
				var fetchTask = profile.FetchIfNeededAsync();
				while (!fetchTask.IsCompleted) yield return null;
				if (fetchTask.IsFaulted || fetchTask.IsCanceled)
				{
					logOut();
					yield break;
				}

				progress = 0.2f;
				profile["nick"] = userProfile.nick;
				profile["version"] = userProfile.version;
				profile["language"] = (int)userProfile.language;
				profile["blood"] = userProfile.blood;
				profile["firstTime"] = userProfile.firstTime;
				profile["firstTimeSurvival"] = userProfile.firstTimeSurvival;
				profile["firstShop"] = userProfile.firstShop;
				profile["autoShoot"] = userProfile.autoShoot;
				profile["soundVolume"] = userProfile.soundVolumne;
				profile["musicVolume"] = userProfile.musicvolume;

				var saveTask = profile.SaveAsync();
				while (!saveTask.IsCompleted) yield return null;
				if (saveTask.IsFaulted || saveTask.IsCanceled)
				{
					logOut();
					yield break;
				}
				
				// The user is saved after the profile so the pointer refers to a row that is
				// already stored.
				user["profile"] = profile;
				var saveUserTask = user.SaveAsync();
				while (!saveUserTask.IsCompleted) yield return null;
				if (saveUserTask.IsFaulted || saveUserTask.IsCanceled)
				{
					logOut();
					yield break;
				}
				
			}
			else		
			{
				
			}
			
		}
		else
		{
			
		}

	}
	
	IEnumerator processCharacter()
	{
		// Second stage of the returning-user load: fetches the Character row and splits it into
		// CProfile's character struct and statistics struct, then calls loaded. Key names here
		// must match those created in iniParse and written by saveCharacter.
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		
		
		CProfile.CHARACTER_CONFIG characterConfig;
		
		characterConfig = new CProfile.CHARACTER_CONFIG();
		
		CProfile.ITEMTYPE_CONFIG[] powerUpConfig = new CProfile.ITEMTYPE_CONFIG[45];
		CProfile.WEAPONLEVEL_CONFIG[] weaponsLevelConfig = new CProfile.WEAPONLEVEL_CONFIG[30];
		CProfile.QUEST_CONFIG[] questLevelConfig = new CProfile.QUEST_CONFIG[20];
		CProfile.STADISTICS_CONFIG stadistics;
		
		stadistics = new CProfile.STADISTICS_CONFIG();
		
		int[] powerUps = new int[4];
		// Three-element unlock arrays here, where initCharacter builds six-element ones; only
		// indices 0 to 2 are read or saved either way.
		int[] charsUnlockedConfig = new int[3];
		int[] worldsUnlockedConfig = new int[3];
		bool?[,,] levelsUnlockedConfig = new bool?[3,9,3];
		CHeroManager.HERO_COLORS[] color = new CHeroManager.HERO_COLORS[4];
		int[] iLife = new int[4];
		int[] experience = new int[4];
		int[] level = new int[4];
		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated) 
			{
	
				progress = 0.3f;
				
				progress = 0.5f;
				character = user.Get<ParseObject>("character");
				var fetchTask = character.FetchIfNeededAsync();
				while (!fetchTask.IsCompleted) yield return null;
				if (fetchTask.IsFaulted || fetchTask.IsCanceled)
				{
					logOut();
					yield break;
				}

				
				progress = 0.7f;
				level[0] = character.Get<int>("level0");
				level[1] = character.Get<int>("level1");
				level[2] = character.Get<int>("level2");
				level[3] = character.Get<int>("level3");
				
				iLife[0] = character.Get<int>("iLife0");
				iLife[1] = character.Get<int>("iLife1");
				iLife[2] = character.Get<int>("iLife2");
				iLife[3] = character.Get<int>("iLife3");
				
				color[0] = (CHeroManager.HERO_COLORS)character.Get<int>("color0");
				color[1] = (CHeroManager.HERO_COLORS)character.Get<int>("color1");
				color[2] = (CHeroManager.HERO_COLORS)character.Get<int>("color2");
				color[3] = (CHeroManager.HERO_COLORS)character.Get<int>("color3");
				
				experience[0] = character.Get<int>("experience0");
				experience[1] = character.Get<int>("experience1");
				experience[2] = character.Get<int>("experience2");
				experience[3] = character.Get<int>("experience3");
				
				
				
				
				characterConfig.allGamePurchased = character.Get<bool>("allGamePurchased");
				characterConfig.currentInfo.hero = (CHeroManager.HERO_TYPES)character.Get<int>("hero"); 
				characterConfig.currentInfo.levelWorld = character.Get<int>("currentLevelWorld");
				characterConfig.currentInfo.world = character.Get<int>("currentWorld");
				characterConfig.currentInfo.survivalWorld = character.Get<int>("currentSurvivalWorld");
				characterConfig.currentInfo.survivalLevel = character.Get<int>("currentSurvivalLevel");
				
				characterConfig.currentInfo.mode = (CProfile.MODE)character.Get<int>("mode");
				characterConfig.currentInfo.difficulty = character.Get<int>("difficulty");
				characterConfig.currentInfo.lives = character.Get<int>("lives");
				characterConfig.currentInfo.maxLifes = character.Get<int>("maxLifes");
				characterConfig.currentInfo.coins = character.Get<int>("coins");
				characterConfig.currentInfo.ammo = character.Get<int>("ammo"); 
				
				// activePowerUp keys are numbered 1 to 4 while the array is 0-based, so slot i
				// reads activePowerUp(i+1).
				for(int i = 0; i < 4; i++) {
					string aux = "activePowerUp"+(i+1);
					powerUps[i] = character.Get<int>(aux);
				}
				
				characterConfig.currentInfo.level = level;
				characterConfig.currentInfo.iLife = iLife;
				characterConfig.currentInfo.color = color;
				characterConfig.currentInfo.experience = experience;
				characterConfig.currentInfo.powerUp = powerUps;
				// powerUp keys are 1-based: entry 0 reads powerUp1 and entry 44 reads powerUp45;
				// powerUp46 and above are not read.
				for(int i = 0; i < 45; i++) {
					int auxInt = i + 1;
					string aux = "powerUp"+auxInt.ToString();
					powerUpConfig[i].value = character.Get<int>(aux);
					powerUpConfig[i].type = (CItemManager.ITEM_TYPE)i;
				}
				
				characterConfig.powerUpsQuantity = powerUpConfig;

				// Weapon keys are 0-based, so entry i reads levelWeapon i for i from 0 to 15.
				for(int i = 0; i <= 15; i++ ) {
					string aux = "levelWeapon"+i.ToString();
					weaponsLevelConfig[i].value = character.Get<int>(aux);
					weaponsLevelConfig[i].type = (CBullet.BULLET_TYPE)i;
				}

				characterConfig.levelWeapons = weaponsLevelConfig;
				
				// Quest keys are 0-based too; only levelQuest0 to levelQuest7 are read into the
				// 20-entry array.
				for(int i = 0; i < 8; i++ ) {
					string aux = "levelQuest"+i.ToString();
					questLevelConfig[i].type = (CQuestManager.TYPE_QUEST) i;
					questLevelConfig[i].level = character.Get<int>(aux);
				}
				
				characterConfig.quests = questLevelConfig;
				charsUnlockedConfig[0] = character.Get<int>("charsUnlocked0");
				charsUnlockedConfig[1] = character.Get<int>("charsUnlocked1");
				charsUnlockedConfig[2] = character.Get<int>("charsUnlocked2");
				// worldsUnlocked keys start at 1 while the array starts at 0, so worldsUnlocked1
				// lands in index 0.
				worldsUnlockedConfig[0] = character.Get<int>("worldsUnlocked1");
				worldsUnlockedConfig[1] = character.Get<int>("worldsUnlocked2");
				worldsUnlockedConfig[2] = character.Get<int>("worldsUnlocked3");
				
				progress = 0.8f;
				
				characterConfig.charsUnlocked = charsUnlockedConfig;
				characterConfig.worldsUnlocked = worldsUnlockedConfig;
				// Walks 3 worlds by 9 levels by 3 difficulties, with x choosing the key suffix: 1
				// Normal, 2 Difficult, 3 Extreme. Stored 0, 1 and 2 become null, false and true;
				// for example i = 2, j = 3, x = 1 reads world2Level3Normal into [1,2,0]. Any other
				// stored number leaves that cell at its initial null.
				for(int i=1; i<4; i++)	
				{
					for(int j=1; j<10; j++)
					{
						for(int x=1; x<4; x++)
						{
							string var = string.Empty;
							if(x==1)
							{
								var = "world" + i+ "Level" +j +"Normal";
								int auxInt = character.Get<int>(var);
								if(auxInt == 0)
									levelsUnlockedConfig[i-1,j-1,x-1] = null;
								else if(auxInt == 1)
									levelsUnlockedConfig[i-1,j-1,x-1] = false; 
								else if(auxInt == 2)
									levelsUnlockedConfig[i-1,j-1,x-1] = true; 
							}
							else if(x==2)
							{
								var = "world" + i+ "Level" +j + "Difficult";
								int auxInt = character.Get<int>(var);
								if(auxInt == 0)
									levelsUnlockedConfig[i-1,j-1,x-1] = null;
								else if(auxInt == 1)
									levelsUnlockedConfig[i-1,j-1,x-1] = false; 
								else if(auxInt == 2)
									levelsUnlockedConfig[i-1,j-1,x-1] = true;
							}
							else if(x==3)
							{
								var = "world" + i+ "Level" +j + "Extreme";
								int auxInt = character.Get<int>(var);
								if(auxInt == 0)
									levelsUnlockedConfig[i-1,j-1,x-1] = null;
								else if(auxInt == 1)
									levelsUnlockedConfig[i-1,j-1,x-1] = false; 
								else if(auxInt == 2)
									levelsUnlockedConfig[i-1,j-1,x-1] = true;
							}
						}			
					}			
				}
				characterConfig.levelsUnlocked = levelsUnlockedConfig;
				
				// timeLives is stored and read as a DateTime; a new user starts at
				// DateTime.MinValue.
				characterConfig.currentInfo.timeLives = character.Get<System.DateTime>("timeLives");
				progress = 0.9f;
				hMainProfile.setCharacter(characterConfig);
				
				// Statistics come from the same fetched Character row, using the key names
				// iniParse created.
				stadistics.allCrystals = character.Get<int>("allCrystals");
				stadistics.allKills = character.Get<int>("allKills");
				stadistics.allKillsSurvival = character.Get<int>("allKillsSurvival");
				stadistics.allDeaths = character.Get<int>("allDeaths");
				
				
				stadistics.arcadeScore = character.Get<int>("arcadeScore");
				stadistics.decorationDestroyed = character.Get<int>("decorationDestroyed");
				stadistics.decorationKills = character.Get<int>("decorationKills");
				stadistics.difficultRewardLvl1 = character.Get<int>("difficultRewardLvl1");
				stadistics.progressArcade.totalProgress = character.Get<float>("arcadeProgress");
				stadistics.progressArcade.progressWorld01 = character.Get<float>("arcadeProgressWorld1");
				stadistics.progressArcade.progressWorld02 = character.Get<float>("arcadeProgressWorld2");
				stadistics.progressArcade.progressWorld03 = character.Get<float>("arcadeProgressWorld3");
				stadistics.survivalScore.world01 = character.Get<int>("survivalScoreWorld1");
				stadistics.survivalScore.world02 = character.Get<int>("survivalScoreWorld2");
				stadistics.survivalScore.world03 = character.Get<int>("survivalScoreWorld3");
				stadistics.survivalScore.worldGlobal01 = character.Get<int>("survivalScoreGlobalWorld1");
				stadistics.survivalScore.worldGlobal02 = character.Get<int>("survivalScoreGlobalWorld2");
				stadistics.survivalScore.worldGlobal03 = character.Get<int>("survivalScoreGlobalWorld3");
				
				hMainProfile.setStadistics(stadistics);
				
                // Ends the returning-user load by marking the manager OPEN and opening nextLevel.
                loaded();
				
			}
			else		
			{
				
			}
			
		}
		else
		{      
			
		}
		
			
	}
//==============================================
//save user

	IEnumerator saveCharacter()
	{
		// Holds true for the third comparison in the unlock loop below.
		bool u = true;
		// Writes CProfile's character and statistics structs onto the user's Character row, saves
		// it, re-links it on the user, saves the user and then calls saved. The local character
		// shadows the field, so this.character is the Parse row and character is the struct.
		CProfile hMainProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		CProfile.CHARACTER_CONFIG character = hMainProfile.getCharacter();
		
		CProfile.STADISTICS_CONFIG stadistics = hMainProfile.getStadistics();
		
		if(ParseUser.CurrentUser != null)
		{
			user = ParseUser.CurrentUser;
			
			if(user.IsAuthenticated) 
			{

				progress = 0.3f;
				
				progress = 0.5f;
				this.character = user.Get<ParseObject>("character");
				// The fetch is awaited frame by frame before the row is edited.
				var fetchTask = this.character.FetchIfNeededAsync();
				while (!fetchTask.IsCompleted) yield return null;

				
				progress = 0.8f;
				this.character["allGamePurchased"] = character.allGamePurchased;
				this.character["hero"] = (int)character.currentInfo.hero; 
				this.character["level0"] = character.currentInfo.level[0];
				this.character["level1"] = character.currentInfo.level[1];
				this.character["level2"] = character.currentInfo.level[2];
				this.character["level3"] = character.currentInfo.level[3];
				
				this.character["iLife0"] = character.currentInfo.iLife[0];
				this.character["iLife1"] = character.currentInfo.iLife[1];
				this.character["iLife2"] = character.currentInfo.iLife[2];
				this.character["iLife3"] = character.currentInfo.iLife[3];
				
				this.character["color0"] = (int)character.currentInfo.color[0];
				this.character["color1"] = (int)character.currentInfo.color[1];
				this.character["color2"] = (int)character.currentInfo.color[2];
				this.character["color3"] = (int)character.currentInfo.color[3];
				
				this.character["experience0"] = character.currentInfo.experience[0];
				this.character["experience1"] = character.currentInfo.experience[1];
				this.character["experience2"] = character.currentInfo.experience[2];
				this.character["experience3"] = character.currentInfo.experience[3];
			
				
				
				this.character["currentLevelWorld"] = character.currentInfo.levelWorld;
				this.character["currentWorld"] = character.currentInfo.world;
				this.character["currentSurvivalWorld"] = character.currentInfo.survivalWorld;
				this.character["currentSurvivalLevel"] = character.currentInfo.survivalLevel;
				this.character["mode"] = (int)character.currentInfo.mode;
				this.character["difficulty"] = character.currentInfo.difficulty;
				this.character["lives"] = character.currentInfo.lives;
				this.character["maxLifes"] = character.currentInfo.maxLifes;
				this.character["coins"] = character.currentInfo.coins;
				this.character["ammo"] = character.currentInfo.ammo; 
				// Same 1-based activePowerUp keys as processCharacter reads.
				for(int i = 0; i < 4; i++) {
					string aux = "activePowerUp"+(i+1);
					this.character[aux] = character.currentInfo.powerUp[i];
				}
				
				// Writes powerUp1 to powerUp45 from entries 0 to 44; powerUp46 to powerUp55 keep
				// whatever the server row already holds.
				for(int i = 0; i < 45; i++) {
					string aux = (i+1).ToString();
					this.character["powerUp"+aux] = character.powerUpsQuantity[i].value;
				}

				// Writes levelWeapon0 to levelWeapon15, the range processCharacter reads.
				for(int i = 0; i <= 15; i++ ) {
					string aux = i.ToString();
					this.character["levelWeapon"+aux] = character.levelWeapons[i].value;
				}
				
				// Writes levelQuest0 to levelQuest7, the range processCharacter reads.
				for(int i = 0; i < 8; i++ ) {
					string aux = "levelQuest"+i.ToString();
					this.character[aux] = character.quests[i].level;
				}
				
				this.character["charsUnlocked0"] = character.charsUnlocked[0];
				this.character["charsUnlocked1"] = character.charsUnlocked[1];
				this.character["charsUnlocked2"] = character.charsUnlocked[2];
				this.character["worldsUnlocked1"] = character.worldsUnlocked[0];
				this.character["worldsUnlocked2"] = character.worldsUnlocked[1];
				this.character["worldsUnlocked3"] = character.worldsUnlocked[2];
				progress = 0.85f;
				// Inverse of processCharacter's mapping: null saves 0, false saves 1 and true
				// saves 2; for example a false at [0,0,0] writes world1Level1Normal = 1.
				for(int i=1; i<4; i++)	
				{
					for(int j=1; j<10; j++)
					{
						for(int x=1; x<4; x++)
						{
							
							if(x==1)							{
								if(character.levelsUnlocked[i-1,j-1,x-1] == null)
									this.character["world" + i+ "Level" +j +"Normal"] = 0;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == false)
									this.character["world" + i+ "Level" +j +"Normal"] = 1;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == u)
									this.character["world" + i+ "Level" +j +"Normal"] = 2;
							}
							else if(x==2)
							{
								if(character.levelsUnlocked[i-1,j-1,x-1] == null)
									this.character["world" + i+ "Level" +j + "Difficult"] = 0;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == false)
									this.character["world" + i+ "Level" +j + "Difficult"] = 1;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == u)
									this.character["world" + i+ "Level" +j + "Difficult"] = 2;
							}
							else if(x==3)
							{
								if(character.levelsUnlocked[i-1,j-1,x-1] == null)
									this.character["world" + i+ "Level" +j + "Extreme"] = 0;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == false)
									this.character["world" + i+ "Level" +j + "Extreme"] = 1;
								else if(character.levelsUnlocked[i-1,j-1,x-1] == u)
									this.character["world" + i+ "Level" +j + "Extreme"] = 2;
							}
						}			
					}			
				}
				this.character["timeLives"] = character.currentInfo.timeLives;
				progress = 0.9f;
				this.character["allCrystals"] = stadistics.allCrystals;
				this.character["allKills"] = stadistics.allKills;
				this.character["allKillsSurvival"] = stadistics.allKillsSurvival;
				this.character["allDeaths"] = stadistics.allDeaths;
				
				this.character["arcadeScore"] = stadistics.arcadeScore;
				this.character["decorationDestroyed"] = stadistics.decorationDestroyed;
				this.character["decorationKills"] = stadistics.decorationKills;
				this.character["difficultRewardLvl1"] = stadistics.difficultRewardLvl1;
				this.character["arcadeProgress"] = stadistics.progressArcade.totalProgress;
				this.character["arcadeProgressWorld1"] = stadistics.progressArcade.progressWorld01;
				this.character["arcadeProgressWorld2"] = stadistics.progressArcade.progressWorld02;
				this.character["arcadeProgressWorld3"] = stadistics.progressArcade.progressWorld03;
				this.character["survivalScoreWorld1"] = stadistics.survivalScore.world01;
				this.character["survivalScoreWorld2"] = stadistics.survivalScore.world02;
				this.character["survivalScoreWorld3"] = stadistics.survivalScore.world03;
				this.character["survivalScoreGlobalWorld1"] = stadistics.survivalScore.worldGlobal01;
				this.character["survivalScoreGlobalWorld2"] = stadistics.survivalScore.worldGlobal02;
				this.character["survivalScoreGlobalWorld3"] = stadistics.survivalScore.worldGlobal03;

				// The Character row is saved before the user so the user's pointer refers to
				// stored data; either failure signs out before saved runs.
				var saveTask = this.character.SaveAsync();
				while (!saveTask.IsCompleted) yield return null;
				if (saveTask.IsFaulted || saveTask.IsCanceled)
				{
					logOut();
					yield break;
				}
				
				user["character"] = this.character;
				var saveUserTask = user.SaveAsync();
				// 0.95 is set as soon as the user save starts, before it completes.
				progress = 0.95f;
				while (!saveUserTask.IsCompleted) yield return null;
				if (saveUserTask.IsFaulted || saveUserTask.IsCanceled)
				{
					logOut();
					yield break;
				}
				// Returns state to OPEN and leaves progress at 0.93 once both saves succeed.
				saved();
			}
			else		
			{
				
			}
			
		}
		else
		{
			
		}	
	}

}
