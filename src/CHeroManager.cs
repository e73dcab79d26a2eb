/*
 * Sets up and runs the single player hero. On wake it picks the hero and bat prefabs that match
 * the profile's hero type, creates one inactive hero, bat and smoke effect, and gathers the
 * respawn points. start() must then work out the starting life and prepare the hero and bat. After
 * that, spawnHeroSinglePlayer places and activates the hero and announces it as an event. Other
 * code reads the objects through the getters, hurts heroes through addDamageAllHeroesInArea and
 * freezes them through the static pause flag.
 */
using UnityEngine;
using System;

public class CHeroManager : MonoBehaviour 
{
	public enum HERO_COLORS
	{
		COLOR_BLUE = 0,
		COLOR_GREEN,
		COLOR_RED,
		COLOR_YELLOW,
		COLOR_MAX,

	}

	public enum HERO_STATE
	{
		ST_NULL = 0,
		ST_SPAWN,
		ST_STANDBY,
		ST_WALK,
		ST_VICTORY,
		ST_DEATH,
		ST_BREATH,
		ST_DEATH_FOREVER,
                ST_RELEASE,
	}

	public enum HERO_TYPES
	{
		TYPE_URIEL = 0,
		TYPE_LYDA,
		TYPE_MAX,
		TYPE_GREEN_WEEBEE,
	}

	public enum HERO_POS { HERO_PLAYER }

	/// <summary>
	/// Every per-hero array and loop is sized by this, so only slot 0 ever holds a hero.
	/// </summary>
	public const int MAX_HEROES	= 1;
	public const int MAX_LIFE	= 600;

        public static float[] vfMaxLife = {1.5f, 1f, .5f, .5f};
	private int _iPlayerStartLife;

	public GameObject[] goHeroPrefabs;
	private GameObject goHero;
        private GameObject[] _goHeroes;
        public GameObject[] goBatPrefabs;
        private GameObject goBat;
        private GameObject[] _goBats;
        private CHeroRespawn[] _vHeroesRespawn;
	private int _iNumHeroes;
	private CShield.SHIELD_TYPE _defaultShield;
	private CEventManager _eventManager;
	private CDataManager _dataManager;
	private CLevelManager _levelManager;
	private CGameManager _gameManager;
	private CEventSpawnHero _hEventSpawnHero;
        private GameObject goProfile;

        private Vector3 vPos;

        public GameObject goBatSmokeParticles;
        private GameObject _goBatSmokeParticles;
	
	private void Awake() 
	{
		_eventManager	= CGameManager.instanceEventManager();
		_levelManager	= CGameManager.instanceLevelManager();
		_dataManager	= CDataManager.instance();
		_gameManager	= GameObject.Find("Managers").GetComponent<CGameManager>();

                goProfile = GameObject.Find("/Profile");
                _goHeroes = new GameObject[MAX_HEROES];
                _goBats = new GameObject[MAX_HEROES];
                
                // The profile type selects the prefab pair: index 0 for TYPE_URIEL and index 1 for
                // TYPE_LYDA, so both prefab arrays must keep that order.
                if (goProfile.GetComponent<CProfile>().getType() == HERO_TYPES.TYPE_URIEL)
                {
                    goHero = goHeroPrefabs[0];
                    goBat = goBatPrefabs[0];
                }   
                else if (goProfile.GetComponent<CProfile>().getType() == HERO_TYPES.TYPE_LYDA)
                {
                    goHero = goHeroPrefabs[1];
                    goBat = goBatPrefabs[1];
                }
                
                // Objects are created once here and kept inactive; spawning later only moves and
                // activates them.
                _goBats[0] = (GameObject)Instantiate(goBat);
                _goBats[0].SetActive(false);
                
                _goBatSmokeParticles = (GameObject)Instantiate(goBatSmokeParticles);
                _goBatSmokeParticles.SetActive(false);

                _goHeroes[0] = (GameObject)Instantiate(goHero);
                _goHeroes[0].SetActive(false);

                _iNumHeroes = 0;

		// Get hero respawns locations
		GameObject[] vGOHeroRespawns	= GameObject.FindGameObjectsWithTag("heroRespawn");
		_vHeroesRespawn = new CHeroRespawn[vGOHeroRespawns.Length];
		for(int i = 0; i < _vHeroesRespawn.Length; i++)
		{
			_vHeroesRespawn[i] = vGOHeroRespawns[i].GetComponent<CHeroRespawn>();
		}
		_hEventSpawnHero	= new CEventSpawnHero();
	}
	
	/// <summary>
	/// Must run before spawnHeroSinglePlayer, which copies _iPlayerStartLife into the hero. In
	/// history mode, difficulty 0 keeps the level's life, 1 scales it by 0.7 and 2 by 0.1,
	/// truncated to int; any other difficulty leaves the field unchanged.
	/// </summary>
	public void start()
	{
            if(_gameManager.getMode() == CGameManager.MODES.MODE_HISTORY)
            {
                if(goProfile.GetComponent<CProfile>().getDifficulty() == 0)          
                {
                    _iPlayerStartLife = _levelManager.getPlayerStartLife();
                }
                else if(goProfile.GetComponent<CProfile>().getDifficulty() == 1)          
                {
                    _iPlayerStartLife = (int)((_levelManager.getPlayerStartLife()) * 0.7f);
                }
                else if(goProfile.GetComponent<CProfile>().getDifficulty() == 2)          
                {
                    _iPlayerStartLife = (int)((_levelManager.getPlayerStartLife()) * 0.1f);
                }
            }
            else
            {
                _iPlayerStartLife = _levelManager.getPlayerStartLife();
            }

            CProfile hProfile = goProfile.GetComponent<CProfile>();
            // Each hero level adds 200. For example, a level life of 1000 at difficulty 1 gives
            // 700, and hero level 2 raises that to 1100.
            _iPlayerStartLife = _iPlayerStartLife + 200 * hProfile.getLevelHero((int)hProfile.getType());
            
            _goHeroes[0].GetComponent<CHero>().start();

            CBatPlayer _hBat = _goBats[0].GetComponent<CBatPlayer>();
            _hBat.changeBatHead(goProfile, _goBats);
	}

	private void Update() 
	{	
	}
	
	/// <summary>
	/// Scans alive heroes by straight-line distance; on a tie the earlier hero is kept, and null is
	/// returned when none is alive.
	/// </summary>
	public GameObject getNearestHero(Vector3 pos)
	{
		int iNearest = -1;
		float fMinDist = float.MaxValue;
		for(int i = 0; i < MAX_HEROES; i++)
		{
			CHero hHero = (CHero)_goHeroes[i].GetComponent("CHero");
			if(hHero.isAlive())
			{
				float fDistance = Vector3.Distance(_goHeroes[i].transform.position, pos);
				if(fDistance < fMinDist)
				{
					fMinDist = fDistance;
					iNearest = i;
				}
			}
		}
		if(iNearest > -1)
			return _goHeroes[iNearest];
		return null;
	}
	public GameObject getHero(int index)
	{
		return _goHeroes[index];
	}
        
        public GameObject getBat()
        {
            return _goBats[0];
        }

        public GameObject getBatParticles()
        {
            return _goBatSmokeParticles;
        }

	public GameObject getRandomHero()
	{
		// Random.Range with ints excludes the upper bound, so with _iNumHeroes at 1 the index is
		// always 0.
		return _goHeroes[UnityEngine.Random.Range(0, _iNumHeroes)];
	}

	/// <summary>
	/// Skips heroes that are dead or under the death status effect. Heroes strictly inside fRadius
	/// get the damage passed to onDamage as a negative amount, plus an impulse on their rigidbody.
	/// </summary>
	public void addDamageAllHeroesInArea(Vector3 vCenter, float fRadius, int iDamage, GameObject goOwner, Vector3 vForce)
	{
		for(int i = 0; i < MAX_HEROES; i++)
		{
			CHero hHero = _goHeroes[i].GetComponent<CHero>();
			if(hHero.isAlive() && !hHero.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
			{
				float fDistance = Vector3.Distance(_goHeroes[i].transform.position, vCenter);
				if(fDistance < fRadius)
				{
					hHero.onDamage(-iDamage, goOwner);
					_goHeroes[i].rigidbody.AddForce(vForce, ForceMode.Impulse);
				}
			}
		}
	}
	/// <summary>
	/// Uses the first respawn point, in the order returned by FindGameObjectsWithTag, whose mode
	/// and level match CGameManager's static values; the loop has no other exit, so such a point
	/// must exist.
	/// </summary>
	public CHero spawnHeroSinglePlayer()
	{
		CHero hHero = null;
	
		bool bSpawn = false;
                int index = 0;
                while(!bSpawn)
                {
                        if (_vHeroesRespawn[index].mode == CGameManager.gameMode && _vHeroesRespawn[index].level == CGameManager.level)
                        {
			    vPos = _vHeroesRespawn[index].transform.position;

                            _goHeroes[0].transform.position = vPos;
                            _goHeroes[0].SetActive(true);
                            _iNumHeroes++;
                            
	                    hHero = _goHeroes[0].GetComponent<CHero>();

			    hHero.setCurrentLife(_iPlayerStartLife);
			    hHero.setMaxLife(_iPlayerStartLife);
			    // The one event object is refilled with this hero's colour and type on every spawn
			    // before being sent.
			    _hEventSpawnHero.heroColor = hHero.getColor();
			    _hEventSpawnHero.heroType = hHero.getType();
			    hHero.spawn();
			    hHero.setShield(_defaultShield);
			    _eventManager.newEvent(_hEventSpawnHero, true);

                            bSpawn = true;
                        }

                        index++;
                }
		return hHero;
	}
	
	public void setDefaultShield(CShield.SHIELD_TYPE shield)
	{
		_defaultShield = shield;
	}

	/// <summary>
	/// CHero.bPause is static, so this pauses every CHero at once.
	/// </summary>
	public void pause()
	{
		CHero.bPause = true;
	}
	
	public void resume()
	{
		CHero.bPause = false;
	}

        /// <summary>
        /// Position of the last spawn; Vector3.zero before any spawn.
        /// </summary>
        public Vector3 getHeroSpawnPos()
        {
            return vPos;
        }
}
