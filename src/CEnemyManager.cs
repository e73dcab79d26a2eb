/*
 * Pools enemy GameObjects by enemy type, keeps separately created decoration enemies, and runs
 * group actions over all of them. Awake maps the inspector prefabs into an array indexed by
 * ENEMY_TYPE. setPredictMaxEnemies must supply the per-type counts before Start, which pre-creates
 * that many inactive copies of each type. respawnEnemy reuses a free pooled enemy or grows the
 * pool, then places it at a random free map position if that position falls inside a distance
 * band. Kill, damage, retarget and nearest-enemy queries walk every type whose predicted count is
 * nonzero, and the pause flags are statics shared by every enemy instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEnemyManager : MonoBehaviour
{
	 public const int MAX_ENEMIES = 128;
	 public const float ENEMY_RESPAWN_RADIUS_MIN = 4f;
	 public const float ENEMY_RESPAWN_RADIUS_MAX = 30f;


	//prefabs
	public GameObject prefabSkeleton;
	public GameObject prefabSkeleton2;
	public GameObject prefabZombie;
	public GameObject prefabGravekeeper;
	public GameObject prefabGhost;
	public GameObject prefabFatZombie;
	public GameObject prefabBigBat;
	public GameObject prefabOrnak;
	public GameObject prefabTroll;
	public GameObject prefabTroll2;
	public GameObject prefabGoblin;
	public GameObject prefabSpider;
	public GameObject prefabBigTroll;
	public GameObject prefabGnome;
	public GameObject prefabSarkon;
	public GameObject prefabServant;
	public GameObject prefabVampireZombie;
	public GameObject prefabMiniDragon;
	public GameObject prefabArmor;
	public GameObject prefabJoker;
	public GameObject prefabGhoros;
	public GameObject prefabMiniSpider;

	//lists
	public List<GameObject>[] _goEnemies;
	/// <summary>
	/// Decoration enemies made by spawnEnemyDecoration; they sit outside the typed pools and are
	/// removed one at a time by deleteEnemyDecoration.
	/// </summary>
	public List<GameObject> _goSpawnDecorations;
	
	
	/// <summary>
	/// Indexed by ENEMY_TYPE from 0 up to TYPE_MAX; slots that _initPrefab does not assign stay
	/// null.
	/// </summary>
	private GameObject[] _prefabEnemies;
	/// <summary>
	/// Pool size per type; zero means no list was created for that type, so every loop skips it,
	/// and respawnEnemy increments it when a pool grows so it matches the list length.
	/// </summary>
	private int[] _iPredictMaxEnemies;
	private GameObject[] _goEnemiesDecoration=new GameObject[10];
		
	private bool decorationSpawn=false;
	
	private CHeroManager _heroManager;
	private CEventManager _eventManager;
	
	private CLevelManager _hLevelManager;
	public static float[] vfMaxLife = new float[4]{0.5f,1.0f,2.0f,2.0f}; 

	/// <summary>
	/// The prefab table is filled here so it is ready before any Start runs.
	/// </summary>
	void Awake()
	{	
		//locals
		_heroManager = CGameManager.instanceHeroManager();
		_eventManager = CGameManager.instanceEventManager();
		
		_hLevelManager = CGameManager.instanceLevelManager();
						
		//enemies
		_prefabEnemies = new GameObject[(int)ENEMY_TYPE.TYPE_MAX];
		//enemies prefabs
		_initPrefab();		
	}
	
	/// <summary>
	/// The three ghost types share one prefab, and the types after TYPE_MAX have no slot, so their
	/// prefab fields are never put in the table.
	/// </summary>
	void _initPrefab()
	{	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_SKELETON] = prefabSkeleton;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_SKELETON2] = prefabSkeleton2;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_ZOMBIE] = prefabZombie;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GRAVEKEEPER] = prefabGravekeeper;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GHOST] = prefabGhost;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GHOST_SHOOTER] = prefabGhost;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GHOST_CIRCLE] = prefabGhost;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_FATZOMBIE] = prefabFatZombie;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_BIG_BAT] = prefabBigBat;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_TROLL] = prefabTroll;		
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_TROLL2] = prefabTroll2;		
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GOBLIN] = prefabGoblin;	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_SPIDER] = prefabSpider;	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_BIGTROLL] = prefabBigTroll;	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_GNOME] = prefabGnome;	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_SERVANT] = prefabServant;	
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_VAMPIREZOMBIE] = prefabVampireZombie;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_MINIDRAGON] = prefabMiniDragon;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_ARMOR] = prefabArmor;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_JOKER] = prefabJoker;
		_prefabEnemies[(int)ENEMY_TYPE.TYPE_MINISPIDER] = prefabMiniSpider;
	}
		
	// Use this for initialization
	void Start ()
	{
		// Replaces the initial 10-slot array with whatever active objects the scene tags as
		// enemyDecoration.
		_goEnemiesDecoration = GameObject.FindGameObjectsWithTag("enemyDecoration");
	
		//enemies
		_goEnemies = new List<GameObject>[(int)ENEMY_TYPE.TYPE_MAX];
		_goSpawnDecorations = new List<GameObject>();	
		//create pools
		for (int i = 0; i< (int) ENEMY_TYPE.TYPE_MAX; i++)
		{
			// A zero count leaves _goEnemies[i] null, which is why later loops test this count
			// before touching the list.
			if (_iPredictMaxEnemies[i]==0)
				continue;
			
			_goEnemies[i] = new List<GameObject>(_iPredictMaxEnemies[i]);
		
			for (int j=0; j < _iPredictMaxEnemies[i]; j++)
			{
				GameObject newEnemy = (GameObject)Instantiate(_prefabEnemies[i]);
				
				// Pooled enemies stay hidden until respawnEnemy activates them.
				newEnemy.SetActive(false);
			
				_goEnemies[i].Add(newEnemy);	
			}
		}		
	}
	
	 
	/// <summary>
	/// Deals -int.MaxValue damage (damage is passed negated) to every pooled enemy, and credits a
	/// kill to the hero only when onDamage returns true and the hero has a CHero component.
	/// </summary>
	public void killAllEnemies(GameObject hero = null)
	{
		CHero hHero = null;
		if(hero)
			hHero = hero.GetComponent<CHero>();
			
		for (int i = 0; i< (int)ENEMY_TYPE.TYPE_MAX; i++)
		{
			if (_iPredictMaxEnemies[i]==0)
				continue;	

			foreach(GameObject go in _goEnemies[i])
			{
				if(go.GetComponent<CEnemy>().onDamage(-int.MaxValue, hero))
				{
					if(hHero)
						hHero.addEnemyKilled(1, go.transform, go.GetComponent<CEnemy>().iMaxLife);
				}
			}
		}
	}

	/// <summary>
	/// Repeats the kill sweep `times` times, waiting 0.5 s between sweeps. Each credited kill drops
	/// five crystals at y 0 in a plus shape: one at the enemy's x,z and one a unit away along +x,
	/// -x, +z and -z. No crystals drop without a CHero.
	/// </summary>
	public IEnumerator killAllEnemiesAndDropCrystalsLogic(GameObject hero, int times)
	{

		CHero hHero = null;
		if(hero)
			hHero = hero.GetComponent<CHero>();
		int j=0;
		while(j<times)
		{
			for (int i = 0; i< (int)ENEMY_TYPE.TYPE_MAX; i++)
			{
				if (_iPredictMaxEnemies[i]==0)
					continue;	
				
				foreach(GameObject enemy in _goEnemies[i])
				{
					if(enemy.GetComponent<CEnemy>().onDamage(-int.MaxValue, hero))
					{
						if(hHero)
						{
							hHero.addEnemyKilled(1, enemy.transform, enemy.GetComponent<CEnemy>().iMaxLife);
							CGameManager.instanceLevelManager().addCrystal(Crystal.TYPE.ONLY,enemy.transform.position.x+1, 0 ,enemy.transform.position.z  );
							CGameManager.instanceLevelManager().addCrystal(Crystal.TYPE.ONLY,enemy.transform.position.x, 0 ,enemy.transform.position.z-1  );
							CGameManager.instanceLevelManager().addCrystal(Crystal.TYPE.ONLY,enemy.transform.position.x-1, 0 ,enemy.transform.position.z  );
							CGameManager.instanceLevelManager().addCrystal(Crystal.TYPE.ONLY,enemy.transform.position.x, 0 ,enemy.transform.position.z+1 );
							CGameManager.instanceLevelManager().addCrystal(Crystal.TYPE.ONLY,enemy.transform.position.x, 0 ,enemy.transform.position.z );
						}
					}
				}
			}
			yield return new WaitForSeconds(.5f);
			j++;
		}
		
	}


	/// <summary>
	/// Runs the sweep as a coroutine on this component, so it stops if this object is disabled or
	/// destroyed.
	/// </summary>
	public void killAllEnemiesAndDropCrystals(GameObject hero,  int times)
	{
		StartCoroutine(killAllEnemiesAndDropCrystalsLogic(hero,times));		
	}


	public void effectAllEnemies(GameObject hero, CStatusEfectManager.STATUS_EFFECT effect,  int times)
	{
		StartCoroutine(effectAllEnemiesLogic(hero,effect,times));		
	}

	/// <summary>
	/// Every 0.5 s for `times` rounds, applies the effect with a value of 15 to each collider
	/// within 60 units of the hero that has a CEnemy on the same GameObject. The hero must carry a
	/// CHero, because the centre is read from hHero.
	/// </summary>
	IEnumerator effectAllEnemiesLogic(GameObject hero,CStatusEfectManager.STATUS_EFFECT effect, int times)
	{
		
		CHero hHero = null;
		if(hero)
			hHero = hero.GetComponent<CHero>();
		int j=0;


		while(j<times)
		{
			Collider[] col = Physics.OverlapSphere(hHero.transform.position , 60);

			for(int i =0 ; i < col.Length ; i++)
			{
				if(col[i].gameObject.GetComponent<CEnemy>() != null)
					col[i].gameObject.GetComponent<CEnemy>().addStatusEffect(effect,15);
			}
			
			yield return new WaitForSeconds(.5f);
			j++;
		}
		
	}

	public void freezeAllEnemies()
	{
	}
	
	/// <summary>
	/// A linear scan takes the first pooled enemy in ST_RELEASE or ST_NULL. If none is free, a new
	/// one is appended. i then equals the old count, which is the new object's index: three busy
	/// enemies leave i at 3, the new one lands at index 3, and the count becomes 4. Returns false
	/// without placing the enemy when the position test fails.
	/// </summary>
	public bool respawnEnemy(ENEMY_TYPE type, CLevelManager.STRENEMYCONFIG conf, CSpawnZone zone, Vector3 origin, float minRadius, float maxRadius)
	{
		bool found=false;
		int i=0;
		
		int iType = (int)type;
		CEnemy hEnemy=null;
		while(!found && i< _iPredictMaxEnemies[iType])
		{
			hEnemy = _goEnemies[iType][i].GetComponent<CEnemy>();
			
			if(hEnemy.getState()==ENEMY_STATE.ST_RELEASE || hEnemy.getState() ==  ENEMY_STATE.ST_NULL)
				found=true;
			else
				i++;
		}		
		//no found? create a new one!
		if(!found)
		{
			GameObject newEnemy = (GameObject)Instantiate(_prefabEnemies[iType]);
			_goEnemies[iType].Add(newEnemy);	
			_iPredictMaxEnemies[iType]++;
			
			hEnemy = newEnemy.GetComponent<CEnemy>();
		}


			
		
		// Only one position is drawn per call, so callers must retry when false comes back.
		Vector3 vPos = _hLevelManager.map.getRandomFreePosition();

		//valid respawn?
		if(Vector3.Distance(vPos , origin) >= minRadius && Vector3.Distance(vPos , origin) < maxRadius)
		{
			
			// Height is forced to 0 whatever the map position's y is.
			_goEnemies[iType][i].transform.position = new Vector3(vPos.x, 0, vPos.z);
			_goEnemies[iType][i].SetActive(true);	

			// reset runs before the type, config and state are set, so those values are not wiped
			// by the reset.
			hEnemy.reset();
			
			hEnemy.setType(type);
			hEnemy.setConfig(conf);
			hEnemy.setState(ENEMY_STATE.ST_BORN_TO_KILL);			

			hEnemy.setZone(zone);
			return true;
		}
		
		return false;	
	}
	
	

	/// <summary>
	/// Always instantiates a fresh object rather than drawing from a pool, and always returns true.
	/// </summary>
	public bool spawnEnemyDecoration(ENEMY_TYPE type, Vector3 pos, CLevelManager.STRENEMYCONFIG conf )
	{
		int iType = (int)type;
		CEnemy hEnemy=null;

		GameObject newEnemy = (GameObject)Instantiate(_prefabEnemies[iType]);

		newEnemy.transform.position = new Vector3(pos.x, 0, pos.z);
		newEnemy.SetActive(true);	
		_goSpawnDecorations.Add(newEnemy);
		hEnemy = newEnemy.GetComponent<CEnemy>();

		hEnemy.reset();
		
		hEnemy.setType(type);
		hEnemy.setConfig(conf);
		hEnemy.setState(ENEMY_STATE.ST_BORN_TO_KILL);			

		return true;
	}


	/// <summary>
	/// The object leaves the list even when it has no CEnemy; only objects with one are destroyed
	/// through DestroyMe.
	/// </summary>
	public void deleteEnemyDecoration (GameObject go)
	{
		CEnemy hEnemy = go.GetComponent<CEnemy>();
		_goSpawnDecorations.Remove(go);
		if(hEnemy != null)
			hEnemy.DestroyMe();
	
	}
		
	
	/// <summary>
	/// The distance test is strict, so an enemy exactly fRadius away is missed. Pooled slots in
	/// ST_NULL or ST_RELEASE are skipped, and the damage is negated before it is passed on.
	/// </summary>
	public void addDamageAllEnemiesInArea(Vector3 vCenter, float fRadius, int iDamage, GameObject goOwner)
	{
		for (int i = 0; i< (int)ENEMY_TYPE.TYPE_MAX; i++)
		{
			if (_iPredictMaxEnemies[i]==0)
				continue;
		
			foreach(GameObject go in _goEnemies[i])
			{				
				float fDistance = Vector3.Distance(vCenter, go.gameObject.transform.position);
				if(fDistance < fRadius && (go.GetComponent<CEnemy>().getState() != ENEMY_STATE.ST_NULL) && go.GetComponent<CEnemy>().getState() != ENEMY_STATE.ST_RELEASE)
				{
					go.GetComponent<CEnemy>().onDamage(-iDamage, goOwner);
				}
			}
		}
	}
		
	/// <summary>
	/// respawnEnemy treats ST_NULL and ST_RELEASE as free slots, and area damage skips enemies in
	/// those states.
	/// </summary>
	public enum ENEMY_STATE
	{
		ST_NULL,
		ST_BORN_TO_KILL,
		ST_BORN_TO_WAIT,
		ST_BORN_TO_PICKUP,
		
		ST_CHASE,

		ST_ATTACK1,
		ST_ATTACK2,
		ST_ATTACK3,
		
		ST_BURN,
		
		ST_EXPLODE,
		ST_HIT,	

		ST_WALK,

		ST_LAUGH,
		
		
		ST_WAIT,
		ST_RELEASE,
	}

	public static class DIFFICULTY_LEVELS
	{
		/// <summary>
		/// Exposes the profile's difficulty enum values as int constants.
		/// </summary>
		public const int BASIC = (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL, INTERMEDIATE = (int)CProfile.DIFFICULTY.DIFFICULTY_HARD, EXPERT = (int)CProfile.DIFFICULTY.DIFFICULTY_EXTREME;
	}

	/// <summary>
	/// Member order fixes the indices into the prefab and pool arrays. TYPE_MAX is the count of
	/// pooled types, and the members after it fall outside those arrays.
	/// </summary>
	public enum ENEMY_TYPE
	{
		TYPE_SKELETON,
		TYPE_SKELETON2,
		TYPE_SKELETON_BARRIER,
		TYPE_ZOMBIE,
		TYPE_BIG_BAT,
		TYPE_GRAVEKEEPER,
		TYPE_GHOST,
		TYPE_GHOST_SHOOTER,
		TYPE_GHOST_CIRCLE,
		TYPE_FATZOMBIE,
		TYPE_TROLL,
		TYPE_TROLL2,
		TYPE_GOBLIN,
		TYPE_SPIDER,
		TYPE_BIGTROLL,
		TYPE_GNOME,		
		TYPE_SERVANT,
		TYPE_VAMPIREZOMBIE,
		TYPE_MINIDRAGON,
		TYPE_ARMOR,
		TYPE_JOKER,
		TYPE_MINISPIDER,

		TYPE_MAX, //here til this point there are enemies with the prefab them selves

		TYPE_SARKON,
		TYPE_ORNAK,
		TYPE_GHOROS,
	}	
	
	/// <summary>
	/// The array is stored by reference, so increments made by respawnEnemy show up in the caller's
	/// array.
	/// </summary>
	public void setPredictMaxEnemies(int[] iPredictMaxEnemies)
	{
		_iPredictMaxEnemies = iPredictMaxEnemies;
	}
	
	/// <summary>
	/// Static flags, so every instance of each class pauses at once.
	/// </summary>
	public void pause()
	{
		CEnemy.bPause = true;
		CEnemyGhost.bPause = true;
		CEnemySkeletonBarrier.bPause = true;
	}
	public void resume()
	{
		CEnemy.bPause = false;
		CEnemyGhost.bPause = false;
		CEnemySkeletonBarrier.bPause = false;
	}
	/// <summary>
	/// Only CEnemy.bPauseWave is set; the ghost and barrier classes are not touched.
	/// </summary>
	public void pauseWave()
	{
		CEnemy.bPauseWave = true;
		CEnemy.bPauseWave = true;
		CEnemy.bPauseWave = true;
	}
	public void resumeWave()
	{
		CEnemy.bPauseWave = false;
		CEnemy.bPauseWave = false;
		CEnemy.bPauseWave = false;
	}
	
	/// <summary>
	/// Only the TYPE_SKELETON2 pool is cleared, and each of its objects must carry a CEnemyGeneric.
	/// </summary>
	public void deleteAllShoots()
	{
		if (_iPredictMaxEnemies[(int)ENEMY_TYPE.TYPE_SKELETON2]==0)
			return;
		
		foreach(GameObject go in _goEnemies[(int)ENEMY_TYPE.TYPE_SKELETON2])
		{
			go.GetComponent<CEnemyGeneric>().deleteAllShoots();
		}
	}
	
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so shots that are already hidden are not
	/// visited. Shots are deactivated, not destroyed, whoever fired them.
	/// </summary>
	public void deleteNoEnemiesShoots()
	{
		GameObject[] goShoots=  GameObject.FindGameObjectsWithTag("enemyShoot");
		for(int i =0; i<goShoots.Length ; i++)
			goShoots[i].SetActive(false);
	}
	
	/// <summary>
	/// Every pooled enemy is told to retarget, inactive ones included.
	/// </summary>
	public void changeTarget()
	{
		for (int i = 0; i< (int)ENEMY_TYPE.TYPE_MAX; i++)
		{
			if (_iPredictMaxEnemies[i]==0)
				continue;
		
			foreach(GameObject go in _goEnemies[i])
			{
				go.GetComponent<CEnemy>().changeTarget();
			}
		}
	}
	
	/// <summary>
	/// Skips dead and frozen enemies, and on equal distances keeps the first one found.
	/// iEnemyTypeFind only records whether any candidate was seen, so null comes back when none
	/// qualify.
	/// </summary>
	public GameObject getNearestEnemy(Vector3 pos)
	{
		GameObject goNearestEnemy=null;
		int iEnemyTypeFind=-1;
		float fDistanceMin = float.MaxValue;
		
		for (int i = 0; i< (int)ENEMY_TYPE.TYPE_MAX; i++)
		{
			
			//if isnt a valid type 
			if (_iPredictMaxEnemies[i]==0)
				continue;
		
			//enemy lists
			foreach(GameObject go in _goEnemies[i])
			{
				//enemy componnent
				CEnemy hEnemy = go.GetComponent<CEnemy>();
				
				if(!hEnemy.isAlive()||hEnemy.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
					continue;
				
				float fDistance = Vector3.Distance(go.transform.position, pos);
				
				if(fDistance<fDistanceMin)
				{
					fDistanceMin = fDistance;
					iEnemyTypeFind = i;
					goNearestEnemy = go;
				}
				
			}
				
			
		}
		
		
		
		//return the nearests
		if(iEnemyTypeFind >-1)
		{
			return goNearestEnemy;
		}
		
		return null;
	
	}
	
}
