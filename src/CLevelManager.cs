/*
 * Runs one level of play as a Unity component. Awake picks a level data path from the profile's
 * mode, world and level, loads it through CDataManager into a per-mission configuration, and sizes
 * the item and enemy managers from it. Start builds object pools for bullets, blasts and shields,
 * loads mission 0 into the spawn zones and enters the hero-spawn state. Update sends per-state
 * work to abstract methods a subclass supplies, then advances crystals and plain Bullet objects
 * every frame. setState applies each state change: it pauses, blocks respawns, saves profile
 * progress and starts the end-of-level coroutines.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses supply the per-state update methods, hero blocking and hero state changes; this base
/// holds the level data, the pools and the state machine they share.
/// </summary>
public abstract class CLevelManager : MonoBehaviour
{
	#region CONST
	protected const int MAX_BULLETS = 256;
	/// <summary>
	/// Seconds stored in _fNextMissionTime when a mission completes; getTimeBetweenMissions returns
	/// the same value.
	/// </summary>
	protected const float BETWEEN_MISSION_TIME = 8.0f;
	/// <summary>
	/// Read here only through getTimeCompleteLevel.
	/// </summary>
	protected const float COMPLETE_LEVEL_TIME = 5.0f;
	#endregion

    /// <summary>
    /// Static, so it keeps its value across scene loads. levelPaths overwrites it only when mode,
    /// world and level match a known path, and Awake falls back to strAuxDataLevel only while it is
    /// still null.
    /// </summary>
    public static string strDataLevel;

	protected GameObject _goBat;
	protected GameObject _goBatparticles;
	protected bool _bWaveFinished;
    /// <summary>
    /// Set through SetTimeoutFinished; on game over it picks the HUD timeout coroutine instead of
    /// the continue panel.
    /// </summary>
    protected bool _bTimeOut;

    /// <summary>
    /// Track chosen by playLevelMusic; paused on mission completion and resumed when play comes
    /// straight back from that state.
    /// </summary>
    protected CSoundManager.SOUND sndLevel;

	/// <summary>
	/// Counts restartLevel calls and is handed to the item manager on every resetMission.
	/// </summary>
	protected int _iNumRestarts;

    /// <summary>
    /// Indexed by bullet type; Start skips pooling for disabled weapons, which leaves their
    /// _goBullets entry null.
    /// </summary>
    protected bool[] _bWeaponsEnabled;
    /// <summary>
    /// Indexed by shield type; Start instantiates only the enabled shields.
    /// </summary>
    protected bool[] _bShieldsEnabled;

	#region ENUMS
	/// <summary>
	/// Update handles only some of these states; STATE_COMPLETE_LEVEL and STATE_RESUME take effect
	/// only through setState.
	/// </summary>
	public enum STATES
	{
		STATE_SPAWN_HERO=0,
		STATE_INTRO,
		STATE_GAME,
		STATE_PAUSE,
		STATE_RESUME,
		STATE_GAMEOVER,
		STATE_COMPLETE_MISSION,
		STATE_COMPLETE_LEVEL,
        STATE_END_SURVIVAL,
		STATE_MAX,
	};

	// Level-file enemy slots; CSpawnZone and CDecoration cast them to CEnemyManager.ENEMY_TYPE.
	public enum LEVEL_ENEMIES_TYPES
	{
		LETYPE_SKELETON = (int)CEnemyManager.ENEMY_TYPE.TYPE_SKELETON,
		LETYPE_SKELETON2 = (int)CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2,
		LETYPE_ZOMBIE = (int)CEnemyManager.ENEMY_TYPE.TYPE_ZOMBIE,
		LETYPE_BIGBAT = (int)CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT,
		LETYPE_GRAVEKEEPER = (int)CEnemyManager.ENEMY_TYPE.TYPE_GRAVEKEEPER,
		LETYPE_GHOST = (int)CEnemyManager.ENEMY_TYPE.TYPE_GHOST,
		LETYPE_GHOST_SHOOTER = (int)CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER,
		LETYPE_GHOST_CIRCLE = (int)CEnemyManager.ENEMY_TYPE.TYPE_GHOST_CIRCLE,
		LETYPE_FAT_ZOMBIE = (int)CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE,
		LETYPE_TROLL = (int)CEnemyManager.ENEMY_TYPE.TYPE_TROLL,
		LETYPE_TROLL_SHKELETON = (int)CEnemyManager.ENEMY_TYPE.TYPE_TROLL2,
		LETYPE_GOBLIN = (int)CEnemyManager.ENEMY_TYPE.TYPE_GOBLIN,
		LETYPE_SPIDER = (int)CEnemyManager.ENEMY_TYPE.TYPE_SPIDER,
		LETYPE_BIGTROLL = (int)CEnemyManager.ENEMY_TYPE.TYPE_BIGTROLL,
		LETYPE_GNOME = (int)CEnemyManager.ENEMY_TYPE.TYPE_GNOME,
		LETYPE_SERVANT = (int)CEnemyManager.ENEMY_TYPE.TYPE_SERVANT,
		LETYPE_VAMPIRE = (int)CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE,
		LETYPE_MINIDRAGON = (int)CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON,
		LETYPE_ARMOR = (int)CEnemyManager.ENEMY_TYPE.TYPE_ARMOR,
		LETYPE_JOKER = (int)CEnemyManager.ENEMY_TYPE.TYPE_JOKER,
		LETYPE_MINISPIDER = (int)CEnemyManager.ENEMY_TYPE.TYPE_MINISPIDER,
		NUM_LEVEL_ENEMIES_TYPES = (int)CEnemyManager.ENEMY_TYPE.TYPE_MAX
	}

	// Level-file item slots; CSpawnZone casts them to CItemManager.ITEM_TYPE.
	public enum LEVEL_ITEMS_TYPES
	{
		LITYPE_POTION = (int)CItemManager.ITEM_TYPE.TYPE_POTION,
		LITYPE_SKELETON_KEY = (int)CItemManager.ITEM_TYPE.TYPE_DEATH,
		LITYPE_GROW_UP = (int)CItemManager.ITEM_TYPE.TYPE_GROWUP,
		LITYPE_SHRINK = (int)CItemManager.ITEM_TYPE.TYPE_GROWDOWN,
		LITYPE_HOURGLASS = (int)CItemManager.ITEM_TYPE.TYPE_HOURGLASS,
		LITYPE_HOURGLASS2 = (int)CItemManager.ITEM_TYPE.TYPE_HOURGLASS2,
		LITYPE_SPELL_KILL = (int)CItemManager.ITEM_TYPE.TYPE_KILLER,
		LITYPE_SPELL_FLUTE = (int)CItemManager.ITEM_TYPE.TYPE_FLUTE,
		LITYPE_SPELL_RUNE = (int)CItemManager.ITEM_TYPE.TYPE_RUNE,
		LITYPE_HEART = (int)CItemManager.ITEM_TYPE.TYPE_HEART,
		LITYPE_SPEED = (int)CItemManager.ITEM_TYPE.TYPE_SPEED,
		LITYPE_SKELETON2 = (int)CItemManager.ITEM_TYPE.TYPE_SKELETON,
		LITYPE_JUMP = (int)CItemManager.ITEM_TYPE.TYPE_JUMP,
		LITYPE_JUMP2 = (int)CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP,
		LITYPE_SHOOT_FREEZER = (int)CItemManager.ITEM_TYPE.TYPE_FREEZER,
		LITYPE_SHOOT_FLAME = (int)CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER,
		LITYPE_ODIN = (int)CItemManager.ITEM_TYPE.TYPE_ODIN,
		LITYPE_SHOOT1 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT1,
		LITYPE_SHOOT2 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT2,
		LITYPE_SHOOT3 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT3,
		LITYPE_SHOOT4 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT4,
		LITYPE_SHOOT5 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT5,
		LITYPE_SHOOT6 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT6,
		LITYPE_SHOOT7 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT7,
		LITYPE_SHOOT8 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT8,
		LITYPE_SHOOT9 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT9,
		LITYPE_SHOOT10 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT10,
		LITYPE_SHOOT11 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT11,
		LITYPE_SHOOT12 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT12,
		LITYPE_SHOOT13 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT13,
		LITYPE_SHOOT14 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT14,
		LITYPE_SHOOT15 = (int)CItemManager.ITEM_TYPE.TYPE_SHOOT15,
		LITYPE_SHOOT20 = (int)CItemManager.ITEM_TYPE.TYPE_TREE,
		LITYPE_BOMB = (int)CItemManager.ITEM_TYPE.TYPE_BOMB,
		LITYPE_MEAT = (int)CItemManager.ITEM_TYPE.TYPE_MEAT,
		LITYPE_ENERGY1 = (int)CItemManager.ITEM_TYPE.TYPE_ENERGY1,
		LITYPE_DYNAMITE = (int)CItemManager.ITEM_TYPE.TYPE_DYNAMITE,
		LITYPE_DYNAMITE2 = (int)CItemManager.ITEM_TYPE.TYPE_DYNAMITE2,
		LITYPE_OPTION1 = (int)CItemManager.ITEM_TYPE.TYPE_OPTION1,
		LITYPE_HEART2 = (int)CItemManager.ITEM_TYPE.TYPE_HEART2,
		LITYPE_TORCH = (int)CItemManager.ITEM_TYPE.TYPE_TORCH,
		LITYPE_SHIELD1 = (int)CItemManager.ITEM_TYPE.TYPE_SHIELD1,
		LITYPE_SHIELD2 = (int)CItemManager.ITEM_TYPE.TYPE_SHIELD2,
		LITYPE_SHIELD3 = (int)CItemManager.ITEM_TYPE.TYPE_SHIELD3,
		NUM_ITEMS_TYPES = (int)CItemManager.ITEM_TYPE.TYPE_MAX
	}

	// Level-file crystal slots, as Crystal.TYPE.
	public enum LEVEL_CRYSTALS_TYPES
	{
		LCTYPE_DEFAULT = (int)Crystal.TYPE.ONLY,
		LCTYPE_GROUP_1 = (int)Crystal.TYPE.GROUP1,
		LCTYPE_GROUP_2 = (int)Crystal.TYPE.GROUP2,
		LCTYPE_GROUP_3 = (int)Crystal.TYPE.GROUP3,
		NUM_LEVEL_CRYSTAL_TYPES = (int)Crystal.TYPE.MAX
	}

	// Level-file rewards, read by index as CItemManager.REWARD_TYPE.
	public enum LEVEL_REWARD_TYPES
	{
		LRTYPE_COINS = (int)CItemManager.REWARD_TYPE.TYPE_COIN,
		LRTYPE_AMMO = (int)CItemManager.REWARD_TYPE.TYPE_AMMO,
		NUM_LEVEL_REWARD_TYPES = (int)CItemManager.REWARD_TYPE.TYPE_MAX
	}

	// Weapons a level enables, indexed by the bullet type of the weapon.
	public enum USER_WEAPONS_TYPES
	{
		UWTYPE_FORK = (int)CBullet.BULLET_TYPE.TYPE_SHOOT1,
		UWTYPE_SPIKE = (int)CBullet.BULLET_TYPE.TYPE_SHOOT2,
		UWTYPE_DAGGER = (int)CBullet.BULLET_TYPE.TYPE_SHOOT3,
		UWTYPE_HAMMER = (int)CBullet.BULLET_TYPE.TYPE_SHOOT4,
		UWTYPE_ARROW = (int)CBullet.BULLET_TYPE.TYPE_SHOOT5,
		UWTYPE_BOOMERANG1 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT6,
		UWTYPE_SWORD3 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT7,
		UWTYPE_MACE = (int)CBullet.BULLET_TYPE.TYPE_SHOOT8,
		UWTYPE_SCYTHE = (int)CBullet.BULLET_TYPE.TYPE_SHOOT9,
		UWTYPE_BOMB = (int)CBullet.BULLET_TYPE.TYPE_SHOOT10,
		UWTYPE_KNIFE = (int)CBullet.BULLET_TYPE.TYPE_SHOOT11,
		UWTYPE_BOOMERANG2 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT12,
		UWTYPE_SPELL1 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT13,
		UWTYPE_SPELL2 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT14,
		UWTYPE_SPELL3 = (int)CBullet.BULLET_TYPE.TYPE_SHOOT15,
		UWTYPE_ADVENTURER_BOMB = (int)CBullet.BULLET_TYPE.TYPE_BOMB,
		UWTYPE_ADVENTURER_HAMBURGUER = (int)CBullet.BULLET_TYPE.TYPE_MEAT,
		UWTYPE_ADVENTURER_LIGHT = (int)CBullet.BULLET_TYPE.TYPE_ENERGY1,
		UWTYPE_ADVENTURER_DYNAMITE1 = (int)CBullet.BULLET_TYPE.TYPE_DYNAMITE,
		UWTYPE_ADVENTURER_DYNAMITE2 = (int)CBullet.BULLET_TYPE.TYPE_DYNAMITE2,
		UWTYPE_NUT = (int)CBullet.BULLET_TYPE.TYPE_TREE,
		UWTYPE_OPTION1 = (int)CBullet.BULLET_TYPE.TYPE_OPTION1,
		NUM_USER_WEAPONS_TYPES = (int)CBullet.BULLET_TYPE.TYPE_MAX
	}

	public enum USER_SHIELDS_TYPES { NUM_USER_SHIELD_TYPES = (int)CShield.SHIELD_TYPE.TYPE_MAX }
	#endregion

	#region STRUCTURES
	/// <summary>
	/// Spawn settings for one enemy slot in a zone or subzone. Awake treats an entry with iLife 0
	/// as unused, and it uses fMaxA, fMaxB and fMaxC as the constant, linear and squared
	/// coefficients of the mission multiplier.
	/// </summary>
	public struct STRENEMYCONFIG
	{
		public int inumStart;
		public int iNumEnemies;
		public float fWait;
		public float fStartTime;
        public float fMaxA;
		public float fMaxB;
		public float fMaxC;
		public float fRespawnTimeA;
		public float fRespawnTimeB;
		public float fRespawnTimeC;
        public int iLife;
        public int iDamage;
        public float fRotationSpeed;
        public float fBetweenAttackTime;
        public float fCriticalDamageMin;
        public float fCriticalDamageMax;
        public float fCriticalChance;
        public float fScaleIndex;
        public float fScaleIndexB;
        public CBehaviorFactory.TYPE behavior;
        public XmlNode behaviorNode;
        public CBehaviorFactory.RESPAWN_TYPE respawnType;
		public float fBetweenShots;
	};

	/// <summary>
	/// Serves both items and crystals. Awake treats an item entry with fLifeTime 0 as unused, and
	/// configureCrystalsRespawn copies the start values and the A/B/C coefficients into
	/// CrystalsRespawnData.
	/// </summary>
	public struct STRITEMCONFIG
	{
        public int inumStart;
        public int iNumItems;
		public float fWait;
		public float fStartTime;
        public float fMaxA;
        public float fMaxB;
        public float fMaxC;
		public float fRespawnTimeA;
		public float fRespawnTimeB;
		public float fRespawnTimeC;
		public float fLifeTime;
		public float requiredRestartsUnlock;
	};

	public struct STRDECORATIONCONFIG
	{
		public int decorationType;
		public float timeBetweenWaves;
		public float cadenceNpc;
		public int numNpcs;
		public int numWaves;
		public int enemyType;
		public STRENEMYCONFIG enemyData;
	};

	public struct STRREWARDCONFIG
	{
		public float fChance;
        public int fMinValue;
        public int fMaxValue;
        public float fLifeTime;
	};

	/// <summary>
	/// A subzone has its own enemy cap; Awake weighs it the same way as the zone cap when it
	/// predicts pool sizes.
	/// </summary>
	public struct STRSUBZONECONFIG
	{
		public int idSubZone;
		public int iMaxEnemies;
		public STRENEMYCONFIG[] enemiesData;
	};

	public struct STRZONECONFIG
	{
		public int idZone;
		public int iMaxCrystals;
		public STRITEMCONFIG[] crystalsData;
		public int iMaxItems;
		public STRITEMCONFIG[] itemsData;
		public int iMaxEnemies;
		public STRENEMYCONFIG[] enemiesData;
		public STRDECORATIONCONFIG decorationData;
		public int iNumSubZones;
		public STRSUBZONECONFIG[] subZoneData;
	};

	/// <summary>
	/// Per-mission arrays are indexed by _iCurrentMission. zoneData is indexed [mission][zone] and
	/// holds iNumZones[mission] zones; each zone's idZone picks the CSpawnZone that receives it.
	/// </summary>
	public struct STRMATCHCONFIG
	{
		public int[] iPlayerStartLife;
		public int iNumMissions;
		public float[] fTime;
		public int[] iTargetScore;
		public int[] iTargetEnemies;
		public int[] iNumZones;
		public STRZONECONFIG[][] zoneData;
		public STRREWARDCONFIG[] rewardData;
	};

	#endregion
	
	protected Vector3[] _vItemSpawns;
	protected STRMATCHCONFIG _levelConf;
	protected CDataManager _dataManager;
	protected CItemManager _hItemManager;
	protected CHeroManager _heroManager;
	protected CEnemyManager _hEnemyManager;
	protected CInputManager _inputManager;
	protected CTrapManager _hTrapManager;
    protected CSoundManager _hSoundManager;
	protected CWeaponManager _hWeaponManager;
    protected CPowerUpManager _hPowerUpManager;
	private CGameManager _gameManager;
	protected GMA_Ads _hGoogleAds;

	protected GameObject _goCamera;
	/// <summary>
	/// Pools of inactive bullet GameObjects, one per bullet type, for the types that addBullet
	/// routes here; types Start did not pool stay null.
	/// </summary>
	public List<GameObject>[] _goBullets;
	/// <summary>
	/// Blast pools per blast type, three entries each at first; addBlast grows them on demand.
	/// </summary>
	public List<GameObject>[] _goBlasts;
	/// <summary>
	/// Holds prefabs until Awake replaces each one with an inactive instance; activeSupport indexes
	/// it by support type.
	/// </summary>
	public GameObject[] goSupport;
	protected List<GameObject> _goOdinRock;

	/// <summary>
	/// Indexes every per-mission array in _levelConf; STATE_COMPLETE_MISSION advances it.
	/// </summary>
	protected int _iCurrentMission;
	protected STATES _currentState;
	protected STATES _lastState;
	/// <summary>
	/// With _lastState, this keeps a two-step history so that STATE_RESUME can return to the state
	/// held before STATE_PAUSE.
	/// </summary>
	protected STATES _lastLastState;
	protected float _fNextMissionTime;
    /// <summary>
    /// resetMission sets it to the mission's fTime, mission completion sets it to zero, and
    /// addMatchTime raises it.
    /// </summary>
    public float _fCurrentTime;
    private Fade _fade;
	
    /// <summary>
    /// Indexed by each zone's own getId(), not by the order in which the scene returns the zones.
    /// </summary>
    protected CSpawnZone[] _vSpawnZones;

    private CProfile goProfile;
    protected int iLevel;
    protected int iWorld;
    private CrystalsRespawner crystalRespawner;
	public CollisionMap map;

	protected CHud _hHud;

	protected Animation _animBat;
    protected string _sAnimToPlay;

    private float fRespawnTime = 0f;

    /// <summary>
    /// Fixed pool of plain Bullet objects sized to Bullet.MAX_INSTANCES in Start; addBullet returns
    /// false once all of them are busy.
    /// </summary>
    private List<Bullet> bullets;
   
    private List<CEnemyGhostTreeNew> ghostTreeEnemies;
    private List<CDecoration> decorations;
    private CEnemySarkon sarkonEnemy;
    private List<CEnemySkeletonBarrier> skeletonBarrierEnemies;

    private float _fAcumAngle;
	
    /// <summary>
    /// Only addBullet and deleteBullet change this count.
    /// </summary>
    private int numBullets;

    /// <summary>
    /// Live crystal count, raised by addCrystal and lowered by deleteCrystal.
    /// </summary>
    private int numCrystals = 0;
    /// <summary>
    /// Four entries in the order ONLY, GROUP1, GROUP2, GROUP3, created on the first
    /// configureCrystalsRespawn call.
    /// </summary>
    private CrystalsRespawnData[] crystalsRespawnData;
    private Vector3[] crystalsGroup1Respawners;
    private int maxRespawnCrystals;

    /// <summary>
    /// Fallback data path, used when levelPaths leaves the static path null; several level 10
    /// entries also point here.
    /// </summary>
    public string strAuxDataLevel = "SinglePlayer/DataLevel1_2_jalsafen";
 
    /// <summary>
    /// Order matters here: the profile must be found and iLevel and iWorld read before levelPaths
    /// picks a path, and that path must be set before processLevel loads it.
    /// </summary>
    private void Awake()
    {
        decorations = new List<CDecoration>();
        ghostTreeEnemies = new List<CEnemyGhostTreeNew>();
        skeletonBarrierEnemies = new List<CEnemySkeletonBarrier>();

		map = new CollisionMap();
		
		//Singletons
		_inputManager=CGameManager.instanceInputManager();
		_dataManager=CDataManager.instance();
        goProfile = GameObject.Find("/Profile").GetComponent<CProfile>();

		_hItemManager=CGameManager.instanceItemManager();
		_heroManager=CGameManager.instanceHeroManager();
		_hEnemyManager=CGameManager.instanceEnemyManager();
		_hSoundManager=CGameManager.instanceSoundManager();
		_hTrapManager=CGameManager.instanceTrapManager();
		_hPowerUpManager=CGameManager.instancePowerUpManager();
		_hWeaponManager=CGameManager.instanceWeaponManager();
		_gameManager= GameObject.Find("Managers").GetComponent<CGameManager>();
		
		_goCamera = GameObject.Find("/SinglePlayerCamera");
        _fade = GameObject.Find("Fade").GetComponent<Fade>();
        _iNumRestarts = 0;
        iLevel = goProfile.getCurrentLevel();
        iWorld = goProfile.getCurrentWorld();
        
        levelPaths();
      					
        if (strDataLevel == null) strDataLevel = strAuxDataLevel;
		
		float[] vMultPerMission;
		// Fills _levelConf, the per-mission multipliers and the enabled weapon and shield tables
		// that Start reads later.
		_dataManager.processLevel(strDataLevel, out _levelConf, out vMultPerMission, out _bWeaponsEnabled, out _bShieldsEnabled);
		
		// The loops below read exactly 45 item entries and 22 enemy entries from every zone, so
		// the arrays built by processLevel must hold at least that many.
		int[] iMaxItems = new int[45];
		int[] iMaxRewards = new int[2];
		int[] iMaxEnemies = new int[22];
		// Finds, for every item and enemy slot, the largest count that any mission, zone or
		// subzone yields, so the managers can preallocate before play.
		for(int i=0;i<_levelConf.iNumMissions;++i)
		{
			// Every mission's multiplier is offset by 60 before use, so a file value of 0 becomes
			// 60.
			vMultPerMission[i] += 60.0f;
			
			for(int j=0;j<_levelConf.iNumZones[i];++j)
			{
				for(int z=0;z<_levelConf.zoneData[i][j].iNumSubZones;++z)
				{
					for(int k=0;k<22;++k)
					{					
						if(_levelConf.zoneData[i][j].subZoneData[z].enemiesData[k].iLife != 0)
						{
							// Expected count at this multiplier: fMaxA + fMaxB*m + fMaxC*m*m,
							// truncated to an int. With m = 60, fMaxA 2, fMaxB 0.05 and fMaxC 0
							// this gives 2 + 3 = 5.
							int num=(int)(_levelConf.zoneData[i][j].subZoneData[z].enemiesData[k].fMaxA+_levelConf.zoneData[i][j].subZoneData[z].enemiesData[k].fMaxB*vMultPerMission[i]+_levelConf.zoneData[i][j].subZoneData[z].enemiesData[k].fMaxC*vMultPerMission[i]*vMultPerMission[i]);
							// If the count exceeds the subzone cap and that cap exceeds the slot's
							// current maximum, the cap is stored; otherwise the raw count is
							// stored when it is larger. With cap 4, count 5 and current 0 the slot
							// becomes 4; with cap 4, count 8 and current 6 the else branch stores
							// 8.
							if(num>_levelConf.zoneData[i][j].subZoneData[z].iMaxEnemies && _levelConf.zoneData[i][j].subZoneData[z].iMaxEnemies>iMaxEnemies[k])
							{
								iMaxEnemies[k] =  _levelConf.zoneData[i][j].subZoneData[z].iMaxEnemies;
							}
							else
							if(num>iMaxEnemies[k]) iMaxEnemies[k] = num;
						}
					}
				}
				
				for(int k=0;k<45;++k)
				{
					// Items with zero life time are skipped as unused slots.
					if(_levelConf.zoneData[i][j].itemsData[k].fLifeTime == 0.0f) continue;
					int num=(int)(_levelConf.zoneData[i][j].itemsData[k].fMaxA+_levelConf.zoneData[i][j].itemsData[k].fMaxB*vMultPerMission[i]+_levelConf.zoneData[i][j].itemsData[k].fMaxC*vMultPerMission[i]*vMultPerMission[i]);
					if(num>_levelConf.zoneData[i][j].iMaxItems && _levelConf.zoneData[i][j].iMaxItems>iMaxItems[k])
					{
						iMaxItems[k] =  _levelConf.zoneData[i][j].iMaxItems;
					}
					else
					if(num>iMaxItems[k]) iMaxItems[k] = num;
				}
				
		
				// Reward pool sizes do not come from the data: both slots get 20 as soon as any
				// zone exists.
				for(int k=0;k<2;++k)
				{
					int num = 20;
					if(num>iMaxRewards[k]) iMaxRewards[k] = num;
				}
				
				// Zone-level enemies follow the same cap rule as subzones, using the zone's
				// iMaxEnemies.
				for(int k=0;k<22;++k)
				{					
					if(_levelConf.zoneData[i][j].enemiesData[k].iLife != 0)
					{
						int num=(int)(_levelConf.zoneData[i][j].enemiesData[k].fMaxA+_levelConf.zoneData[i][j].enemiesData[k].fMaxB*vMultPerMission[i]+_levelConf.zoneData[i][j].enemiesData[k].fMaxC*vMultPerMission[i]*vMultPerMission[i]);
						if(num>_levelConf.zoneData[i][j].iMaxEnemies && _levelConf.zoneData[i][j].iMaxEnemies>iMaxEnemies[k])
						{
							iMaxEnemies[k] =  _levelConf.zoneData[i][j].iMaxEnemies;
						}
						else
						if(num>iMaxEnemies[k]) iMaxEnemies[k] = num;
					}
				}
			}
		}
		
		_goOdinRock = new List<GameObject>(20);
		for(int i=0;i<goSupport.Length;++i)
		{
			// The inspector prefab reference is replaced by a scene instance, kept inactive until
			// activeSupport resets it.
			goSupport[i] = (GameObject)Instantiate(goSupport[i]);
			goSupport[i].SetActive(false);
		}		
		
		// The managers receive the predicted maxima before any Start runs, so they can size their
		// own pools.
		_hItemManager.setPredictMaxItems(iMaxItems);
		_hItemManager.setPredictMaxRewards(iMaxRewards);
		_hEnemyManager.setPredictMaxEnemies(iMaxEnemies);
		
		_iCurrentMission=0;

         // Created here because Start's resetMission reaches configureCrystalsRespawn, which
         // registers group respawners on it.
         crystalRespawner = new CrystalsRespawner(this);
		_hHud = GameObject.Find("Hud").GetComponent<CHud>();
		// _hGoogleAds stays null when the scene has no Ads object.
		if(GameObject.Find("Ads") != null) _hGoogleAds = GameObject.Find("Ads").GetComponent<global::GMA_Ads>();
	}
	
	/// <summary>
	/// Only survival and single-player modes set a path. An unmatched world or level leaves the
	/// static strDataLevel unchanged, so it can still hold the previous scene's value.
	/// </summary>
	void levelPaths()
	{
        if (goProfile.getMode() == CProfile.MODE.MODE_SURVIVAL) 
        {
            _gameManager.setMode(CGameManager.MODES.MODE_SURVIVAL_SP);
            goProfile.setFactor(1f);
            if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
            {
                if (iWorld == 1)   
                    strDataLevel = "SurvivalSP/Level1_1";
                else if (iWorld == 2)   
                    strDataLevel = "SurvivalSP/Level1_2";
                else if (iWorld == 3)   
                    strDataLevel = "SurvivalSP/Level1_3";
            }
            
        }
        else if (goProfile.getMode() == CProfile.MODE.MODE_SINGLE_PLAYER )
        {
            _gameManager.setMode(CGameManager.MODES.MODE_HISTORY);
            if (iWorld == 1)
            {
                // Level 10 in every world maps to the same data as strAuxDataLevel.
                if (iLevel == 1)   strDataLevel = "SinglePlayer/World_1/Level_1_1";
                else if (iLevel == 2)   strDataLevel = "SinglePlayer/World_1/Level_1_2";
                else if (iLevel == 3)   strDataLevel = "SinglePlayer/World_1/Level_1_3";
                else if (iLevel == 4)   strDataLevel = "SinglePlayer/World_1/Level_1_4";
                else if (iLevel == 5)   strDataLevel = "SinglePlayer/World_1/Level_1_5";
                else if (iLevel == 6)   strDataLevel = "SinglePlayer/World_1/Level_1_6";
                else if (iLevel == 7)   strDataLevel = "SinglePlayer/World_1/Level_1_7";
                else if (iLevel == 8)   strDataLevel = "SinglePlayer/World_1/Level_1_8";
                else if (iLevel == 9)   strDataLevel = "SinglePlayer/World_1/Level_1_9";
                else if (iLevel == 10)  strDataLevel = "SinglePlayer/DataLevel1_2_jalsafen";
            }
            else if (iWorld == 2)
            {
                if (iLevel == 1)   strDataLevel = "SinglePlayer/World_2/Level_2_1";
                else if (iLevel == 2)   strDataLevel = "SinglePlayer/World_2/Level_2_2";
                else if (iLevel == 3)   strDataLevel = "SinglePlayer/World_2/Level_2_3";
                else if (iLevel == 4)   strDataLevel = "SinglePlayer/World_2/Level_2_4";
                else if (iLevel == 5)   strDataLevel = "SinglePlayer/World_2/Level_2_5";
                else if (iLevel == 6)   strDataLevel = "SinglePlayer/World_2/Level_2_6";
                else if (iLevel == 7)   strDataLevel = "SinglePlayer/World_2/Level_2_7";
                else if (iLevel == 8)   strDataLevel = "SinglePlayer/World_2/Level_2_8";
                else if (iLevel == 9)   strDataLevel = "SinglePlayer/World_2/Level_2_9";
                else if (iLevel == 10)  strDataLevel = "SinglePlayer/DataLevel1_2_jalsafen";
            }
            else if (iWorld == 3)
            {
                if (iLevel == 1)  strDataLevel = "SinglePlayer/World_3/Level_3_1";
			    else if (iWorld == 3 && iLevel == 2)  strDataLevel = "SinglePlayer/World_3/Level_3_2";
                else if (iLevel == 3)   strDataLevel = "SinglePlayer/World_3/Level_3_3";
                else if (iLevel == 4)   strDataLevel = "SinglePlayer/World_3/Level_3_4";
                else if (iLevel == 5)   strDataLevel = "SinglePlayer/World_3/Level_3_5";
                else if (iLevel == 6)   strDataLevel = "SinglePlayer/World_3/Level_3_6";
                else if (iLevel == 7)   strDataLevel = "SinglePlayer/World_3/Level_3_7";
                else if (iLevel == 8)   strDataLevel = "SinglePlayer/World_3/Level_3_8";
                else if (iLevel == 9)   strDataLevel = "SinglePlayer/World_3/Level_3_9";
                else if (iLevel == 10)  strDataLevel = "SinglePlayer/DataLevel1_2_jalsafen";
            }
        }
	}
	
	/// <summary>
	/// Runs after every Awake, so the managers and weapon prefabs already exist. It builds the
	/// pools, starts the music and the hero, loads mission 0 into the zones and enters
	/// STATE_SPAWN_HERO.
	/// </summary>
	void Start()
	{
		GameObject[] goSpawns = GameObject.FindGameObjectsWithTag("spawnZone");
		_vSpawnZones = new CSpawnZone[goSpawns.Length];
	
		for (int i = 0; i < goSpawns.Length; i++)
		{
			CSpawnZone spawn = goSpawns[i].GetComponent<CSpawnZone>();
			int id = spawn.getId();
			// Ids must be unique and below the number of tagged zones, because they index an array
			// of exactly that length.
			_vSpawnZones[id] = spawn;
		}

		CWeaponManager wManager= CGameManager.instanceWeaponManager();
		_goBullets = new List<GameObject>[(int)CBullet.BULLET_TYPE.TYPE_MAX];
		// Walks weapons rather than bullet types, so a bullet type gets a pool only if an enabled
		// weapon fires it.
		for(int i=0;i<(int)CWeapon.WEAPON_TYPE.MAX;++i)
		{
			CWeapon goWeapon=wManager.goWeapons[i].GetComponent<CWeapon>();
			int iBType = goWeapon.getBulletType();
			
			if(!_bWeaponsEnabled[iBType]) continue;
			
			//Inicializo las listas segun si van a ser usadas o no para ahorrar memoria
			switch((CBullet.BULLET_TYPE)iBType)
			{
			// Only these seven types are pooled as GameObjects; every other enabled type goes
			// through the shared Bullet pool in addBullet.
			case CBullet.BULLET_TYPE.TYPE_MEAT:
			case CBullet.BULLET_TYPE.TYPE_BOMB:
			case CBullet.BULLET_TYPE.TYPE_ENERGY1:
			case CBullet.BULLET_TYPE.TYPE_DYNAMITE:
			case CBullet.BULLET_TYPE.TYPE_DYNAMITE2:
			case CBullet.BULLET_TYPE.TYPE_SHOOT6:
			case CBullet.BULLET_TYPE.TYPE_SHOOT9:
				{
					// Capacities are 10 for bombs, 30 for meat and 50 for the other five types.
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_BOMB))
					{
						_goBullets[iBType] = new List<GameObject>(10);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_MEAT))
					{
						_goBullets[iBType] = new List<GameObject>(30);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_DYNAMITE))
					{
						_goBullets[iBType] = new List<GameObject>(50);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_DYNAMITE2))
					{
						_goBullets[iBType] = new List<GameObject>(50);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_SHOOT6))
					{
						_goBullets[iBType] = new List<GameObject>(50);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_SHOOT9))
					{
						_goBullets[iBType] = new List<GameObject>(50);
					}
					else
					if(iBType==((int)CBullet.BULLET_TYPE.TYPE_ENERGY1))
					{
						_goBullets[iBType] = new List<GameObject>(50);
					}
				
		
					// Fills each list up to its capacity, so a pool starts with 10, 30 or 50
					// inactive clones of the weapon's bullet.
					for(int j=0;j<_goBullets[iBType].Capacity;++j)
					{
						GameObject aux = (GameObject)Instantiate(goWeapon.getBullet());
						aux.SetActive(false);
			
						_goBullets[iBType].Add(aux);
					}
				}
				break;
			}
		}
		
		
		bullets = new List<Bullet>();
		for (int j = 0; j < Bullet.MAX_INSTANCES; ++j )
		{
			bullets.Add(new Bullet());
		}


		// Inicializo el pool de blast
		_goBlasts =  new List<GameObject>[(int)CBlast.BLAST_TYPE.TYPE_MAX];
		// Each blast prefab gets a list of three inactive clones, stored at the index of the
		// prefab's own type rather than at i.
		for(int i=0;i<(int)CBlast.BLAST_TYPE.TYPE_MAX;++i)
		{
			CBlast aux=wManager.goBlasts[i].GetComponent<CBlast>();
			int idblast = (int)aux.type;
			
			//Inicializo las listas segun si van a ser usadas o no para ahorrar memoria
			_goBlasts[idblast] = new List<GameObject>(3);

			for(int j=0;j<_goBlasts[idblast].Capacity;++j)
			{
				GameObject auxgo = (GameObject)Instantiate(aux.gameObject);
				auxgo.SetActive(false);
				_goBlasts[idblast].Add(auxgo);
			}
		}

		
		// Inicializo los shields de los heroes
		for(int i=0;i<(int)CShield.SHIELD_TYPE.TYPE_MAX;++i)
		{
			if(!_bShieldsEnabled[i]) continue;
			// The weapon manager's prefab reference is replaced by an inactive instance.
			// setDefaultShield is called once for each enabled type, in ascending type order.
			wManager.goShields[i] = (GameObject)Instantiate(wManager.goShields[i]);
			wManager.goShields[i].SetActive(false);
			
			_heroManager.setDefaultShield((CShield.SHIELD_TYPE)i);
		}
		
        // Play the sound of the world and level
        playLevelMusic();

		// The hero must be started before its bat and bat particles are fetched.
		_heroManager.start();
		_goBat = _heroManager.getBat();
		_animBat = _goBat.GetComponent<Animation>();
		_goBatparticles = _heroManager.getBatParticles();

		// Zones receive mission data before the spawn state is entered, and that state keeps
		// respawns blocked until play begins.
		resetMission();
		setState(STATES.STATE_SPAWN_HERO);
	}

	/// <summary>
	/// Clears enemies and items, stops zone respawns, counts the restart and reloads the current
	/// mission. The mission index is unchanged, so a restart replays the same mission.
	/// </summary>
	public void restartLevel()
	{
		_hEnemyManager.killAllEnemies();
		_hItemManager.disappearAllItemsAndCrystals();
		_setCanRespawnEnemies(false);
		_setCanRespawnItems(false);
		
		_iNumRestarts++;

		resetMission();
	}
	
	protected void resetMission()
	{
		// Restores the full mission clock from the level data.
		_fCurrentTime =_levelConf.fTime[_iCurrentMission];
		
		int iZone;
		for(int i=0;i<_levelConf.iNumZones[_iCurrentMission];++i)
		{
			iZone=_levelConf.zoneData[_iCurrentMission][i].idZone;
			
			// Each zone's data goes to the CSpawnZone whose id matches idZone, whatever the zone's
			// position in the array.
			_vSpawnZones[iZone].setEnemyConfig(_levelConf.zoneData[_iCurrentMission][i].enemiesData,_levelConf.zoneData[_iCurrentMission][i].iMaxEnemies);
            _vSpawnZones[iZone].setItemConfig(_levelConf.zoneData[_iCurrentMission][i].itemsData, _levelConf.zoneData[_iCurrentMission][i].iMaxItems, _levelConf.zoneData[_iCurrentMission][i].crystalsData, _levelConf.zoneData[_iCurrentMission][i].iMaxCrystals);
			_vSpawnZones[iZone].setSubZoneConfig(_levelConf.zoneData[_iCurrentMission][i].subZoneData);
            _vSpawnZones[iZone].resetMission();
			_hItemManager.setNumRestarts(_iNumRestarts);

			// Every registered decoration is reinitialised once per zone, so with two zones each
			// decoration ends up with the second zone's decorationData.
			foreach(CDecoration decoration in decorations)
			{
				decoration.init(_levelConf.zoneData[_iCurrentMission][i].decorationData);
			}
		}
		
		
		// Crystal respawning uses only zone 0's cap and crystal data for the whole mission.
		configureCrystalsRespawn(_levelConf.zoneData[_iCurrentMission][0].iMaxCrystals, _levelConf.zoneData[_iCurrentMission][0].crystalsData);

		}

    /// <summary>
    /// Per-state work goes to the subclass, while crystals and plain Bullet objects advance every
    /// frame in every state, pause included.
    /// </summary>
    public void Update()
    {
        switch (_currentState)
        {
            case STATES.STATE_SPAWN_HERO:
                _updateSpawnHero();
                break;

            case STATES.STATE_INTRO:
                _updateIntro();
                break;

            case STATES.STATE_GAME:
            	fRespawnTime -= Time.deltaTime;
                _updateGame();
                break;

            case STATES.STATE_GAMEOVER:
                _updateGameOver();
                break;

            case STATES.STATE_COMPLETE_MISSION:
                _updateCompleteMission();
                break;

            case STATES.STATE_PAUSE:
                _updatePause();
                break;

        }


        updateCrystals();
        updateBullets();
    }

    protected void _updatePause()
    {

    }
	/// <summary>
	/// Stops every subsystem, either through manager pause calls or through static bPause flags,
	/// and blocks zone respawns; _resume undoes each step.
	/// </summary>
	protected void _pause()
	{
		CSpawnZone.bPause = true;
		
		// Enemies
		_hEnemyManager.pause();
		
        //items
		_hItemManager.pause();
		
		// Traps
		_hTrapManager.pause();
		
		// heroes
		_heroManager.pause();

		// Weapons
		_hWeaponManager.pause();
		
		// PowerUps
		_hPowerUpManager.pause();
        // Sarkon's pause flag is set only for world 1, level 9.
        if (iLevel == 9 && iWorld == 1)
        {
            CEnemySarkon.bPause = true;
        }


		_setCanRespawnEnemies(false);
		_setCanRespawnItems(false);
		
		// Bullets
		CBullet.bPause = true;

		// Blasts
		CBlast.bPause = true;

		// Decoration
		CDecoration.bPause = true;

		// Support
		CSupport.bPause = true;

		// Pauses every ParticleSystem in the scene, found by a full scene search.
		setParticlesEmit(false);
	}
	
	protected void _resume()
	{
		CSpawnZone.bPause = false;

		// Enemies
		_hEnemyManager.resume();
		
		// items
		_hItemManager.resume();
		
		// Traps
		_hTrapManager.resume();
		
		// heroes
		_heroManager.resume();

		// Weapons
		_hWeaponManager.resume();
		
		// PowerUps
		_hPowerUpManager.resume();
        if (iLevel == 9 && iWorld == 1)
        {
            CEnemySarkon.bPause = false;
        }

		// Respawning is switched back on unconditionally; STATE_SPAWN_HERO turns it off again
		// right after calling _resume.
		_setCanRespawnEnemies(true);
		_setCanRespawnItems(true);
		
		// Bullets
		CBullet.bPause = false;

		// Blasts
		CBlast.bPause = false;

		// Decoration
		CDecoration.bPause = false;
		
		
		// Support
		CSupport.bPause = false;
		
		setParticlesEmit(true);
	}
	
	public void setState(STATES state)
	{
		// The history shifts before the entry actions run, so the recursive call made by
		// STATE_RESUME shifts it a second time.
		_lastLastState = _lastState;
        _lastState = _currentState;
        _currentState = state;

        switch (state)
        {
            case STATES.STATE_SPAWN_HERO:
                _fade.FadeInScene();
				_resume();
				// Must follow _resume, which has just re-enabled both kinds of respawn.
				_setCanRespawnEnemies(false);
				_setCanRespawnItems(false);
                break;

            case STATES.STATE_INTRO:

                // Both joysticks and the pause button stay off during the intro; STATE_GAME turns
                // them back on.
                _inputManager.setActiveLeftJoystick(false);
                _inputManager.setActiveRightJoystick(false);
				_hHud.buttonPause.enabled = false;

                if (CProfile.getHasPurchased() == false) {
                }
                
                // The chosen intro clip is also stored in _sAnimToPlay.
                _animBat.Play(IntroAnimationToPlay());
                _hHud.startWave();
                
                break;

            case STATES.STATE_GAME:
				// Clears the god mode set when a mission or level completes.
				_heroManager.getHero(0).GetComponent<CHero>().setGodMode(false);
                _inputManager.setActiveLeftJoystick(true);
                _inputManager.setActiveRightJoystick(true);
				_hHud.buttonPause.enabled = true;
				
				_hEnemyManager.resumeWave();
				// Unblocks the heroes and allows enemy, item and crystal respawns.
				setBlockedAll(false, false, false, false);
				
				// Music resumes only when arriving straight from STATE_COMPLETE_MISSION. Coming
				// back from a pause leaves _lastState at STATE_RESUME, so the music is not
				// touched.
				if (_lastState == STATES.STATE_COMPLETE_MISSION)
				{
					StartCoroutine(_hSoundManager.resumeSoundMusic(sndLevel, goProfile.getMusicVol()));
				}
                break;

            case STATES.STATE_PAUSE:
				_pause();
                break;

            case STATES.STATE_RESUME:
				_resume();
				// Returns to the state held before the pause. After GAME, PAUSE, RESUME the
				// history reads lastLast GAME, last PAUSE, so play goes back to GAME.
				setState(_lastLastState);
                break;

            case STATES.STATE_GAMEOVER:
				// Sonido
				_hSoundManager.stopAllSounds();

				StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_GAME_OVER, this.transform.position, goProfile.getMusicVol()));
				

				_hEnemyManager.killAllEnemies();
				_hItemManager.disappearAllItemsAndCrystals();
				// Saves the level reached so that a later session returns to it.
				goProfile.setCurrentLevel(iLevel);

				// Heroes stay unblocked while enemies, items and crystals stop respawning.
				setBlockedAll(false, true, true, true);

                CProfile.addLives(-1);

                goProfile.addDeath();

                // Saves only when a ParseManager instance exists.
                if (ParseManager.Instance != null)
                {
                    ParseManager.Instance.saveGame();
                }
                if (_bTimeOut)
                {
                    StartCoroutine(_hHud.metodoTimeOut());
                }
                else
                {

                    // Fades out and in on the HUD fade object before the continue panel is shown.
                    GameObject.Find("Hud/Fade").GetComponent<Fade>().FadeOut();
                    GameObject.Find("Hud/Fade").GetComponent<Fade>().FadeIn();
                    _hHud.showPanelContinue();
                }

             break;

            case STATES.STATE_COMPLETE_MISSION:
                _hHud.buttonPause.enabled = false;
                // The hero becomes invulnerable while the field is cleared between missions.
                CHero _goHero = _heroManager.getHero(0).GetComponent<CHero>();
                _goHero.setGodMode(true);

				StartCoroutine(_hSoundManager.pauseSoundMusic(sndLevel));
                // The index advances here, so the next resetMission loads the following mission's
                // data.
                _iCurrentMission++;
                _fCurrentTime = 0;
                dissapearAndKillAll();

				setBlockedAll(true, true, true, true);
				_hEnemyManager.pauseWave();

                // Starts the between-missions countdown at 8 seconds.
                _fNextMissionTime = BETWEEN_MISSION_TIME;

                break;

            case STATES.STATE_COMPLETE_LEVEL:
                CHero _goHero2 = _heroManager.getHero(0).GetComponent<CHero>();
                _goHero2.setGodMode(true);


				_hSoundManager.stopAllSounds();

				StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_VICTORY, this.transform.position, goProfile.getMusicVol()));

				setHeroesState(CHeroManager.HERO_STATE.ST_VICTORY);
				setBlockedAll(true, true, true, true);

				_inputManager.setActiveLeftJoystick(false);
				_inputManager.setActiveRightJoystick(false);
                _hHud.buttonPause.enabled = false;

                // Any level other than 9 marks this level completed and unlocks the next one. Both
                // calls take zero-based indices, so finishing world 2, level 3 records (1, 2) and
                // unlocks (1, 3).
                if (iLevel != 9)
                {
                    goProfile.setCurrentLevel(iLevel + 1);
                    goProfile.setCompletedLevel(iWorld - 1, iLevel-1, goProfile.getDifficulty());
                    goProfile.setUnlockedLevel(iWorld - 1, iLevel, goProfile.getDifficulty());
                    StartCoroutine(WaitForIt());
                }
                else
                {
                    // Level 9 ends the world: it records completion, may unlock the next
                    // difficulty and pays a one-time coin reward.
                    goProfile.setCompletedLevel(iWorld - 1,iLevel-1, goProfile.getDifficulty());

                    // getRewardLvl1 holds the highest tier paid, so each tier pays once. At
                    // difficulty 0, level index 0 unlocks at difficulty 1 and 2000 coins are paid
                    // the first time.
                    if (goProfile.getDifficulty() == 0)
                    {
                        goProfile.setUnlockedLevel(iWorld - 1, 0, goProfile.getDifficulty() + 1);
                        if (goProfile.getRewardLvl1() < 1)
                        {
                            goProfile.setRewardLvl1(1);
                            CProfile.addCoins(2000);
                        }
                    }
                    // A separate if, reached after the difficulty 0 block; the difficulty does not
                    // change in between, so only one branch runs.
                    if (goProfile.getDifficulty() == 1)
                    { 
                        goProfile.setUnlockedLevel(iWorld - 1, 0, 2);
                        if (goProfile.getRewardLvl1() < 2)
                        {
                            goProfile.setRewardLvl1(2);
                            CProfile.addCoins(3000);
                        }
                    }
                    else if (goProfile.getDifficulty() == 2)
                    {
                        if (goProfile.getRewardLvl1() < 3)
                        {
                            goProfile.setRewardLvl1(3);
                            CProfile.addCoins(4000);
                        }
                    }
                    
                    // The next run starts again from level 1.
                    goProfile.setCurrentLevel(1);
                   
                    
                    
                    StartCoroutine(WaitForBoss());

                }
                if (ParseManager.Instance != null)
                {
                    ParseManager.Instance.saveGame();
                }
               

                break;
        }
	}

    /// <summary>
    /// Total delay before the game-complete info is 7.75 s: 5 s, then 0.25 s after the smoke, then
    /// 2.5 s of outro.
    /// </summary>
    IEnumerator WaitForBoss()
    {
        yield return new WaitForSeconds(5.0f);

        CHero _goHero = _heroManager.getHero(0).GetComponent<CHero>();
        _goBat.transform.position = _goHero.gameObject.transform.position;
        // Smoke plays half a unit closer to the camera side on z than the bat.
        Vector3 posSmoke = new Vector3(_goBat.transform.position.x, _goBat.transform.position.y, _goBat.transform.position.z - 0.5f);
        CUtil.playParticles(_goBatparticles, posSmoke);
        yield return new WaitForSeconds(0.25f);
        _goHero.setActiveHero(false);
        _goBat.SetActive(true);
        _animBat.Play(OutroAnimationToPlay());
        yield return new WaitForSeconds(2.5f);

        _hHud.cartelGameCompleteInfo();
    }

    /// <summary>
    /// Runs 9.25 s in all (5, 0.25, 2, 1 and 1 s) before loading a scene. setState has already
    /// advanced the profile's current level, so the loading panel and the scene name refer to the
    /// next level.
    /// </summary>
    IEnumerator WaitForIt()
    {

        yield return new WaitForSeconds (5.0f);
		
		CHero _goHero = _heroManager.getHero(0).GetComponent<CHero>();
        _goBat.transform.position = _goHero.gameObject.transform.position;
        Vector3 posSmoke = new Vector3(_goBat.transform.position.x, _goBat.transform.position.y, _goBat.transform.position.z - 0.5f);
        CUtil.playParticles(_goBatparticles, posSmoke);
		yield return new WaitForSeconds (0.25f);
		_goHero.setActiveHero(false);
        _goBat.SetActive(true);
        _animBat.Play(OutroAnimationToPlay());
        yield return new WaitForSeconds(2.0f);
        _fade.FadeOut();
		yield return new WaitForSeconds(1.0f);
        _hHud.showPanelLoad();

        // The world and level sprites are the third and fourth children of PanelLoading.
        UISprite world = GameObject.Find("PanelLoading").transform.GetChild(2).GetComponent<UISprite>();
        UISprite level = GameObject.Find("PanelLoading").transform.GetChild(3).GetComponent<UISprite>();

        int cw = goProfile.getCurrentWorld();
        // A world sprite is set only for world 1 in English or Spanish; every other case keeps the
        // panel's existing sprite.
        if (cw == 1)
        {
            switch (goProfile.getLanguage())
            {
                case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
                world.spriteName = "island_cemetery";
                    break;
               case CProfile.LANGUAGE.LANGUAGE_SPANISH:
                world.spriteName = "island_cemetery_es";
                    break;
            }
        }

        switch (goProfile.getCurrentLevel())
        {
            case 1:
                level.spriteName = "lvl1";
            break;
            case 2:
                level.spriteName = "lvl2";
            break;
            case 3:
                level.spriteName = "lvl3";
            break;
            case 4:
                level.spriteName = "lvl4";
            break;
            case 5:
                level.spriteName = "lvl5";
            break;
            case 6:
                level.spriteName = "lvl6";
            break;
            case 7:
                level.spriteName = "lvl7";
            break;
            case 8:
                level.spriteName = "lvl8";
            break;
            // Level 9 uses a wider per-world sprite, so its size is set explicitly.
            case 9:
                switch (goProfile.getCurrentWorld())
                {
                    case 1:
                        level.spriteName = "loading_sarkon";
                        level.width = 329;
                        level.height = 80;
                        break;
                    case 2:
                        level.spriteName = "loading_ornak";
                        level.width = 297;
                        level.height = 80;
                        break;
                    case 3:
                        level.spriteName = "loading_ghoros";
                        level.width = 326;
                        level.height = 79;
                        break;
                }
            break;
        }
        yield return new WaitForSeconds(1.0f);
        // The scene name comes from pathLevelToLoad.
        Application.LoadLevel(pathLevelToLoad());
    }

    public void addMatchTime(float fTime)
    {
        // A negative value shortens the remaining mission time.
        _fCurrentTime += fTime;
    }
	
	public GameObject getBoss()
	{
		// Returns the first object tagged boss, or null when none exists.
		return GameObject.FindWithTag("boss");
	}
	
	/* Devuelve el objetivo sobre el que puedo aplicar poderes
	 * */ 
    public GameObject getTargetEnemy(Vector3 position) {
		return _hEnemyManager.getNearestEnemy(position);
	}

    // Gestion de los balazos
    public GameObject getTarget(bool ignoreMeat, bool ignoreHero, Vector3 position)
	{
        int bulletMeat = (int)(CBullet.BULLET_TYPE.TYPE_MEAT);
		int indexMeat=-1;
		float distMeat = Single.MaxValue;
		
		if(!ignoreMeat)
		{
			CBullet bu = null;
			// When ignoreMeat is false the meat pool must exist, which means a weapon firing meat
			// has to be enabled.
			for(int j=0;j<_goBullets[bulletMeat].Count;++j)
			{
				bu = _goBullets[bulletMeat][j].GetComponent<CBullet>();
				
				if(bu.getState()==CBullet.BULLET_STATE.ST_MOVE)
				{
					float dist = Vector3.Distance(_goBullets[bulletMeat][j].transform.position,position);
					if(dist<distMeat)
					{
						distMeat = dist;
						indexMeat = j;
					}
				}
			}


			// check enemy distance and bullet distance to get the correct one
			if (indexMeat > -1)
			{
				if (Vector3.Distance(_goBullets[bulletMeat][indexMeat].transform.position, position) < _goBullets[bulletMeat][indexMeat].GetComponent<CBullet>().getRage())
				{
					return _goBullets[bulletMeat][indexMeat];
				}
			}

		}
		
		int indexHero=-1;
		float distHero = Single.MaxValue;
		if(!ignoreHero)
		{
			return _heroManager.getNearestHero(position);
		}

        return null;
    }

    
    public bool addDecoration(CDecoration decoration)
    {
        decorations.Add(decoration);
        return true;
    }
    public bool addGhostTree(CEnemyGhostTreeNew ghostTree)
    {
        ghostTreeEnemies.Add(ghostTree);
        return true;
    }
    public bool addSkeletonBarrier(CEnemySkeletonBarrier enemy)
    {
        skeletonBarrierEnemies.Add(enemy);
        return true;
    }
    public bool addSarkon(CEnemySarkon sarkon)
    {
        sarkonEnemy = sarkon;
        return true;
    }

    public List<Bullet> getBullets()
    {
        return bullets;
    }

    /// <summary>
    /// The seven special types use the GameObject pools and always succeed, growing the pool when
    /// needed. Other types take the first free plain Bullet, add to numBullets, and return false
    /// when none is free.
    /// </summary>
    public bool addBullet(CBullet hBullet, bool bCauseDamage, Vector3 vDirHero, Vector3 vPosHero)
    {
        // Gestion especial de algunos bullets
		if (hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB || hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT || hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 || hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE || hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2 || hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT6 || hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT9)
        {
            int i = 0;
            int type = (int)hBullet.type;
            bool found = false;
            CBullet aux = null;
            while (!found && i < _goBullets[type].Count)
            {
                aux = _goBullets[type][i].GetComponent<CBullet>();
                if (aux.getState() == CBullet.BULLET_STATE.ST_NULL)
                {
                    found = true;
                }
                else
                {
                    i++;
                }
            }

            // With no free entry the first GameObject of the list is cloned and appended, so the
            // pool grows by one each time. The list must exist and hold at least one entry.
            if (!found)
            {
                GameObject auxgo = (GameObject)Instantiate(_goBullets[type][0]);
                _goBullets[type].Add(auxgo);
                aux = auxgo.GetComponent<CBullet>();
            }

            // Preparo el disparo
            aux.spawn(hBullet, bCauseDamage, vPosHero, vDirHero);
            if (hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT)
            {
                // An impulse of 150 scaled by the aim on x and z plus 150 upward; aiming along +x
                // gives (150, 150, 0).
                aux.rigidbody.AddForce(vDirHero.x * 150.0f, 150.0f, vDirHero.z * 150.0f, ForceMode.Impulse);

                // El cambio de target, solo se ejecuta si arrojo la chuleta
				_hEnemyManager.changeTarget();
            }
			else if (hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE)
			{
				// Dynamite gets a continuous push of 400 along the aim with a small upward part,
				// as an acceleration rather than an impulse.
				aux.rigidbody.AddForce(vDirHero.x * 400.0f, 5.0f, vDirHero.z * 400.0f, ForceMode.Acceleration);
			}
			else if (hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
			{
				aux.rigidbody.AddForce(vDirHero.x * 400.0f, 5.0f, vDirHero.z * 400.0f, ForceMode.Acceleration);
			}
            return true;

        }

        foreach (Bullet bullet in bullets) {
            if (bullet.isFree()) {
                bullet.spawn(hBullet, bCauseDamage, vPosHero,vDirHero);
                numBullets++;
                return true;
            }
        }

        return false;
       
    }

    /// <summary>
    /// Matches by reference and lowers numBullets only when the bullet is found.
    /// </summary>
    public void deleteBullet(Bullet bulletToDelete) {
        foreach (Bullet bullet in bullets) {
            if (bullet == bulletToDelete) {
                bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                numBullets--;
                break;
            }
        }
    }

    private void updateBullets() {
        foreach (Bullet bullet in bullets) {
            bullet.update();
        }
        checkBulletsCollisions();
    }

    private void checkBulletsCollisions() {
        foreach (Bullet bullet in bullets) {
            checkBulletCollision(bullet);
        }
    }

    /// <summary>
    /// Tests targets in a fixed order: enemies, enemy-spawn decorations, decorations, ghost trees,
    /// skeleton barriers, then Sarkon. The first hit applies its effect and frees the bullet, so
    /// one bullet reaches at most one target and earlier groups take precedence.
    /// </summary>
    private void checkBulletCollision(Bullet bullet) {

        if (bullet.isFree())
            return;

        Vector3 bulletPosition = bullet.getPosition();


        // Enemies
        List<GameObject>[] goEnemies = _hEnemyManager._goEnemies;

        for (int i = 0; i < goEnemies.Length; i++) {
            List<GameObject> aux = goEnemies[i];
            // Enemy types that have no list are skipped.
            if (aux == null) continue;


            foreach (GameObject goEnemy in aux) {
                CEnemy mEnemy = goEnemy.GetComponent<CEnemy>();
                if (mEnemy.isAlive() && mEnemy.isCollisionable()) {
                    if (bullet.checkCollision(goEnemy.transform.position)) {
                        bullet.collideWithEnemy(goEnemy);
                        bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                        return;
                    }
                }
            }


        }

        // Enemy Spawns: collisions of bullets against the spheres that produce more enemies.
        List<GameObject> goEnemySpawnDecorations = _hEnemyManager._goSpawnDecorations;
        foreach (GameObject goEnemy in goEnemySpawnDecorations) {
            CEnemy mEnemy = goEnemy.GetComponent<CEnemy>();
            if (mEnemy.isAlive() && mEnemy.isCollisionable()) {
                if (bullet.checkCollision(goEnemy.transform.position)) {
                    bullet.collideWithEnemySpawnDecoration(goEnemy);
                    bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                    return;
                }
            }
        }

        // Decorations: moving patrols
        foreach (CDecoration mDecoration in decorations) {
            // Decorations, ghost trees and Sarkon are hit through their collision Bounds; the
            // other targets use the bullet's own checkCollision against their position.
            if (mDecoration.collisionBox.Contains(bulletPosition)) {
                bullet.collideWithDecoration(mDecoration);
                bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                return;
            }
        }

        // GhostTree
        foreach (CEnemyGhostTreeNew ghost in ghostTreeEnemies) {
            if (ghost.collisionBox.Contains(bulletPosition)) {
                bullet.collideWithGhostTree(ghost);
                bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                return;
            }
        }


        // SkeletonBarrier
        foreach (CEnemySkeletonBarrier skeleton in skeletonBarrierEnemies) {
            if (skeleton.isCollisionable()) {
                if (bullet.checkCollision(skeleton.transform.position)) {
                    bullet.collideWithEnemy(skeleton.gameObject);
                    bullet.setState(Bullet.BULLET_STATE.ST_NULL);
                    return;
                }
            }
        }

        // Sarkon
        if (sarkonEnemy && sarkonEnemy.collisionBox.Contains(bulletPosition)) {
            bullet.collideWithSarkon(sarkonEnemy);
            bullet.setState(Bullet.BULLET_STATE.ST_NULL);
            return;
        }


    }
	/// <summary>
	/// Uses the same pattern as the special bullets: the first ST_NULL blast of the type is reused,
	/// otherwise entry 0 is cloned and appended. It always returns true.
	/// </summary>
	public bool addBlast(CBlast.BLAST_TYPE blastType, GameObject goOwner, Vector3 vPos, Vector3 vDir, int iDamage, float fDamageRadio, float fDuration, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
	{
		int i=0;
		int type = (int)blastType;
		bool found = false;
		CBlast aux = null;
		
		while(!found && i < _goBlasts[type].Count)
		{
			aux = _goBlasts[type][i].GetComponent<CBlast>();
			
			if(aux.getState() == CBlast.BLAST_STATE.ST_NULL)
			{
				found = true;
			}
			else
			{
				i++;
			}
		}
		
		if(!found) 
		{
			GameObject auxgo = (GameObject)Instantiate(_goBlasts[type][0]); 
			_goBlasts[type].Add(auxgo);
			aux = auxgo.GetComponent<CBlast>();
		}
		
		// Preparo el blast
		aux.spawn(blastType, goOwner, vPos, vDir, iDamage, fDamageRadio, fDuration, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, bCauseDamage);
		
		return true;
	}

	public int getPlayerStartLife()
	{
		return _levelConf.iPlayerStartLife[_iCurrentMission];
	}

	public void registerOdinRock(GameObject goOdinRock)
	{
		// Needs Awake to have created the list first.
		_goOdinRock.Add(goOdinRock);
	}
	

	public void activeSupport(CSupport.SUPPORT_TYPE type, GameObject goOwner)
	{	
		// Uses the instance Awake created, so the support type must be within goSupport's length.
		CSupport support = goSupport[(int)type].GetComponent<CSupport>();
		support.setOwner(goOwner);
		support.reset();
	}
	
	public void freezeAllEnemies()
	{
		// Respawning is switched off here and stays off until something re-enables it, such as
		// _resume or STATE_GAME.
		_setCanRespawnEnemies(false);
		_hEnemyManager.freezeAllEnemies();
	}
	
	public void _setCanRespawnEnemies(bool respawn)
	{
		for(int i=0;i<_vSpawnZones.Length;++i)
		{
			_vSpawnZones[i].setCanRespawnEnemies(respawn);
		}
	}
	
	protected void _setCanRespawnItems(bool respawn)
	{
		for(int i=0;i<_vSpawnZones.Length;++i)
		{
			_vSpawnZones[i].setCanRespawnItems(respawn);
		}
	}
	
    protected void _setCanRespawnCrystals(bool respawn) {

        crystalRespawner.setCanSpawn(respawn);
    }
	
    /// <summary>
    /// Each flag means blocked, so the respawn setters get its negation; (false, true, true, true)
    /// leaves heroes free and stops every kind of respawn.
    /// </summary>
    public void setBlockedAll(bool bHeroes, bool bEnemies, bool bItems, bool bCrystals)
    {
		_blokedHeroes(bHeroes);
		_setCanRespawnEnemies(!bEnemies);
		_setCanRespawnItems(!bItems);
        crystalRespawner.setCanSpawn(!bCrystals);
    }
	
	public void dissapearAndKillAll()
	{
        _hEnemyManager.killAllEnemies();
		// Enemies and items are cleared first, then the enemy shots and the non-enemy shots.
		_hItemManager.disappearAllItemsAndCrystals();
		_hEnemyManager.deleteAllShoots();
		_hEnemyManager.deleteNoEnemiesShoots();
	}
	
	public void setEnemyPosition(Vector3 v)
	{
        Vector3 p = _goCamera.GetComponent<Camera>().WorldToScreenPoint(v);
	}

    public void setCrystalPosition()
    {
    }

    public float getCurrentTime()
    {
        return _fCurrentTime;
    }

	public int getCurrentMission()
	{
		return (_iCurrentMission);
	}

    public int getTargetEnemies()
    {
        return _levelConf.iTargetEnemies[_iCurrentMission];
    }
    
    public int getTargetScore()
    {
        return _levelConf.iTargetScore[_iCurrentMission];
    }
	
	public int getStartLife()
	{
		return _levelConf.iPlayerStartLife[_iCurrentMission];
	}

	public float getMissionTime()
	{
		return _levelConf.fTime[_iCurrentMission];
	}

	public float getTimeBetweenMissions()
	{
		return BETWEEN_MISSION_TIME;
	}
	
	public float getTimeCompleteLevel()
	{
		return COMPLETE_LEVEL_TIME;
	}
	
	public bool isLastMission()
	{
		// With 3 missions this is true while _iCurrentMission is 2.
		return ((_iCurrentMission)==(_levelConf.iNumMissions)-1);
	}
    public void SetWaveFinished(bool b)
    {
        _bWaveFinished=b;
    }

    public void SetTimeoutFinished(bool b)
    {
        _bTimeOut = b;
    }
	
    
    public int getNumCrystals()
    {
        return numCrystals;
    }

    private void updateCrystals()
    {
        // The respawner runs before the collision pass, so crystals it adds are tested in the same
        // frame.
        crystalRespawner.update();
        checkCollisionWithCrystals();
    }

    public int getMaxRespawnCrystals()
    {
        return maxRespawnCrystals;
    }

    public void configureCrystalsRespawn(int maxCrystals, STRITEMCONFIG[] data)
    {
        maxRespawnCrystals = maxCrystals;
        // A null array marks the first call, which also registers the spawn points.
        bool firstConfig = (crystalsRespawnData == null);
        if (firstConfig)
        {
            crystalsRespawnData = new CrystalsRespawnData[4];
            crystalsRespawnData[0] = new CrystalsRespawnData();
            crystalsRespawnData[1] = new CrystalsRespawnData();
            crystalsRespawnData[2] = new CrystalsRespawnData();
            crystalsRespawnData[3] = new CrystalsRespawnData();
        }
        // Copies data for every crystal type below Crystal.TYPE.MAX, so data must hold at least
        // that many entries. Instance counts go back to zero on every call.
        for (int i = 0; i < (int)Crystal.TYPE.MAX; i++)
        {
            this.crystalsRespawnData[i].numStartInstances = data[i].inumStart;
            this.crystalsRespawnData[i].lastRespawnTime = 0.0f;
            this.crystalsRespawnData[i].waitingTime = data[i].fStartTime;
            this.crystalsRespawnData[i].numInstances = 0;
            this.crystalsRespawnData[i].max = data[i].fMaxA;
            this.crystalsRespawnData[i].max2 = data[i].fMaxB;
            this.crystalsRespawnData[i].max3 = data[i].fMaxC;
            this.crystalsRespawnData[i].respawnTime = data[i].fRespawnTimeA;
            this.crystalsRespawnData[i].respawnTime2 = data[i].fRespawnTimeB;
            this.crystalsRespawnData[i].respawnTime3 = data[i].fRespawnTimeC;

        }
        // Spawn points are registered only on the first call, so restarts and later missions reuse
        // the same respawners without duplicates.
        if (!firstConfig) return;
        GameObject[] spawnPoints;
        spawnPoints = GameObject.FindGameObjectsWithTag("crystalsGroup1Respawn");
        for (int i = 0; i < spawnPoints.Length; i++) {
            // Each respawner takes its tagged object's position and yaw.
            crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP1, spawnPoints[i].transform.position, 
                spawnPoints[i].transform.rotation.eulerAngles.y);
        }
        spawnPoints = GameObject.FindGameObjectsWithTag("crystalsGroup2Respawn");
        for (int i = 0; i < spawnPoints.Length; i++) {
            crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP2, spawnPoints[i].transform.position,
                spawnPoints[i].transform.rotation.eulerAngles.y);
        }
        spawnPoints = GameObject.FindGameObjectsWithTag("crystalsGroup3Respawn");
        for (int i = 0; i < spawnPoints.Length; i++) {
            crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP3, spawnPoints[i].transform.position,
                spawnPoints[i].transform.rotation.eulerAngles.y);
        }
    }

    public CrystalsRespawnData getCrystalsRespawnData(Crystal.TYPE type) {

        switch (type) {
            case Crystal.TYPE.ONLY: return this.crystalsRespawnData[0];
            case Crystal.TYPE.GROUP1: return this.crystalsRespawnData[1];
            case Crystal.TYPE.GROUP2: return this.crystalsRespawnData[2];
            case Crystal.TYPE.GROUP3: return this.crystalsRespawnData[3];
        }

        // Any type outside the four listed falls back to the ONLY entry.
        return this.crystalsRespawnData[0];

    }

    public Crystal addCrystal(Crystal.TYPE type, float x, float y, float z)
    {
        // When the item manager returns null, no counter changes.
        Crystal crystal = _hItemManager.createCrystalAtPos(type, x, y, z);
        if (crystal == null)
            return null;
        // Counts under the crystal's own type as reported by the crystal, not the type requested.
        CrystalsRespawnData crd = getCrystalsRespawnData(crystal.getType());
        crd.numInstances++;
        this.numCrystals++;
        return crystal;
    }

    public void deleteCrystal(Crystal crystal) {
        crystal.setState(Crystal.STATE.NULL);
        CrystalsRespawnData crd = getCrystalsRespawnData(crystal.getType());
        // Paired with addCrystal, so the per-type and total counts stay in step.
        crd.numInstances--;
        this.numCrystals--;
    }

    /// <summary>
    /// Counts active crystals by squared distance on the XZ plane, ignoring height. radio is
    /// compared with that squared distance as given, so radio 4 counts crystals closer than 2
    /// units.
    /// </summary>
    public int getNumCrystalsAtPos(Vector3 pos, float radio)
    {
        int cont = 0;

        List<Crystal> crystals = _hItemManager.getCrystals();
        int numCrystals = crystals.Count;
        for (int i = 0; i < numCrystals; i++)
        {
            Crystal auxCrystal = crystals[i];
            if (auxCrystal.isFree() == false)
            {
                Vector3 vAuxCrystalPos = auxCrystal.getPosition();
                float fSqrDist = (pos.x - vAuxCrystalPos.x) * (pos.x - vAuxCrystalPos.x) + (pos.z - vAuxCrystalPos.z) * (pos.z - vAuxCrystalPos.z);

                if (fSqrDist < radio )
                    cont++;
            }
        }

        return cont;
    }

    /// <summary>
    /// Also drives each active crystal's update. Crystals reaching RELEASE go through
    /// deleteCrystal, which lowers the counters; a pickup alone does not change them. The hero is
    /// tested before any gnome, and at most one gnome collects each crystal.
    /// </summary>
    private void checkCollisionWithCrystals()
    {
        GameObject playerGo = _heroManager.getHero(0);
        // Gnomes are looked up by tag every frame, so new ones take part at once.
        GameObject[] gnomes = GameObject.FindGameObjectsWithTag("Gnome");

        List<Crystal> crystals = _hItemManager.getCrystals();
        int numCrystals = crystals.Count;
        for (int i = 0; i < numCrystals; i++) {
            Crystal crystal = crystals[i];
            if (crystal.isFree() == false) {
                crystal.update();
                if (crystal.getState() == Crystal.STATE.RELEASE) {
                    deleteCrystal(crystal);
                } else {
                    if (crystal.isPickable())
                    {
                        if (crystal.checkCollision(playerGo.transform.position))
                        {
                            crystal.pickUp();
                            playerGo.GetComponent<CHero>().addCrystalPicked(1);
                            continue;
                        }
                        for (int j = 0; j < gnomes.Length; j++)
                        {
                            if (crystal.checkCollision(gnomes[j].transform.position))
                            {
                                gnomes[j].transform.GetComponent<global::CEnemyFinder>().addCrystals();
                                crystal.pickUp();
                                break;
                            }                          
                        }                 
                    }
                }

            }
        }
    }

    /// <summary>
    /// Acts on every ParticleSystem in the scene, not only those that belong to the level.
    /// </summary>
    public void setParticlesEmit(bool bActive) {
        ParticleSystem[] ps = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        if (bActive)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].particleSystem.Play();
            }
        }
        else
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].particleSystem.Pause();
            }
        }
    }

	public void setPauseGame(bool bPause)
	{
		// A resume goes through STATE_RESUME, which returns to the state held before the pause.
		if (bPause)
			setState(CLevelManager.STATES.STATE_PAUSE);
		else
			setState(CLevelManager.STATES.STATE_RESUME);
	}

	public int getNumberOfMissions()
	{
		return _levelConf.iNumMissions;
	}

	public STRREWARDCONFIG[] getRewardConf()
	{
		return _levelConf.rewardData;
	}

	/// <summary>
	/// Update calls these abstract methods according to the current state.
	/// </summary>
	abstract protected void _updateSpawnHero();
    abstract protected void _updateIntro();
	abstract protected void _updateGame();
	abstract protected void _updateGameOver();
	abstract protected void _updateCompleteMission();
	/// <summary>
	/// Receives the first flag of setBlockedAll.
	/// </summary>
	abstract public void _blokedHeroes(bool bBlocked);
	abstract public void setHeroesState(CHeroManager.HERO_STATE state);

    /// <summary>
    /// Joins the world prefix and the current level number, so world 2, level 4 gives
    /// lvl_forest_04; any other world yields only the number.
    /// </summary>
    private string pathLevelToLoad()
    {
        string pathLevel = string.Empty;

        if (goProfile.getCurrentWorld() == 1)
        {
            pathLevel = "lvl_graveyard_0";
        }
        else if (goProfile.getCurrentWorld() == 2)
        {
            pathLevel = "lvl_forest_0";
        }
        else if (goProfile.getCurrentWorld() == 3)
        {
            pathLevel = "lvl_castle_0";
        }
        return (pathLevel += goProfile.getCurrentLevel());
    }

    protected string IntroAnimationToPlay()
    {
        string animToPlay;
        int anim;

        // Range with int bounds returns 0 to 3, and 3 falls to IntroB, so IntroB comes up half the
        // time and A and C a quarter each.
        anim = UnityEngine.Random.Range(0, 4);
        switch (anim)
        {
            case 0: animToPlay = "IntroA"; _sAnimToPlay = animToPlay; break;
            case 1: animToPlay = "IntroB"; _sAnimToPlay = animToPlay; break;
            case 2: animToPlay = "IntroC"; _sAnimToPlay = animToPlay; break;
            default: animToPlay = "IntroB"; _sAnimToPlay = animToPlay; break;
        }

        return (animToPlay);
    }

    protected string OutroAnimationToPlay()
    {
        string animToPlay;
        int anim;

        // Same split as the intro: OutroB half the time, OutroA and OutroC a quarter each.
        anim = UnityEngine.Random.Range(0, 4);

        switch (anim)
        {
            case 0: animToPlay = "OutroA"; break;
            case 1: animToPlay = "OutroB"; break;
            case 2: animToPlay = "OutroC"; break;
            default: animToPlay = "OutroB"; break;
        }

        return (animToPlay);
    }
    /// <summary>
    /// Only worlds 1 and 2 start music here, both with the world 1 tracks; level 9 plays the boss
    /// track. Random.Range(1, 4) gives 1 to 3 with equal chance.
    /// </summary>
    private void playLevelMusic()
    {
        // Aqui se maneja el sonido de la musica a reproducir dependiendo del mundo

        if (iWorld == 1 || iWorld == 2)
        {
            if (iLevel != 9)
            {

                //In order to add variety, all three songs can be played
                int aux = UnityEngine.Random.Range(1, 4);
                switch (aux)
                {
                    case 1:
                        StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_LVL_WORLD_1_1, this.transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_1;
                        break;
                    case 2:
                        StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_LVL_WORLD_1_2, this.transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_2;
                        break;
                    case 3:
                        StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_LVL_WORLD_1_3, this.transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_3;
                        break;

                    default:
                        StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_LVL_WORLD_1_2, this.transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_2;
                        break;
                }
            }
            else
            {
                StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_LVL_BOSS1, this.transform.position, goProfile.getMusicVol(), true));
                sndLevel = CSoundManager.SOUND.SND_LVL_BOSS1;
            }
        }

    }

    public STATES getState()
    {
        return (_currentState);
    }

    public CSoundManager.SOUND getMusicLevel()
    {
        return (sndLevel);
    }
	
}
