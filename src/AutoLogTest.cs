/*
 * Seeds the scene's CProfile with a fixed test profile, character and zeroed statistics when no
 * object tagged parseManager exists, and destroys itself otherwise. Awake starts one synchronous
 * chain: initProfile calls setProfile and then initCharacter, initCharacter calls setCharacter and
 * then initStadistics, and initStadistics calls setStadistics. Each setter therefore runs only
 * after the previous one returns. The inspector fields supply volumes, coins, hero type, active
 * power-ups and weapon levels. Everything else is hard-coded.
 */
using UnityEngine;

public class AutoLogTest : MonoBehaviour {

    private bool test;
    private CProfile _hProfile;

    //---------------------------------
    //*********************************
    // VARIABLES A PERSONALIZAR
    //*********************************
    //---------------------------------
    public float soundVolume;
    public float musicVolume;
    
    public int coins;
    public CHeroManager.HERO_TYPES typeHero;

    /// <summary>
    /// Serializable so the allWeapons array can be edited in the inspector; only levelWeapon is
    /// read, because each slot's bullet type comes from its array index.
    /// </summary>
    [System.Serializable]
    public class LevelAllWeapons
    {
        public CBullet.BULLET_TYPE type;
        public int levelWeapon;
    }

    /// <summary>
    /// Must hold at least four entries, one per active power-up slot, or initCharacter throws when
    /// it indexes them.
    /// </summary>
    public CItemManager.ITEM_TYPE[] activePowerUps;
    public int quantityPowerUps = 10;
    /// <summary>
    /// Must hold at least sixteen entries; entry i sets the level of bullet type i, whatever its
    /// own type field says.
    /// </summary>
    public LevelAllWeapons[] allWeapons;

    void Awake () {
        test = false;
        // If an object with this tag exists, the profile is left untouched and this object is
        // destroyed; otherwise an object named Profile with a CProfile component must exist.
        GameObject goParseManager = GameObject.FindGameObjectWithTag("parseManager");
        if (goParseManager != null)
        {
            Destroy(gameObject);
            test = false;
        }
        else
        {
            test = true;
            _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
            initProfile();
        }
    }

    void Start()
    {

    }

    void initProfile()
    {
        // Every first-time prompt is marked as pending; only the two volumes come from the
        // inspector.
        CProfile.PROFILEPARSE_CONFIG profiles = new CProfile.PROFILEPARSE_CONFIG();
		profiles.nick = "test";
		profiles.version = 0.1f;
		profiles.language = CProfile.LANGUAGE.LANGUAGE_SPANISH;
		profiles.blood = true;
		profiles.firstTime = true;
		profiles.firstTimeSurvival = true;
		profiles.firstShop = true;
        profiles.autoShoot = false;
        profiles.musicvolume = musicVolume;
        profiles.soundVolumne = soundVolume;
		
		_hProfile.setProfile (profiles);

        initCharacter();
    }

    void initCharacter()
    {
        CProfile.CHARACTER_CONFIG character = new CProfile.CHARACTER_CONFIG();
        
        CProfile.ITEMTYPE_CONFIG[] powerUps = new CProfile.ITEMTYPE_CONFIG[45];
        CProfile.WEAPONLEVEL_CONFIG[] levelWeapons = new CProfile.WEAPONLEVEL_CONFIG[30];
        CProfile.QUEST_CONFIG[] quests = new CProfile.QUEST_CONFIG[20];
        
        int[] powerUpCurrent = new int[4];
        int[] charsUnlocked = new int[3];
        int[] worldsUnlocked = new int[3];
        int[] level = new int[4];
        int[] experience = new int[4];
        int[] life = new int[4];
        CHeroManager.HERO_COLORS[] color = new CHeroManager.HERO_COLORS[4];
        bool?[, ,] levelsUnlocked = new bool?[3, 9, 3];
        // Each of the four hero slots starts at level 1 and experience 1, with 500 life and the
        // blue color.
        for (int i = 0; i < 4; i++)
        {
            level[i] = 1;
            life[i] = 500;
            color[i] = CHeroManager.HERO_COLORS.COLOR_BLUE;
            experience[i] = 1;
        }
        //-------------------------------------
        //*************************************
        // INITIALIZE VARIABLES
        //*************************************
        //-------------------------------------

        character.allGamePurchased = false;

        character.currentInfo.hero = typeHero;
        character.currentInfo.level = level;
        character.currentInfo.experience = experience;
        character.currentInfo.iLife = life;
        character.currentInfo.color = color;

        //-Por defecto se empieza en el mundo 1, nivel 1
        if (_hProfile == null)
        {
            Debug.LogError("hprofile null");
            character.currentInfo.levelWorld = 1;
            character.currentInfo.world = 1;
            character.currentInfo.survivalWorld = 1;
            character.currentInfo.survivalLevel = 1;
        }
        else
        {
            // The survival world and level copy the profile's current world and level instead of
            // starting at 1.
            character.currentInfo.levelWorld = _hProfile.iCurrentLevel;
            character.currentInfo.world = _hProfile.iCurrentWorld;
            character.currentInfo.survivalWorld = _hProfile.iCurrentWorld;
            character.currentInfo.survivalLevel = _hProfile.iCurrentLevel;
        }
		character.currentInfo.mode = CProfile.MODE.MODE_ARCADE;
		character.currentInfo.difficulty = 0;
        character.currentInfo.lives = 2;
        character.currentInfo.maxLifes = 2;
        //-------------------------------------


        //-------------------------------------
        character.currentInfo.coins = coins;
        character.currentInfo.ammo = 500;

        for (int i = 0; i < 4; i++)
        {
            // Casts the first four inspector power-ups to int; any further entries are ignored.
            powerUpCurrent[i] = (int)activePowerUps[i];
        }
		character.currentInfo.powerUp = powerUpCurrent;

        // Each of the 45 item types, cast from the loop index, gets the same stock of
        // quantityPowerUps, which is 10 by default.
        for (int i = 0; i < 45; i++)
        {
            powerUps[i].value = quantityPowerUps;
            powerUps[i].type = (CItemManager.ITEM_TYPE)i;
        }
        character.powerUpsQuantity = powerUps;

        // The bound is inclusive, so slots 0 to 15 are filled and slots 16 to 29 of the 30-slot
        // array keep default values.
        for (int i = 0; i <= 15; i++)
        {
            levelWeapons[i].type = (CBullet.BULLET_TYPE)i;
            levelWeapons[i].value = allWeapons[i].levelWeapon;
        }
		character.levelWeapons = levelWeapons;

		// Only the first eight of the twenty quest slots get a type and level 1.
		for(int i = 0; i < 8; i++)
		{
			quests[i].type = (CQuestManager.TYPE_QUEST)i;
			quests[i].level = 1;
		}
		character.quests = quests;

        // Only the first character and the first world are unlocked, stored as 1; the others stay
        // 0.
        charsUnlocked[0] = 1;
        charsUnlocked[1] = 0;
        charsUnlocked[2] = 0;
        worldsUnlocked[0] = 1;
        worldsUnlocked[1] = 0;
        worldsUnlocked[2] = 0;
       
		character.charsUnlocked = charsUnlocked;
        character.worldsUnlocked = worldsUnlocked;
        

        //Desbloqueamos el primer mundo y su primer nivel
        for (int h = 1; h < 4; h++)
        {
            for (int i = 1; i < 10; i++)
            {
                for (int j = 1; j < 4; j++)
                {
                    if (j == 1)
                    {
                        // The loops are one-based, so slot [h-1, i-1, 0] is written for 27 pairs
                        // (h from 1 to 3, i from 1 to 9). After the assignment below, every slot
                        // is null except [0,0,0], which is false.
                        levelsUnlocked[h - 1, i - 1, j - 1] = null;
                    }
                }
            }
		}
        levelsUnlocked[0, 0, 0] = false;
		character.levelsUnlocked = levelsUnlocked;
		
        //Tiempo de inicio de las vidas
        character.currentInfo.timeLives = new System.DateTime(0001, 1, 1, 0, 0, 0);
        // timeLives has just been set to year 1, January 1, midnight, the same value as
        // DateTime.MinValue; the finished character is then stored before statistics are set.
        _hProfile.setCharacter(character);
        initStadistics();
    }

    void initStadistics()
    {
        // Looks up the profile again into a local that shadows the field, so this method does not
        // read _hProfile.
        CProfile 	      _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        CProfile.STADISTICS_CONFIG stadistics = new CProfile.STADISTICS_CONFIG();
        stadistics.allCrystals = 0;
        stadistics.allKills = 0;
        stadistics.allKillsSurvival = 0;
        stadistics.allDeaths = 0;
        stadistics.arcadeScore = 0;
        stadistics.decorationDestroyed = 0;
        stadistics.decorationKills = 0;
        stadistics.difficultRewardLvl1 = 0;
        stadistics.progressArcade.totalProgress = 0;
        stadistics.progressArcade.progressWorld01 = 0;
        stadistics.progressArcade.progressWorld02 = 0;
        stadistics.progressArcade.progressWorld03 = 0;
        stadistics.survivalScore.world01 = 0;
        stadistics.survivalScore.world02 = 0;
        stadistics.survivalScore.world03 = 0;
    
		_hProfile.setStadistics(stadistics);
    }
}
