/*
 * Holds the player's profile, settings, progress and statistics in one static PROFILE_CONFIG
 * value, and wraps it in a persistent singleton component that the rest of the game calls to read
 * and change that state. Many values are kept twice: a flat field on config and a nested one under
 * profileUser, characterUser or stadisticsUser. Setters write both copies, while getters read only
 * the nested one. Purchases of weapon levels, hero levels and power-ups check the coin balance,
 * deduct coins, change the profile and then ask ParseManager to save when it exists. Experience
 * gained from kills, crystals and decorations feeds the hero level table in configLevel, and
 * levelsUnlocked tracks arcade progress per world, level and difficulty.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class CProfile : MonoBehaviour {

	public struct QUEST_CONFIG
	{
		public CQuestManager.TYPE_QUEST type;
		public int 						level;
	}

	public enum DIFFICULTY
	{
		DIFFICULTY_NORMAL 	= 0,
		DIFFICULTY_HARD 	= 1,
		DIFFICULTY_EXTREME 	= 2,
		DIFFICULTY_MAX 		= 3
	}

	/// <summary>
	/// Several names are aliases that share a value: MODE_HISTORY, MODE_ADVENTURE,
	/// MODE_SINGLE_PLAYER and STORY_MODE all equal MODE_ARCADE (0), and SURVIVAL_MODE equals
	/// MODE_SURVIVAL (2), so comparing against any alias matches the base value.
	/// </summary>
	public enum MODE
	{
		MODE_ARCADE			= 0,
		MODE_ODIN			= 1,
		MODE_SURVIVAL		= 2,
		MODE_MULTIPLAYER	= 3,
		MODE_MAX			= 4,
		MODE_HISTORY = MODE_ARCADE, MODE_ADVENTURE = MODE_ARCADE, MODE_SINGLE_PLAYER = MODE_ARCADE, STORY_MODE = MODE_ARCADE,
		SURVIVAL_MODE = MODE_SURVIVAL
	}

	public enum LANGUAGE
	{
		LANGUAGE_SPANISH = 0,
		LANGUAGE_ENGLISH = 1,
		LANGUAGE_FRENCH = 2,
		LANGUAGE_GERMAN = 3,
		LANGUAGE_ITALIAN = 4,
		LANGUAGE_MAX = 5,
		SPANISH = LANGUAGE_SPANISH
	}

	/// <summary>
	/// Matches the four slots that resetPowerUps fills in currentInfo.powerUp.
	/// </summary>
	public const int MAX_ACTIVE_POWERUPS = 4;

	/// <summary>
	/// Exposes a bullet type as a plain int constant, equal to the integer value of TYPE_SHOOT12.
	/// </summary>
	public static class WEAPON { public const int WEAPON_EXTRA3 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT12; }

	public enum CHARACTERS
	{
		CHAR_URIEL 	= 0,
		CHAR_LYDA 	= 1,
		CHAR_MAX 	= 2

	}

	/// <summary>
	/// One row of the hero level table; the row at index n gives the coin price paid to move up
	/// from level n, the life added on reaching level n, and the experience needed to fill level n.
	/// </summary>
	[System.Serializable]
	public class Levels 
	{
		public int nLevel;
		public int price;
		public int rewardLife;
		public int exp;
	}
	
	/// <summary>
	/// Indexed by hero level, so the highest level a hero can reach is configLevel.Length - 1.
	/// </summary>
	[SerializeField]
	public Levels[] configLevel;

	/// <summary>
	/// Fraction of an enemy's maximum life turned into experience per kill, truncated to an int in
	/// addKill and addKillSurvival.
	/// </summary>
	public float expPerCent = 0.1F;
	public int LydaPrice = 2000;

	public bool isDebug;
	public int iLifeDebug;	
	
	public struct WEAPONLEVEL_CONFIG
	{
		public CBullet.BULLET_TYPE 	type;
		public int					value;
	}

	public struct ITEMTYPE_CONFIG
	{
		public CItemManager.ITEM_TYPE 	type;
		public int						value;
	}

	public struct PROFILEPARSE_CONFIG
	{
		public string		nick;
		public float		version;
		public LANGUAGE		language;
		public bool 		blood;
		public bool 		firstTime;
		public bool 		firstTimeSurvival;
		public bool 		firstShop;		
		public bool 		autoShoot;
		public float 		musicvolume;
		public float 		soundVolumne;
	}
	
	/// <summary>
	/// The arrays iLife, level, experience and color are indexed per hero (getColor indexes color
	/// by the current hero type), and powerUp must hold at least four entries for resetPowerUps.
	/// </summary>
	public struct CURRENTINFO_CONFIG
	{
		public CHeroManager.HERO_TYPES 		hero;
		public CHeroManager.HERO_COLORS[]	color;
		public int[]						iLife;
		public int[]						level;
		public int[]						experience;
		public int							levelWorld;
		public int							world;	
		public int							survivalWorld;	
		public int							survivalLevel;
		public MODE 						mode;
		public int 							difficulty;
		public int 							lives;		
		public int							maxLifes;
		public int 							coins;
		public int 							ammo;
		public int[]						powerUp;
		public DateTime						timeLives;
	};

	public struct CHARACTER_CONFIG
	{
		public bool						allGamePurchased;
		public CURRENTINFO_CONFIG   	currentInfo;
		public ITEMTYPE_CONFIG[]  		powerUpsQuantity;
		public WEAPONLEVEL_CONFIG[]		levelWeapons;
		public int[]					worldsUnlocked;
		/// <summary>
		/// Three-state flag per [world, level, difficulty]: null means locked, false means
		/// unlocked, true means completed, as written by setUnlockedLevel and setCompletedLevel.
		/// </summary>
		public bool?[,,]			levelsUnlocked;
		public int[]					charsUnlocked;
		public QUEST_CONFIG[]			quests;
	}	
	
	public struct SURVIVALSCORE_CONFIG
	{
		public int						world01;
		public int						world02;
		public int						world03;
		public int						worldGlobal01;
		public int						worldGlobal02;
		public int						worldGlobal03;
	}

	public struct PROGRESSARCADE_CONFIG
	{
		public float					totalProgress;
		public float					progressWorld01;
		public float					progressWorld02;
		public float					progressWorld03;
	}

	/// <summary>
	/// Many flat fields here duplicate values that also live inside profileUser, characterUser or
	/// stadisticsUser; the setters in this class keep both in step, but only the nested copies are
	/// read back.
	/// </summary>
	public struct PROFILE_CONFIG
	{		
		public string				id;						
		public float				fVersion;
		public CHeroManager.HERO_TYPES		hero;
		public CHeroManager.HERO_COLORS		color;
		public float				musicVolume;
		public float				soundVolume;
		public int					difficulty;
		public MODE					mode;
		public LANGUAGE				language;
		public bool					bBloody;
		public bool					bAutoShoot;
		public int					iMaxLives;
		public int					iLives;
		public int					iCoins;
		public int					iAmmo;
		public bool					firstTime;
		public int					maxPoints;
		public bool					firstShop;
		public int					difficultRewardLvl1;
		public int[]				purchasedItems;
		public int[]				purchasedPacks;
		public int[]				charsUnlocked;
		public int[]				worldsUnlocked;
		public bool?[,,]			levelsUnlocked;
		public int[]				otherGamesChecked;
		public DateTime				timeLives;


		public PROFILEPARSE_CONFIG	profileUser;
		public CHARACTER_CONFIG		characterUser;
		public STADISTICS_CONFIG	stadisticsUser;
		public SHOP_CONFIG			shopUser;
		
	}

	public struct PACKS_CONFIG
	{
		public int packNumber;
		public int packQuantity;
	}

	public struct SHOP_CONFIG
	{
		public int[]			otherGamesChecked;
		public PACKS_CONFIG		bulletsPack;
		public PACKS_CONFIG		coinsPack;
		public PACKS_CONFIG		livesPack;
		public PACKS_CONFIG		worldsPack;
		public PACKS_CONFIG		powerUpsPack;
	};

	public struct KILLSTYPE_CONFIG 
	{
		public CEnemyManager.ENEMY_TYPE 	type;
		public int							nKills;
	};
	
	public struct STADISTICS_CONFIG
	{
		public int						arcadeScore;
		public int						decorationDestroyed;
		public int						decorationKills;
		public int						allCrystals;
		public int						allKills;
		public int						allKillsSurvival;
		public int						allDeaths;
		public int						difficultRewardLvl1;
		public SURVIVALSCORE_CONFIG		survivalScore;
		public KILLSTYPE_CONFIG			killsType;
		public PROGRESSARCADE_CONFIG	progressArcade;
	};
	
    /// <summary>
    /// Static, so the profile data is shared by every CProfile and survives independently of which
    /// instance is alive.
    /// </summary>
    public static CProfile.PROFILE_CONFIG config;	

	/// <summary>
	/// Written by setHasPurchased together with characterUser.allGamePurchased; getHasPurchased
	/// reads only the latter.
	/// </summary>
	public static bool bHasPurchased = false;
	
	public static CProfile Instance
	{ 
		get { return instance; }
	}
	
	/// <summary>
	/// Registers the singleton, keeps it across scene loads, initialises localisation and resets
	/// the arcade unlock grid so only world 0, level 0, normal difficulty starts unlocked.
	/// </summary>
	void Awake()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		// A second CProfile arriving with a new scene destroys its own GameObject and returns
		// early, so only the first instance runs the rest of Awake.
		if(instance != null && instance != this) 
		{
			Destroy(this.gameObject);
			return;
		} 
		else 
		{
			instance = this;
		}
		DontDestroyOnLoad(this.gameObject);

		CLocalization.InitDefaultLanguage();

		_hDataManager = CDataManager.instance();
		// 3 worlds by 9 levels by 3 difficulties; the bounds checks in setUnlockedLevel and
		// setCompletedLevel use these same sizes.
		config.characterUser.levelsUnlocked = new bool?[3,9,3];//has value = unlock
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 9; j++)
			{
				for(int k = 0; k < 3; k++)
				{
					config.characterUser.levelsUnlocked[i,j,k] = null;
				}
			}
		}
		config.characterUser.levelsUnlocked[0,0,0] = false;
		// Starts the checked-games list as a one-element array, stored in both
		// config.otherGamesChecked and shopUser.otherGamesChecked.
		setCheckedGames(new int[1]);
	}

	/// <summary>
	/// Returns a copy of the struct; changing the copy's plain fields has no effect until it is
	/// passed back through setProfile.
	/// </summary>
	public PROFILEPARSE_CONFIG getProfile()
	{
		PROFILEPARSE_CONFIG profile = config.profileUser;
		return profile;
	}
	
	/// <summary>
	/// Besides storing the profile, reapplies its language so localisation follows the loaded
	/// profile.
	/// </summary>
	public void setProfile(PROFILEPARSE_CONFIG profile)
	{
		config.profileUser = profile;
		setLanguage(config.profileUser.language);
	}
	
	public STADISTICS_CONFIG getStadistics()
	{
		STADISTICS_CONFIG stadistics = config.stadisticsUser;
		return stadistics;
	}
	
	public void setStadistics(STADISTICS_CONFIG stadistics)
	{
		config.stadisticsUser = stadistics;
	}
	
	public CHARACTER_CONFIG getCharacter()
	{
		CHARACTER_CONFIG character = config.characterUser;
		return character;
	}
	
	public void setCharacter(CHARACTER_CONFIG character)
	{
		config.characterUser = character;
	}

	/// <summary>
	/// Expects characterUser.levelWeapons to be assigned and to cover index i; the same holds for
	/// every method that reads it.
	/// </summary>
	public int getWeaponLevel(int i)
	{
		return config.characterUser.levelWeapons[i].value;
	}

	public void setNumberExp( ExpNumberLog exp)
	{
		expNumber = exp;
	}

	/// <summary>
	/// The price is taken before the increment, so going from level 3 to 4 costs base price times
	/// 3. Fails without change when the weapon is at the manager's maxLevel or coins are short.
	/// </summary>
	public bool addWeaponLevel(int i)
	{
		if(config.characterUser.levelWeapons[i].value < CGameManager.instanceWeaponManager().maxLevel &&
		  canAfford(getPriceWeapon(i)))
		{
			addCoins(-getPriceWeapon(i));
			config.characterUser.levelWeapons[i].value++;
			if(ParseManager.Instance != null)
			{
				ParseManager.Instance.saveGame();
			}
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Buys one level at a time and stops at the first failure; levels bought before that stay
	/// bought and each purchase has already been saved.
	/// </summary>
	public bool addWeaponLevelLevels(int i, int levels)
	{		
		for(int c = 0; c < levels; c++)
		{
			if(!addWeaponLevel(i))
			{
				return false;
			}
		}
		return true;	
	}

	public bool canAddWeaponLevel( int i)
	{
		if(config.characterUser.levelWeapons[i].value < CGameManager.instanceWeaponManager().maxLevel)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns -1 when the weapon manager has no weapon for index i, as do the other weapon queries
	/// below.
	/// </summary>
	public int getDmgWeapon(int i)
	{
		CWeapon weapon = CGameManager.instanceWeaponManager().getWeapon(i);
		if(weapon != null)
		{
			return weapon.getBulletDmg();
		}	
		return -1;
	}

	public int getDmgWeaponNext(int i, int levels)
	{
		CWeapon weapon = CGameManager.instanceWeaponManager().getWeapon(i);
		if(weapon != null)
		{
			return weapon.getBulletDmgNext(levels);
		}		
		return -1;
	}
	
	/// <summary>
	/// Cost of the next single level: base price times the current level, so it grows linearly with
	/// each purchase.
	/// </summary>
	public int getPriceWeapon(int i)
	{
		CWeapon weapon = CGameManager.instanceWeaponManager().getWeapon(i);
		if(weapon != null)
		{
			return weapon.getPriceBase() * getWeaponLevel(i);
		}
		return -1;
	}
	
	/// <summary>
	/// Sums the single-level prices for the next levels steps; with base 50, current level 2 and
	/// levels 3 the total is 50 x (2 + 3 + 4) = 450, matching what repeated addWeaponLevel calls
	/// would charge.
	/// </summary>
	public int getPriceWeaponLevels(int i, int levels)
	{
		CWeapon weapon = CGameManager.instanceWeaponManager().getWeapon(i);
		if(weapon != null)
		{
			int price = 0;
			for(int l = 0; l < levels; l++)
			{
				price += weapon.getPriceBase() * (getWeaponLevel(i) + l);
			}
			return price;
		}
		return -1;
	}

	public int getActivePowerUp(int i)
	{
		return config.characterUser.currentInfo.powerUp[i];
	}

	/// <summary>
	/// Consumes one unit of the power-up at index i in powerUpsQuantity; returns false and leaves
	/// the count alone when it is already zero or below.
	/// </summary>
	public bool usePowerUp(int i)
	{
		if(config.characterUser.powerUpsQuantity[i].value > 0)
		{
			config.characterUser.powerUpsQuantity[i].value--;
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Fills the four active slots with a fixed set of power-up types, overwriting whatever was
	/// chosen before.
	/// </summary>
	public void resetPowerUps()
	{		
		config.characterUser.currentInfo.powerUp[0] = (int)CItemManager.ITEM_TYPE.POWERUP_BOMBS;
		config.characterUser.currentInfo.powerUp[1] = (int)CItemManager.ITEM_TYPE.POWERUP_FREEZE;
		config.characterUser.currentInfo.powerUp[2] = (int)CItemManager.ITEM_TYPE.POWERUP_LIGHTNING;
		config.characterUser.currentInfo.powerUp[3] = (int)CItemManager.ITEM_TYPE.POWERUP_REPAIR;
	}

	public CItemManager.ITEM_TYPE getPowerUpType(int i)
	{
		return config.characterUser.powerUpsQuantity[i].type;
	}

	public int getPowerUpQuantity(int i)
	{
		return config.characterUser.powerUpsQuantity[i].value;
	}

	/// <summary>
	/// Charges the given price and adds quantity units; the price is supplied by the caller rather
	/// than computed here.
	/// </summary>
	public bool addPowerUp(int i, int quantity, int price)
	{
		if(canAfford(price))
		{
			addCoins(-price);
			config.characterUser.powerUpsQuantity[i].value += quantity;
			if(ParseManager.Instance != null)
			{
				ParseManager.Instance.saveGame();
			}
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Treats a stored level of 0 as level 1 and writes that 1 back, so this getter can change the
	/// profile.
	/// </summary>
	public int getLevelHero( int i)
	{
		if(config.characterUser.currentInfo.level[i] == 0)
		{
			config.characterUser.currentInfo.level[i] = 1;
		}
		return config.characterUser.currentInfo.level[i];
	}

	/// <summary>
	/// Same as getLevelHero: an experience of 0 is replaced by 1 and stored.
	/// </summary>
	public int getExpHero( int i)
	{
		if(config.characterUser.currentInfo.experience[i] == 0)
		{
			config.characterUser.currentInfo.experience[i] = 1;
		}
		return config.characterUser.currentInfo.experience[i];
	}

	/// <summary>
	/// Raises the level only while it is below configLevel.Length - 1, then adds the new level's
	/// rewardLife to the hero's life.
	/// </summary>
	public bool addLevel(int i)
	{
		if(getLevelHero(i) < configLevel.Length -1)
		{
			config.characterUser.currentInfo.level[i]++;
			int level = getLevelHero(i);
			config.characterUser.currentInfo.iLife[i] += configLevel[level].rewardLife;

				
		 	// Outside the "menu2" scene, the level-up is also shown in play: the player hero is
		 	// told to level up and the HUD runs its level-up coroutine.
		 	if(Application.loadedLevelName != "menu2")
			{
				CHero m_hHero = CGameManager.instanceHeroManager().getHero((int)CHeroManager.HERO_POS.HERO_PLAYER).GetComponent<CHero>();
				if(m_hHero != null)
				{
					m_hHero.levelUp();
				}
				// The HUD is looked up by name once and cached in _hHud for later level-ups.
				if(_hHud == null)
				{
					_hHud = GameObject.Find("Hud").GetComponent<CHud>();
				}						
				if(_hHud != null)
				{
					_hHud.StartCoroutine("characterLevelUp");
				}				
			}

			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Price to leave the current level, read from the row at the current level.
	/// </summary>
	public int getPriceLevel(int i)
	{
		int level = getLevelHero(i);
		int price = configLevel[level].price;
		return price;
	}
	
	/// <summary>
	/// Adds the prices of rows level through level + levels - 1; from level 3 with levels 2 this is
	/// price[3] + price[4].
	/// </summary>
	public int getPriceNextLevel(int i, int levels)
	{
		int level = getLevelHero(i);
		int price = 0;
		for(int l = level; l < level+levels; l++)
		{
			price += configLevel[l].price;
		}
		return price;
	}
	
	/// <summary>
	/// True when the target level stays inside the table; with 10 rows, level 7 and levels 2 the
	/// target 9 is allowed, 10 is not.
	/// </summary>
	public bool canLevelsUp(int i, int levels)
	{
		if(configLevel.Length > getLevelHero(i)+levels)
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Unlike canAddWeaponLevel, this allows reaching maxLevel exactly (&lt;=).
	/// </summary>
	public bool canLevelsWeaponsUp(int i, int levels)
	{
		if(getWeaponLevel(i)+levels <= CGameManager.instanceWeaponManager().maxLevel)
		{
			return true;
		}else{
			return false;
		}
	}
	
	public bool canAfford(int coins)
	{
		if(getCurrentCoins() >= coins)
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Checks room and the full price up front, then levels up one step at a time and saves once at
	/// the end.
	/// </summary>
	public bool buyLevel(int i, int levels)
	{
		if(canLevelsUp(i, levels) && canAfford(getPriceNextLevel(i, levels)))
		{
			for(int c = 0; c < levels; c++)
			{
				if(addLevel(i))
				{
					// After addLevel the level is one higher, so level - 1 is the row just left,
					// giving the same per-step prices that getPriceNextLevel summed.
					addCoins(-configLevel[getLevelHero(i) - 1].price);
				}
			}
			if(ParseManager.Instance != null)
			{
				ParseManager.Instance.saveGame();
			}
			return true;
		}else{
			return false;
		}
	}	

	public int getHeroLife (int i)
	{
		return config.characterUser.currentInfo.iLife[i];
	}

	/// <summary>
	/// Predicts life after levels more levels by adding rewardLife from rows level + 1 onward, the
	/// same rows addLevel would add.
	/// </summary>
	public int getHeroLifeNextLevel (int i, int levels)
	{
		int level = getLevelHero(i);
		int life = config.characterUser.currentInfo.iLife[i];
		Debug.Log("LEVEL " + level + "  LifeNExt  " + life);
		for(int l = 0; l < levels; l++)
		{
			life += configLevel[level+l+1].rewardLife;
		}
		Debug.Log("LEVEL   LifeNExt  " + life);
		return life;
	}

	/// <summary>
	/// Experience is always forwarded to expNumber when set, but is only stored while the hero is
	/// below the top level.
	/// </summary>
	public void addExpHero(int i, int exp)
	{
		if(expNumber != null)
		{
			expNumber.addExp(exp);
		}
		if(getLevelHero(i) < configLevel.Length -1)
		{
			// Overflow carries into the next level: with 5 of 10 and 8 gained, rest is 3, the hero
			// levels up and experience becomes 1 + 3 = 4. If the level-up fails, experience is
			// held at the maximum.
			if(getExpHero(i) + exp > getMaxExpHero(i))
			{
				int rest = getExpHero(i)+ exp - getMaxExpHero(i);
				if(addLevel(i))
				{
					config.characterUser.currentInfo.experience[i] = 1 + rest;
				}else{					
					config.characterUser.currentInfo.experience[i] = getMaxExpHero(i);
				}
			}else{								
				config.characterUser.currentInfo.experience[i] += exp;
			}
		}		
	}

	/// <summary>
	/// Experience needed to fill the current level, from the row at the current level.
	/// </summary>
	public int getMaxExpHero (int i)
	{
		int level = getLevelHero(i);
		int experience = configLevel[level].exp;
		return experience;
	}

	/// <summary>
	/// Ratio of current to needed experience for a progress display; at the top level it is fixed
	/// at 1.
	/// </summary>
	public float getExpPerCentHero (int i)
	{
		float perCent = 0;
		if(getLevelHero(i) < configLevel.Length -1)
		{
			perCent = (float)getExpHero(i)/(float)getMaxExpHero(i);
		}else{
			perCent = 1;
		}
		return perCent;
	}

	public int getSurvivalKills()
	{
		return config.stadisticsUser.allKillsSurvival;
	}

	public int getKills()
	{
		return config.stadisticsUser.allKills;
	}

	/// <summary>
	/// Experience comes from the enemy's maximum life, not from nkills: 45 life at 0.1 gives 4.5,
	/// truncated to 4. nkills only feeds the kill statistic.
	/// </summary>
	public void addKill(int i, int nkills, int maxLife)
	{
		float exp = maxLife * expPerCent;
		int n = (int)exp;
		addExpHero(i, n);	
		config.stadisticsUser.allKills+= nkills;
	}

	public void addKillSurvival(int i, int nkills, int maxLife)
	{
		float exp = maxLife * expPerCent;
		int n = (int)exp;
		addExpHero(i, n);	
		config.stadisticsUser.allKillsSurvival+= nkills;
	}

	/// <summary>
	/// Each crystal is worth one experience point.
	/// </summary>
	public void addCrystals(int i, int nCrystals )
	{
		int exp = nCrystals;
		addExpHero(i, exp);
		config.stadisticsUser.allCrystals+= nCrystals;
	}

	public int getCrystals()
	{
		return config.stadisticsUser.allCrystals;
	}

	/// <summary>
	/// The current mode decides which pair of world/level fields is used, so set the mode before
	/// setting or reading the current world and level.
	/// </summary>
	public void setCurrentLevel(int level)
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			config.characterUser.currentInfo.survivalLevel = level;
		}else{
			config.characterUser.currentInfo.levelWorld = level;
		}
	}
	
	public void setCurrentWorld(int world)
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			config.characterUser.currentInfo.survivalWorld = world;
		}else{
			config.characterUser.currentInfo.world = world;
		}
	}	
	
	public int getCurrentLevel()
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			return config.characterUser.currentInfo.survivalLevel;
		}
		
		return config.characterUser.currentInfo.levelWorld;
	}
	
	public int getCurrentWorld()
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			return config.characterUser.currentInfo.survivalWorld;
		}

		return config.characterUser.currentInfo.world;
	}	

	public CHeroManager.HERO_TYPES getType()
	{
		return config.characterUser.currentInfo.hero;
	}

	/// <summary>
	/// Each hero type keeps its own color, indexed by the hero type's integer value.
	/// </summary>
	public CHeroManager.HERO_COLORS getColor()
	{
		return config.characterUser.currentInfo.color[(int)getType()];
	}

	public void setType(CHeroManager.HERO_TYPES type)
	{
		config.hero = type;
		config.characterUser.currentInfo.hero = type;
	}

	public void setColor(CHeroManager.HERO_COLORS color)
	{
		config.color = color;
		config.characterUser.currentInfo.color[(int)getType()] = color;
	}

	public bool getDebug()
	{
		return isDebug;
	}	

	public void setDebug(bool b)
	{
		isDebug = b;
	}

	public bool getBloodColor()
	{
		return config.profileUser.blood;
	}

	public bool getAutoShoot()
	{
		return config.profileUser.autoShoot;
	}

	public int getLifeDebug()
	{
		return iLifeDebug;
	}

	public void setBloodColor(bool blood)
	{
		config.bBloody = blood;
		config.profileUser.blood = blood;
	}

	public void setAutoShoot(bool active)
	{
		config.bAutoShoot = active;
		config.profileUser.autoShoot = active;
	}

	public void setSoundVolume(float vol)
	{
		config.soundVolume = vol;
		config.profileUser.soundVolumne = vol;
	}	

	public void setMusicVolume(float vol)
	{
		config.musicVolume = vol;
		config.profileUser.musicvolume = vol;
	}

	public void setDifficulty(int d)
	{
		config.difficulty = d;
		config.characterUser.currentInfo.difficulty = d;
	}
	
	public int getCurrentLives()
	{
		return config.characterUser.currentInfo.lives;
	}
	/// <summary>
	/// Static twin of getCurrentLives for callers without an instance.
	/// </summary>
	public static int getLives()
	{
		return config.characterUser.currentInfo.lives;
	}
	
	public static void setLives(int lives)
	{
		config.iLives = lives;
		config.characterUser.currentInfo.lives = lives;
	}

	/// <summary>
	/// A count of -1 is left as -1 and no addition is made. Otherwise both copies are increased,
	/// and when the result is one below maxLifes (for example 4 with a maximum of 5), timeLives is
	/// stamped with the current time.
	/// </summary>
	public static void addLives(int lives)
	{       
        if (config.characterUser.currentInfo.lives == -1)
        {
            config.iLives = -1;
            config.characterUser.currentInfo.lives = -1;  
			return;          
        }
		else
		{						
			config.iLives += lives;
			config.characterUser.currentInfo.lives += lives;
			if(config.characterUser.currentInfo.lives+1 == config.characterUser.currentInfo.maxLifes)
			{
				setTimeLives(DateTime.Now);
			}
		}
	}

	/// <summary>
	/// Each destroyed decoration grants a fixed 10 experience points.
	/// </summary>
	public void addDecorationDestroy(int i)
	{
		int exp = 10;
		addExpHero(i, exp);
		config.stadisticsUser.decorationDestroyed++;
	}

	public int getDeaths()
	{
		return config.stadisticsUser.allDeaths;
	}

	public void addDeath()
	{
		config.stadisticsUser.allDeaths++;
	}

	public int getDecorationsDestroyed()
	{
		return config.stadisticsUser.decorationDestroyed;
	}
	
	public static int getMaxLives()
	{
		return config.characterUser.currentInfo.maxLifes;
	}


	public static void setMaxLives(int n)
	{
		config.iMaxLives = n;
		config.characterUser.currentInfo.maxLifes = n;
	}
	
	/// <summary>
	/// Writes both the static flag and characterUser.allGamePurchased; the getter below reads only
	/// the profile copy.
	/// </summary>
	public static void setHasPurchased(bool b)
	{
		bHasPurchased = b;
		config.characterUser.allGamePurchased = b;
	}
	
	public static bool getHasPurchased()
	{
		return config.characterUser.allGamePurchased;
	}

	public float getSoundVol()
	{
		return config.profileUser.soundVolumne;
	}
	
	public float getMusicVol()
	{
		return config.profileUser.musicvolume;
	}
	
	public int getDifficulty()
	{
		return config.characterUser.currentInfo.difficulty;
	}

	/// <summary>
	/// Any value equal to 0 (all arcade aliases) selects the history game mode and survival selects
	/// survival single player; other modes leave CGameManager.gameMode as it was.
	/// </summary>
	public void setMode(MODE m)
	{
		config.mode = m;
		config.characterUser.currentInfo.mode = m;
		if((int)m == 0)
		{
			CGameManager.gameMode = CGameManager.MODES.MODE_HISTORY;
		}else{
			if(m == MODE.MODE_SURVIVAL)
			{
				CGameManager.gameMode = CGameManager.MODES.MODE_SURVIVAL_SP;
			}
		}
	}
	
	public MODE getMode()
	{
		return config.characterUser.currentInfo.mode;
	}
	
	/// <summary>
	/// The array reference itself is stored, so later changes through setPurchasedItems also change
	/// the caller's array.
	/// </summary>
	public void setPurchasedItem(int[] pI)
	{
		config.purchasedItems = pI;
	}
	
	public void setPurchasedItems(int pos, int content)
	{
		config.purchasedItems[pos] = content;
	}
	
	public void setPurchasedPacks(int pos, int content)
	{
		config.purchasedPacks[pos] = content;
	}
	
	public int[] getPurchasedItems()
	{
		return config.purchasedItems;
	}
	
	public void setPurchasedPack(int[] pP)
	{
		config.purchasedPacks = pP;
	}

	public int[] getPurchasedPacks()
	{
		return config.purchasedPacks;
	}
	
	public LANGUAGE getLanguage()
	{
		return config.profileUser.language;
	}
	
	public void setLanguage(LANGUAGE lang)
	{
		config.language = lang;
		config.profileUser.language = lang;
		CLocalization.LoadLanguage(lang);
	}

	public static int getCoins()
	{
		return config.characterUser.currentInfo.coins;
	}

	public int getCurrentCoins()
	{
		return config.characterUser.currentInfo.coins;
	}
	
	public static void setCoins(int coins)
	{
		config.iCoins = coins;
		config.characterUser.currentInfo.coins = coins;
	}
	
	/// <summary>
	/// No balance check: purchases call canAfford first and then pass a negative amount here.
	/// </summary>
	public static void addCoins(int coins)
	{	
		config.iCoins += coins;
		config.characterUser.currentInfo.coins += coins;
	}
	
	public static void setAmmo(int ammo)
	{
		config.iAmmo = ammo;
		config.characterUser.currentInfo.ammo = ammo;
	}
	
	/// <summary>
	/// Ammo of -1 is left untouched. Negative amounts are always applied. Positive amounts apply
	/// only while ammo is below 20 and are clamped there: 15 + 10 gives 20, and at 20 nothing
	/// changes.
	/// </summary>
	public static void addAmmo(int ammo)
	{
		if(config.characterUser.currentInfo.ammo == -1)
		{
			return;
		}else{
			if(ammo < 0)
			{
				config.iAmmo += ammo;
				config.characterUser.currentInfo.ammo += ammo;
			}else{
				
				if(config.characterUser.currentInfo.ammo < 20)
				{
					if(config.characterUser.currentInfo.ammo + ammo > 20)
					{
						config.iAmmo = 20;
						config.characterUser.currentInfo.ammo = 20;
					}else{
						config.iAmmo += ammo;
						config.characterUser.currentInfo.ammo += ammo;	
					}								
				}else{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Any non-zero entry counts as unlocked.
	/// </summary>
	public bool isCharacterUnlocked(int pos)
	{
		if(config.characterUser.charsUnlocked[pos] == 0)
		{
			return false;
		}else{
			return true;
		}
	}
	
	public static int getAmmo()
	{
		return config.characterUser.currentInfo.ammo;
	}

	public int getCurrentAmmo()
	{
		return config.characterUser.currentInfo.ammo;
	}

	public static int KNOWAMMO()
	{
		return config.characterUser.currentInfo.ammo;	
	}

	/// <summary>
	/// Writes the same slot in both the flat and the character arrays; when both reference one
	/// array, as setCharacters makes them, it is written twice.
	/// </summary>
	public void addCharacters(int pos, int content)
	{
		config.charsUnlocked[pos] = content;
		config.characterUser.charsUnlocked[pos] = content;		
	}
	
	public static void setCharacters(int[] chs)
	{
		config.charsUnlocked = chs;
		config.characterUser.charsUnlocked = chs;
	}
	
	public static int[] getCharacters()
	{
		return config.characterUser.charsUnlocked;
	}
	
	
	public void addWorlds(int pos, int content)
	{
		config.worldsUnlocked[pos] = content;
		config.characterUser.worldsUnlocked[pos] = content;		
	}
	
	public static void setWorlds(int[] wds)
	{
		config.worldsUnlocked = wds;
		config.characterUser.worldsUnlocked = wds;
	}
	
	public static int[] getWorlds()
	{
		return config.characterUser.worldsUnlocked;
	}

	public void setFactor(float f)
	{
		_fFactorSurvival = f;
	}

	public float getFactor()
	{
		return _fFactorSurvival;
	}

	/// <summary>
	/// Static so that addLives can stamp the time without an instance.
	/// </summary>
	public static void setTimeLives( DateTime d)
	{
		config.timeLives = d;    
		config.characterUser.currentInfo.timeLives = d;   
	}

	public DateTime getTimeLives()
	{
		return config.characterUser.currentInfo.timeLives;
	}
	
	public static void setCheckedGames(int[] games)
	{
		config.otherGamesChecked = games;
		config.shopUser.otherGamesChecked = games;
	}

	public static int[] getCheckedGames()
	{
		return config.shopUser.otherGamesChecked;
	}

	/// <summary>
	/// Indices at or above the grid sizes are ignored. Marking a level unlocked sets it to false,
	/// which also turns a completed (true) entry back to merely unlocked.
	/// </summary>
	public void setUnlockedLevel(int w, int l, int d)
	{
		if(w < 3 && l < 9 && d < 3)
		{
			config.characterUser.levelsUnlocked[w, l, d] = false;
		}
	}

	public void setCompletedLevel(int w, int l, int d)
	{
		if(w < 3 && l < 9 && d < 3)
		{
			config.characterUser.levelsUnlocked[w, l, d] = true;
		}
	}

	public bool? getUnlockedLevel(int w, int l, int d)
	{
		return config.characterUser.levelsUnlocked[w, l, d];
	}

	/// <summary>
	/// A world counts as reachable through its first level on normal difficulty.
	/// </summary>
	public bool? getUnlockedWorld(int world)
	{
		return config.characterUser.levelsUnlocked[world, (int)CArcadeManager.LEVELS.LEVEL_1, (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL];
	}

	/// <summary>
	/// Counts how many of worlds 1 and 2 have their first normal level unlocked, giving 0 to 2;
	/// world 0 is not counted, so the result doubles as the index of the highest world when worlds
	/// open in order.
	/// </summary>
	public int getMaxWorld()
	{
		int max = 0;
		for(int w = 1; w < 3; w++)
		{
			bool? world = config.characterUser.levelsUnlocked[w, (int)CArcadeManager.LEVELS.LEVEL_1, (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL];
			if(world.HasValue)
			{
				max ++;
			}
		}
		return max;
	}

	/// <summary>
	/// Counts unlocked or completed levels on normal difficulty in the world picked by getMaxWorld.
	/// </summary>
	public int getMaxLevel()
	{	
		int max = 0;
		for(int l = 0; l < (int)CArcadeManager.LEVELS.LEVEL_MAX; l++)
		{
			bool? level = config.characterUser.levelsUnlocked[getMaxWorld(), l, (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL];
			if(level.HasValue)
			{
				max++;
			}
		}
		return max;
	}

	/// <summary>
	/// Same count as getMaxLevel, for the difficulty given by dif.
	/// </summary>
	public int getMaxLevelDifficulty(int dif)
	{
		int max = 0;
		for(int l = 0; l < (int)CArcadeManager.LEVELS.LEVEL_MAX; l++)
		{
			bool? level = config.characterUser.levelsUnlocked[getMaxWorld(), l, dif];
			if(level.HasValue)
			{
				max++;
			}
		}
		return max;
	}

	/// <summary>
	/// Counts whether hard and extreme are open on level 1 of the highest world, giving 0 to 2.
	/// </summary>
	public int getMaxDifficultyAll()
	{
		int max = 0;
		bool? level = config.characterUser.levelsUnlocked[getMaxWorld(), (int)CArcadeManager.LEVELS.LEVEL_1, (int)CProfile.DIFFICULTY.DIFFICULTY_HARD];
		if(level.HasValue)
		{
			max++;
		}
		
		bool? level2 = config.characterUser.levelsUnlocked[getMaxWorld(), (int)CArcadeManager.LEVELS.LEVEL_1, (int)CProfile.DIFFICULTY.DIFFICULTY_EXTREME];
		if(level2.HasValue)
		{
			max++;
		}
		
		return max;
	}

	/// <summary>
	/// Counts open difficulties above normal for one world and level, so the result is 0 to 2.
	/// </summary>
	public int getMaxDifficulty(int w, int l)
	{
		int max = 0;
		for(int d = 1; d < (int)CProfile.DIFFICULTY.DIFFICULTY_MAX; d++)
		{
			bool? difficulty = config.characterUser.levelsUnlocked[w, l, d];
			if(difficulty != null)
			{
				max++;
			}
		}
		return max;
	}

	/// <summary>
	/// Survival mode keeps its own first-time flag, so the answer depends on the mode set at the
	/// time of the call.
	/// </summary>
	public bool getFirstTime()
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			return config.profileUser.firstTimeSurvival;
		}
		
		return config.profileUser.firstTime;
	}	
	
	public void setFirstTime(bool ft)
	{
		if(config.characterUser.currentInfo.mode == MODE.MODE_SURVIVAL)
		{
			config.profileUser.firstTimeSurvival = ft;
		}else{		
			config.profileUser.firstTime = ft;
		}
	}

	public bool getFirstShop()
	{
		return config.profileUser.firstShop;
	}	
	
	public void setFirstShop(bool ft)
	{
		config.firstShop = ft;
		config.profileUser.firstShop = ft;
	}

	public int getMaxPoints(int world)
	{
		switch(world)
		{
		case 1:
			return config.stadisticsUser.survivalScore.world01;
		case 2:
			return config.stadisticsUser.survivalScore.world02;
		case 3:
			return config.stadisticsUser.survivalScore.world03;
		default:
			return 0;
		}
	}

	public int getMaxGlobalPoints(int world)
	{
		switch(world)
		{
		case 1:
			return config.stadisticsUser.survivalScore.worldGlobal01;
		case 2:
			return config.stadisticsUser.survivalScore.worldGlobal02;
		case 3:
			return config.stadisticsUser.survivalScore.worldGlobal03;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Worlds outside 1 to 3 only update config.maxPoints; the per-world record is overwritten
	/// without comparing to the stored one.
	/// </summary>
	public void setMaxPoints(int points, int world)
	{
		config.maxPoints = points;
		switch(world)
		{
		case 1:
			config.stadisticsUser.survivalScore.world01 = points;
			break;
		case 2:
			config.stadisticsUser.survivalScore.world02 = points;
			break;
		case 3:
			config.stadisticsUser.survivalScore.world03 = points;
			break;
		}
	}

	
	/// <summary>
	/// Shares config.maxPoints with setMaxPoints, so whichever ran last leaves its value there.
	/// </summary>
	public void setMaxGlobalPoints(int points, int world)
	{
		config.maxPoints = points;
		switch(world)
		{
		case 1:
			config.stadisticsUser.survivalScore.worldGlobal01 = points;
			break;
		case 2:
			config.stadisticsUser.survivalScore.worldGlobal02 = points;
			break;
		case 3:
			config.stadisticsUser.survivalScore.worldGlobal03 = points;
			break;
		}
	}

	public int getRewardLvl1()
	{
		return config.stadisticsUser.difficultRewardLvl1;
	}
	
	public void setRewardLvl1(int num)
	{
		config.difficultRewardLvl1 = num;
		config.stadisticsUser.difficultRewardLvl1 = num;
	}

	public string getId()
	{
		return config.id;
	}
	
	public void setId(string s)
	{
		config.id = s;
	}

	public float getVersion()
	{
		return config.profileUser.version;
	}
	
	public void setVersion(float f)
	{
		config.fVersion = f;
		config.profileUser.version = f;
	}	
	
	public int			iCurrentLevel;	
	public int			iCurrentWorld;
	
	float				_fFactorSurvival;
	
	CDataManager			_hDataManager;
	/// <summary>
	/// Excluded from serialization; when set, addExpHero passes every experience gain to it.
	/// </summary>
	[NonSerialized]
	public	ExpNumberLog	expNumber;
	
	CHud					_hHud;
	
	/// <summary>
	/// Set by the first Awake to run and returned by the Instance property.
	/// </summary>
	static CProfile			instance;
	
}
