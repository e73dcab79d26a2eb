/*
 * Keeps pooled scene objects for collectible items and rewards, plus a fixed pool of 256 plain
 * crystal records. Awake copies each inspector prefab into arrays indexed by ITEM_TYPE and
 * REWARD_TYPE. Start then pre-instantiates inactive copies in the counts handed over through
 * setPredictMaxItems and setPredictMaxRewards, so those setters must run before Start. The respawn
 * methods reuse the first pooled object whose component is in ST_NULL or ST_RELEASE, grow the pool
 * when none is, and reconfigure the object through CItem or CReward. Pause and resume only flip
 * static flags that the item, reward and crystal classes read.
 */
using UnityEngine;
using System.Collections.Generic;

public class CItemManager : MonoBehaviour
{
	/// <summary>
	/// Per-item-type pools of instantiated objects, indexed by (int)ITEM_TYPE; an entry stays null
	/// when its predicted count was zero at Start.
	/// </summary>
	List<GameObject>[] _goItems = null;
	GameObject[] _prefabItems = null;
	/// <summary>
	/// Pool sizes per item type. The setter stores the caller's array reference, and respawnItem
	/// increments an entry when its pool grows, so the caller sees the new size too.
	/// </summary>
	int[] _iPredictMaxItems = null;
	
	/// <summary>
	/// Inspector prefabs; _initPrefab matches each one to its ITEM_TYPE by name, so the field order
	/// here need not follow the enum order.
	/// </summary>
	public GameObject prefabPotion; //TYPE_POTION
	public GameObject prefabDeath; //TYPE_DEATH
	public GameObject prefabGrowUp; //TYPE_GROWUP
	public GameObject prefabGrowDown; //TYPE_GROWDOWN
	public GameObject prefabHourglass; //TYPE_HOURGLASS
	public GameObject prefabHourglass2; //TYPE_HOURGLASS2
	public GameObject prefabKiller; //TYPE_KILLER
	public GameObject prefabFlute; //TYPE_FLUTE
	public GameObject prefabRune; //TYPE_RUNE
	public GameObject prefabHeart; //TYPE_HEART
	public GameObject prefabHeart2; //TYPE_HEART2

	public GameObject prefabSpeed; //TYPE_SPEED
	public GameObject prefabSkeleton; //TYPE_SKELETON
	public GameObject prefabJump; //TYPE_JUMP
	public GameObject prefabDoubleJump; //TYPE_DOUBLE_JUMP
	public GameObject prefabDemon; //TYPE_DEMON
	public GameObject prefabOdin; //TYPE_ODIN
	public GameObject prefabShoot1; //TYPE_SHOOT1
	public GameObject prefabShoot2; //TYPE_SHOOT2
	public GameObject prefabShoot3; //TYPE_SHOOT3
	public GameObject prefabShoot4; //TYPE_SHOOT4
	public GameObject prefabShoot5; //TYPE_SHOOT5
	public GameObject prefabShoot6; //TYPE_SHOOT6
	public GameObject prefabShoot7; //TYPE_SHOOT7
	public GameObject prefabShoot8; //TYPE_SHOOT8
	public GameObject prefabShoot9; //TYPE_SHOOT9
	public GameObject prefabShoot10; //TYPE_SHOOT10
	public GameObject prefabShoot11; //TYPE_SHOOT11
	public GameObject prefabShoot12; //TYPE_SHOOT12
	public GameObject prefabShoot13; //TYPE_SHOOT13
	public GameObject prefabShoot14; //TYPE_SHOOT14
	public GameObject prefabShoot15; //TYPE_SHOOT15
	/// <summary>
	/// Fills the TYPE_TREE slot of _prefabItems.
	/// </summary>
	public GameObject prefabShoot80; //TYPE_TREE
	public GameObject prefabFlameThrower; //TYPE_FLAMETHROWER
	public GameObject prefabFreezer; //TYPE_FREEZER
	public GameObject prefabBomb; //TYPE_BOMB
	public GameObject prefabMeat; //TYPE_MEAT
	public GameObject prefabEnergy1; //TYPE_ENERGY1
	public GameObject prefabDynamite; //TYPE_DYNAMITE
	public GameObject prefabDynamite2; //TYPE_DYNAMITE2
	public GameObject prefabOption1; //TYPE_OPTION1
	public GameObject prefabTorch; //TYPE_TORCH
	public GameObject prefabShield1; //TYPE_SHIELD1
	public GameObject prefabShield2; //TYPE_SHIELD2
	public GameObject prefabShield3; //TYPE_SHIELD3

	public GameObject prefabCrystal;

	public GameObject[] vGroupsCrystal1;
	public GameObject[] vGroupsCrystal2;
	public GameObject[] vGroupsCrystal3;

	public GameObject prefabCoin;
	public GameObject prefabAmmo;

	public static int[] viHeartLife = new int[4] { 150, 100, 50, 50 };

	/// <summary>
	/// Fixed pool of MAX_CRYSTALS records built in Start; a record counts as free while its state
	/// is Crystal.STATE.NULL.
	/// </summary>
	List<Crystal> crystals;
	public const int MAX_CRYSTALS = 256;
	
	/// <summary>
	/// Reward pools, laid out like _goItems but indexed by (int)REWARD_TYPE, with sizes in
	/// _iPredictMaxRewards that grow the same way.
	/// </summary>
	List<GameObject>[] _goRewards = null;
	GameObject[] _prefabRewards = null;
	int[] _iPredictMaxRewards = null;
	
	CLevelManager _hLevelManager = null;

	public const float CRYSTAL_RESPAWN_RADIUS_MIN = 4.0f;
	public const float ITEM_RESPAWN_RADIUS_MIN = 4.0f;
	public const float ITEM_RESPAWN_RADIUS_MAX = 30.0f;
	
	int _iNumRestarts = 0;

    CEventManager _eventManager;

    /// <summary>
    /// ST_DISAPPEAR and ST_PICKUP appear in a different order than in REWARD_STATE, so the two
    /// enums do not share integer values past ST_ROTATING.
    /// </summary>
    public enum ITEM_STATE
    {
        ST_NULL,
        ST_APPEAR,
        ST_ROTATING,
        ST_DISAPPEAR,
        ST_PICKUP,
        ST_RELEASE
    };

	public enum REWARD_TYPE
	{
		TYPE_COIN = 0,
		TYPE_AMMO,
		TYPE_MAX
	};
	
	public enum REWARD_STATE
	{
		ST_NULL,
		ST_APPEAR,
		ST_ROTATING,
		ST_PICKUP,
		ST_DISAPPEAR,
		ST_RELEASE
	};
	
	/// <summary>
	/// TYPE_MAX is 45, the count of real types, and it sizes every per-type array. The POWERUP_
	/// names reuse the values of existing members, so they add no slots and leave TYPE_MAX
	/// unchanged.
	/// </summary>
	public enum ITEM_TYPE
	{
		TYPE_POTION,
		TYPE_DEATH,
		TYPE_GROWUP,
		TYPE_GROWDOWN,
		TYPE_HOURGLASS,
		TYPE_HOURGLASS2,
		TYPE_KILLER,
		TYPE_FLUTE,
		TYPE_RUNE,
		TYPE_HEART,
		TYPE_SPEED,
		TYPE_SKELETON,
		TYPE_JUMP,
		TYPE_DOUBLE_JUMP,
		TYPE_DEMON,
		TYPE_FREEZER,
		TYPE_FLAMETHROWER,
		TYPE_ODIN,
		TYPE_SHOOT1,
		TYPE_SHOOT2,
		TYPE_SHOOT3,
		TYPE_SHOOT4,
		TYPE_SHOOT5,
		TYPE_SHOOT6,
		TYPE_SHOOT7,
		TYPE_SHOOT8,
		TYPE_SHOOT9,
		TYPE_SHOOT10,
		TYPE_SHOOT11,
		TYPE_SHOOT12,
		TYPE_SHOOT13,
		TYPE_SHOOT14,
		TYPE_SHOOT15,
		TYPE_TREE,
		TYPE_BOMB,
		TYPE_MEAT,
		TYPE_ENERGY1,
		TYPE_DYNAMITE,
		TYPE_DYNAMITE2,
		TYPE_OPTION1,
		TYPE_HEART2,
		TYPE_TORCH,
		TYPE_SHIELD1,
		TYPE_SHIELD2,
		TYPE_SHIELD3,     
		TYPE_MAX,
		POWERUP_BOMBS = TYPE_BOMB, POWERUP_FREEZE = TYPE_FREEZER, POWERUP_LIGHTNING = TYPE_KILLER, POWERUP_REPAIR = TYPE_HEART
	}
	
	public enum CRYSTAL_STATE
	{
		ST_NULL = 0,
		ST_APPEAR,
		ST_ROTATING,
		ST_PICKUP,
		ST_DISAPPEAR,
		ST_RELEASE
	}

	/// <summary>
	/// Same numeric values as Crystal.TYPE.
	/// </summary>
	public enum CRYSTAL_TYPE
	{
		TYPE_ONLY = 0,
		TYPE_GROUP1 = 1,
		TYPE_GROUP2 = 2,
		TYPE_GROUP3 = 3,
		TYPE_MAX
	}
	
	/// <summary>
	/// Runs before Start, so the prefab tables exist by the time any pool is built from them.
	/// </summary>
	void Awake()
	{
        _eventManager = CGameManager.instanceEventManager();

		_prefabItems = new GameObject[(int)ITEM_TYPE.TYPE_MAX];
		_prefabRewards = new GameObject[(int)REWARD_TYPE.TYPE_MAX];
		
		_initPrefab();
		_initRewards();
	}
	
	/// <summary>
	/// Assigns all 45 ITEM_TYPE slots, matched by enum name rather than by position.
	/// </summary>
	void _initPrefab()
	{
		_prefabItems[(int)ITEM_TYPE.TYPE_POTION] = prefabPotion;
		_prefabItems[(int)ITEM_TYPE.TYPE_DEATH] = prefabDeath;
		_prefabItems[(int)ITEM_TYPE.TYPE_GROWUP] = prefabGrowUp;
		_prefabItems[(int)ITEM_TYPE.TYPE_GROWDOWN] = prefabGrowDown;
		_prefabItems[(int)ITEM_TYPE.TYPE_HOURGLASS] = prefabHourglass;
		_prefabItems[(int)ITEM_TYPE.TYPE_HOURGLASS2] = prefabHourglass2;
		_prefabItems[(int)ITEM_TYPE.TYPE_FLUTE] = prefabFlute;
		_prefabItems[(int)ITEM_TYPE.TYPE_RUNE] = prefabRune;
		_prefabItems[(int)ITEM_TYPE.TYPE_HEART] = prefabHeart;
		_prefabItems[(int)ITEM_TYPE.TYPE_HEART2] = prefabHeart2;
		_prefabItems[(int)ITEM_TYPE.TYPE_SPEED] = prefabSpeed;
		_prefabItems[(int)ITEM_TYPE.TYPE_SKELETON] = prefabSkeleton;
		_prefabItems[(int)ITEM_TYPE.TYPE_KILLER] = prefabKiller;
		_prefabItems[(int)ITEM_TYPE.TYPE_JUMP] = prefabJump;
		_prefabItems[(int)ITEM_TYPE.TYPE_DOUBLE_JUMP] = prefabDoubleJump;
		_prefabItems[(int)ITEM_TYPE.TYPE_DEMON] = prefabDemon;
		_prefabItems[(int)ITEM_TYPE.TYPE_ODIN] = prefabOdin;
		_prefabItems[(int)ITEM_TYPE.TYPE_FLAMETHROWER] = prefabFlameThrower;
		_prefabItems[(int)ITEM_TYPE.TYPE_FREEZER] = prefabFreezer;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT1] = prefabShoot1;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT2] = prefabShoot2;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT3] = prefabShoot3;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT4] = prefabShoot4;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT5] = prefabShoot5;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT6] = prefabShoot6;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT7] = prefabShoot7;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT8] = prefabShoot8;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT9] = prefabShoot9;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT10] = prefabShoot10;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT11] = prefabShoot11;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT12] = prefabShoot12;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT13] = prefabShoot13;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT14] = prefabShoot14;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHOOT15] = prefabShoot15;
		_prefabItems[(int)ITEM_TYPE.TYPE_TREE] = prefabShoot80;
		_prefabItems[(int)ITEM_TYPE.TYPE_BOMB] = prefabBomb;
		_prefabItems[(int)ITEM_TYPE.TYPE_MEAT] = prefabMeat;
		_prefabItems[(int)ITEM_TYPE.TYPE_ENERGY1] = prefabEnergy1;
		_prefabItems[(int)ITEM_TYPE.TYPE_DYNAMITE] = prefabDynamite;
		_prefabItems[(int)ITEM_TYPE.TYPE_DYNAMITE2] = prefabDynamite2;
		_prefabItems[(int)ITEM_TYPE.TYPE_OPTION1] = prefabOption1;
		_prefabItems[(int)ITEM_TYPE.TYPE_TORCH] = prefabTorch;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHIELD1] = prefabShield1;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHIELD2] = prefabShield2;
		_prefabItems[(int)ITEM_TYPE.TYPE_SHIELD3] = prefabShield3;
	}
	
	void _initRewards()
	{
		_prefabRewards[(int)REWARD_TYPE.TYPE_COIN] = prefabCoin;
		_prefabRewards[(int)REWARD_TYPE.TYPE_AMMO] = prefabAmmo;
	}
	
	/// <summary>
	/// Reads _iPredictMaxItems and _iPredictMaxRewards, so a null array here means a setter was not
	/// called first. Copies are created inactive, so nothing shows until a respawn method activates
	/// one.
	/// </summary>
	void Start()
	{
		_goItems = new List<GameObject>[(int)ITEM_TYPE.TYPE_MAX];
		
		for(int i = 0; i < (int)ITEM_TYPE.TYPE_MAX; i++)
		{
			// A zero count leaves the list for that type null, and disappearAllItemsAndCrystals
			// skips null lists.
			if(_iPredictMaxItems[i] == 0)
				continue;
			_goItems[i] = new List<GameObject>(_iPredictMaxItems[i]);
			for(int j = 0; j < _iPredictMaxItems[i]; j++)
			{
				GameObject goItem = (GameObject) Instantiate(_prefabItems[i]);
				goItem.SetActive(false);
				_goItems[i].Add(goItem);
			}
		}
		
		// respawnItem and disappearAllItemsAndCrystals use this reference, so they must not run
		// before Start.
		_hLevelManager = CGameManager.instanceLevelManager();
		initializeCrystals();		
		initializeRewards();
	}
	
	void initializeCrystals()
	{
		// Records are plain objects rather than scene objects, and they start in the default NULL
		// state, so all of them begin free.
		crystals = new List<Crystal>(MAX_CRYSTALS);
		for (int i = 0; i < MAX_CRYSTALS; i++)
			crystals.Add(new Crystal());
	}
	
	void initializeRewards()
	{
		_goRewards = new List<GameObject>[(int)REWARD_TYPE.TYPE_MAX];
		
		for(int i = 0; i < (int)REWARD_TYPE.TYPE_MAX; i++)
		{
			if(_iPredictMaxRewards[i] == 0)
				continue;
			
			_goRewards[i] = new List<GameObject>(_iPredictMaxRewards[i]);
			for(int j = 0; j < _iPredictMaxRewards[i]; j++)
			{
				GameObject goReward = (GameObject) Instantiate(_prefabRewards[i]);
				goReward.SetActive(false);
				_goRewards[i].Add(goReward);
			}
		}
	}
	
	/// <summary>
	/// Returns false only when all 300 placement attempts land within 1 unit of another item; a
	/// reused slot keeps its previous state in that case.
	/// </summary>
	public bool respawnItem(ITEM_TYPE type, CLevelManager.STRITEMCONFIG conf, CSpawnZone zone, Vector3 origin, float minRadius, float maxRadius)
	{
		bool bDone = false;
		int iCount = 0;
		
		int iType = (int)type;
		CItem hItem = null;
		
		// Linear scan for the first slot whose CItem is in ST_RELEASE or ST_NULL; when none is
		// found, iCount ends equal to the old pool size.
		while(!bDone && iCount < _iPredictMaxItems[iType])
		{
			hItem = _goItems[iType][iCount].GetComponent<CItem>();
			
			if(hItem.getState() == ITEM_STATE.ST_RELEASE || hItem.getState() == ITEM_STATE.ST_NULL)
				bDone = true;
			else
				iCount++;
		}
		
		// The new object is appended at index iCount, so the code below reaches it through
		// _goItems[iType][iCount] just like a reused slot. Example: a pool of 3 busy items leaves
		// iCount at 3, the new item lands at index 3, and the count becomes 4.
		if(!bDone)
		{
			GameObject item = (GameObject)Instantiate(_prefabItems[iType]);
			_goItems[iType].Add(item);
			
			_iPredictMaxItems[iType]++;
			hItem = item.GetComponent<CItem>();
		}
		
		int iCount2 = 300;

		while(iCount2 > 0)
		{
			iCount2--;
			Vector3 vPos = _hLevelManager.map.getRandomFreePosition();
			// A candidate is rejected when any collider on ItemsLayer lies within 1 unit of it,
			// which keeps items from overlapping.
			Collider[] cols = Physics.OverlapSphere(vPos, 1.0f, 1 << LayerMask.NameToLayer("ItemsLayer"));
			if(cols.Length> 0)
				continue;
		
			// The height is forced to 0, whatever y the map returned.
			_goItems[iType][iCount].transform.position = new Vector3(vPos.x, 0.0f, vPos.z);
		
			hItem.reset();
			hItem.setType(type);
			hItem.setState(ITEM_STATE.ST_APPEAR);
            hItem.setLifeTime(conf.fLifeTime);
			hItem.setEnabled(true);
			hItem.setZone(zone);
		
			// Activated only after the component is configured, so the item's first active frame
			// already sees its new type, state and lifetime.
			_goItems[iType][iCount].SetActive(true);
		
			return true;
		}

		return false;
	}

	/// <summary>
	/// Takes the first record whose state is NULL and returns null when all MAX_CRYSTALS records
	/// are in use, so callers must handle null. BORN is set after reset because reset puts the
	/// state back to NULL.
	/// </summary>
	public Crystal createCrystalAtPos(Crystal.TYPE type, float x, float y, float z)
	{
		for (int i = 0; i < getCrystals().Count; i++)	
		{
			Crystal crystal = getCrystals()[i];
			if (!crystal.isFree())
				continue;

			crystal.reset();
			crystal.setType(type);
			crystal.setPosition(new Vector3(x,y,z));
			crystal.setState(Crystal.STATE.BORN);
			return crystal;
		}
		return null;
	}

	/// <summary>
	/// Uses the same slot search and pool growth as respawnItem but skips any placement check. The
	/// reward goes at the given position, with its height passed to CUtil.setVectorYValue as 1.15,
	/// and the method always returns true.
	/// </summary>
	public bool respawnReward(REWARD_TYPE type, CLevelManager.STRREWARDCONFIG conf, Vector3 position)
	{
		bool bDone = false;
		int iCount = 0;
		
		int iType = (int)type;
		CReward hReward = null;
		
		while(!bDone && iCount < _iPredictMaxRewards[iType])
		{
			hReward = _goRewards[iType][iCount].GetComponent<CReward>();
			
			if(hReward.getState() == REWARD_STATE.ST_RELEASE || hReward.getState() == REWARD_STATE.ST_NULL)
				bDone = true;
			else
				iCount++;
		}
		
		if(!bDone)
		{
			GameObject reward = (GameObject)Instantiate(_prefabRewards[iType]);
			_goRewards[iType].Add(reward);
			
			_iPredictMaxRewards[iType]++;
			hReward = reward.GetComponent<CReward>();
		}

		// The position is set before hReward.reset, which places the aura 1.15 below the reward's
		// current position, so this order decides where the aura appears.
		_goRewards[iType][iCount].transform.position = CUtil.setVectorYValue(position, 1.15f);

		hReward.reset();
		hReward.setType(type);
		hReward.setState(REWARD_STATE.ST_APPEAR);
        hReward.setLifeTime(conf.fLifeTime);
		hReward.setEnabled(true);
		
		_goRewards[iType][iCount].SetActive(true);
		
		return true;
	}

	public List<Crystal> getCrystals()
	{
		return crystals;
	}
	
	public void setNumRestarts(int iNumRestarts)
	{
		_iNumRestarts = iNumRestarts;
	}
	
	public void setPredictMaxItems(int[] iPredictMaxItems)
	{
		_iPredictMaxItems = iPredictMaxItems;
	}
	
	public void setPredictMaxRewards(int[] iPredictMaxRewards)
	{
		_iPredictMaxRewards = iPredictMaxRewards;
	}

	/// <summary>
	/// Only items and rewards still in play (APPEAR, ROTATING or PICKUP) are hidden, by setting
	/// ST_NULL and deactivating them together with their auras. ST_NULL leaves them reusable by the
	/// respawn methods.
	/// </summary>
	public void disappearAllItemsAndCrystals()
	{
		
		for(int i = 0; i < _goItems.Length; i++)
		{
			if(_goItems[i] == null)
				continue;
			
			for(int j = 0; j < _goItems[i].Count; j++)
			{
				CItem hItem = _goItems[i][j].GetComponent<CItem>();
				if(hItem.getState() == ITEM_STATE.ST_APPEAR || hItem.getState() == ITEM_STATE.ST_ROTATING || hItem.getState() == ITEM_STATE.ST_PICKUP)
				{
					hItem.setState(ITEM_STATE.ST_NULL);
					hItem.gameObject.SetActive(false);
					hItem.goParticleAura.SetActive(false);
				}
			}
		}

		// Each crystal record in use is handed to the level manager's deleteCrystal rather than
		// being reset here.
		int crystalCount = getCrystals().Count;
		for (int i = 0; i < crystalCount; i++)
		{
			Crystal crystal = getCrystals()[i];
			if (crystal.isFree())
				continue;
			_hLevelManager.deleteCrystal(crystal);
		}

		for(int i = 0; i < _goRewards.Length; i++)
		{
			if(_goRewards[i] == null)
				continue;
			
			for(int j = 0; j < _goRewards[i].Count; j++)
			{
				CReward hReward = _goRewards[i][j].GetComponent<CReward>();
				if(hReward.getState() == REWARD_STATE.ST_APPEAR || hReward.getState() == REWARD_STATE.ST_ROTATING || hReward.getState() == REWARD_STATE.ST_PICKUP)
				{
					hReward.setState(REWARD_STATE.ST_NULL);
					hReward.gameObject.SetActive(false);
					hReward.goParticleAura.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only sets static flags. Each CReward compares the flag with its own copy in Update, so for
	/// rewards the pause takes effect on their next frame.
	/// </summary>
	public void pause()
	{
		CItem.bPause = true;
		CrystalsRenderer.bPause = true;
		Crystal.bPause = true;
		CReward.bPause = true;
	}
	
	public void resume()
	{
		CItem.bPause = false;	
		CrystalsRenderer.bPause = false;
		Crystal.bPause = false;
		CReward.bPause = false;
	}
}
