/*
 * Runs one destructible scene decoration through the states normal, collapse and destroyed. Life
 * is lowered through addLife, and a brief flash shows each hit. When life reaches zero, the
 * decoration collapses: it shakes and plays an explosion for fDelayDestroy seconds. After that it
 * swaps to its ruined model and records the destruction in the profile. A spawner decoration then
 * releases waves of enemies, using values given to init. After the last wave, or once the mission
 * is complete, it rebuilds itself and returns to normal. The static bPause freezes every instance.
 */
using UnityEngine;
using System.Collections;

public class CDecoration : MonoBehaviour {
	public enum DECORATION_STATE {	STATE_NORMAL,
									STATE_COLLAPSE, 
									STATE_DESTROYED,
									STATE_MAX };
	public enum DECORATION_TYPE {	TYPE_EGG,
									TYPE_MONEY,
									TYPE_MAX };
	/// <summary>
	/// Shared by all instances; each instance copies changes into _bPause in Update.
	/// </summary>
	public static bool	bPause;
	public bool			bBigDecoration;
	public bool			bIgnoreCollisionDestroyed;
	public int			iMaxLife;
	public float		fDelayDestroy;
	public bool			bCollapseCordY;
	public GameObject	goParticleExplosion;
	public AudioClip	acDecoration;
	public Material []	NormalMaterials;
	[HideInInspector]
	public Bounds		collisionBox;
	
	private int			_iCurrentLife;
	private float		_fDelayDestroy;
	private bool		_bDestroyed;
	private float		_fDamageTime;
	private bool		_bPause;
	private Vector3		_vPosOrig;
	private Vector3		_vPos;
	private Vector3		_vScale;
	private float		_fCurrentTime;
	private GameObject	_goNormal;
	private GameObject	_goRuin;
	private DECORATION_STATE			_state;
	private Renderer	_currentRenderer;
	private Color		_auxColor;
	private CSoundManager _hSoundManager;
	private CProfile	_hProfile;
	private Animation	_anim;
	private string		animationN;
	private CAlphaMaterialDecoration	hAlpha;
	private bool		bHasAlpha;
	
	//Decoration enemyTower
	public bool spawner;
	[SerializeField]public CLevelManager.STRENEMYCONFIG	_configEnemy;
	private GameObject	_spawned;
	private bool		_bSpawned;
	protected CDataManager			_dataManager;
	
	private float		_timeBetweenWaves;
	private float		_cadenceNpc;
	private int			_numNpcs;
	private int			_numWaves;
	private CLevelManager.STRDECORATIONCONFIG	_config;

	public DECORATION_TYPE decorationType;
	private DECORATION_TYPE _decorationType;
	private CEnemyManager.ENEMY_TYPE _enemyType;

	void Awake () 
	{
		CGameManager.instanceLevelManager( ).addDecoration( this );
		_hSoundManager = CGameManager.instanceSoundManager();
		
		_bDestroyed = false;
		_vPos = _vPosOrig = transform.position;
		_fDamageTime = 0.0f;
		_fCurrentTime = 0.0f;
		
		
		// Any child with CAlphaMaterialDecoration enables the see-through handling in damager.
		for(int i = 0; i < transform.childCount; i++)
		{
			
			if(transform.GetChild(i).GetComponent<CAlphaMaterialDecoration>())
			{
				hAlpha = transform.GetChild(i).GetComponent<CAlphaMaterialDecoration>();
				bHasAlpha = true;
			}
			
			if(transform.GetChild(i).CompareTag("decoration"))
				_goNormal = gameObject.transform.GetChild(i).gameObject;
			else if(transform.GetChild(i).CompareTag("decorationRuin"))
				_goRuin = gameObject.transform.GetChild(i).gameObject;
		}
		_currentRenderer = _goNormal.renderer;
		
		if(goParticleExplosion)
		{
			goParticleExplosion = (GameObject)Instantiate( goParticleExplosion );
			goParticleExplosion.SetActive( false );
		}
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		// Life scales with the hero's level; for example, iMaxLife 10 at hero level 3 gives 30.
		_iCurrentLife = iMaxLife * _hProfile.getLevelHero((int)_hProfile.getType());
		_state = DECORATION_STATE.STATE_NORMAL;
		collisionBox = gameObject.GetComponent<Collider>().bounds;
		
		if(spawner){
			_bSpawned = false;
			}
    }
	
	/// <summary>
	/// Must be called before the decoration is destroyed, or a spawner has no waves to run.
	/// </summary>
	public void init(CLevelManager.STRDECORATIONCONFIG decorationConfig){
		_bSpawned = false;
		_config = decorationConfig;
		_timeBetweenWaves = decorationConfig.timeBetweenWaves;
		_cadenceNpc = decorationConfig.cadenceNpc;
		_numNpcs = decorationConfig.numNpcs;
		_numWaves = decorationConfig.numWaves;
		_configEnemy = decorationConfig.enemyData;
		_decorationType = (DECORATION_TYPE)decorationConfig.decorationType;
		_enemyType = (CEnemyManager.ENEMY_TYPE)decorationConfig.enemyType;

		
		
	}

	public void	reset()
	{
		_iCurrentLife	= iMaxLife * _hProfile.getLevelHero((int)_hProfile.getType());
		_fDamageTime	= 0.0f;
		_fCurrentTime	= 0.0f;
		
		if( goParticleExplosion )
		{
			CUtil.stopParticles( goParticleExplosion , false);
		}
		setState( DECORATION_STATE.STATE_NORMAL );
	}

	void Update ()
	{
		// Pausing is edge-triggered, so _pause and _resume run only when the shared flag changes.
		if(bPause != _bPause)
		{
			if(bPause)
				_pause();
			else
				_resume();
		}
		
		if(_bPause)
			return;
		
		_fCurrentTime += Time.deltaTime;
			
		switch( _state )
		{
		case DECORATION_STATE.STATE_NORMAL :				
			break;

		case DECORATION_STATE.STATE_COLLAPSE :

            _fDelayDestroy -= Time.deltaTime;
				
            // Shakes x by up to ±0.1 around the original position, but moves the object only when
            // bCollapseCordY is set; destroy later restores _vPosOrig.
            _vPos.x = _vPosOrig.x + Random.Range( -0.1f, 0.1f );
			
			if( bCollapseCordY )
				transform.position = _vPos;

             if( _fDelayDestroy < 0.0f )
             		 setState( DECORATION_STATE.STATE_DESTROYED );

			break;
			
		case DECORATION_STATE.STATE_DESTROYED :
			
			// _bSpawned makes the spawn chain start once per destruction; setState(NORMAL) clears
			// it again. With _numWaves 0 nothing spawns and the decoration stays ruined.
			if(spawner && !_bSpawned){
				Debug.Log("BSPAWNED"+_numWaves);
				_bSpawned=true;

				if(_numWaves !=0){
            		StartCoroutine(instanceSpawn(1, _numWaves - 1));
					}
				}
			break;

		}
    }
	
	IEnumerator instanceSpawnCadence(float wait)
	{
		// Spawns one enemy of the configured type, placed one unit toward negative z from the
		// decoration.
		yield return new WaitForSeconds(wait);
		
		CGameManager.instanceEnemyManager().spawnEnemyDecoration(_enemyType
		, transform.position+new Vector3(0,0,-1) , _configEnemy);
	}
	
	/// <summary>
	/// Runs one wave, then schedules itself with n-1, so n counts the waves still to come. For
	/// example, _numWaves 3 gives n = 2, 1, 0, which is three waves. Enemies in a wave arrive at
	/// _cadenceNpc × 1, 2, 3…; with cadence 0.5 and 3 NPCs, that is 0.5, 1.0 and 1.5 s.
	/// </summary>
	IEnumerator instanceSpawn(float wait, int n){
		
		yield return new WaitForSeconds(wait);
		// The first wait counts down even during a pause; only the step after it is held back
		// while the game is paused.
		while(bPause){
			yield return null;
		}
		
		Debug.Log(CGameManager.instanceLevelManager().getState());
		if(CGameManager.instanceLevelManager().getState() == CLevelManager.STATES.STATE_COMPLETE_MISSION)
		{
			reconstruct();
		}
		else 
		{ 
		Debug.Log(n);
		for (int i=0; i<_numNpcs; i++) {
			StartCoroutine(instanceSpawnCadence(_cadenceNpc*(i+1)));
			}
		
		if (n==0)  //fin de bucle
		{
			reconstruct();
		}
		else //bucle
		{

		int n2=n-1;
		StartCoroutine(instanceSpawn(_timeBetweenWaves, n2));
		}
		}
	}

    /// <summary>
    /// Damage is added to life unchanged, so a hit must pass a negative value to lower life.
    /// </summary>
    public bool onDamage(int iDamage, GameObject goOther = null)
    {
		return addLife( iDamage );
    }

	/// <summary>
	/// Returns true only for the hit that takes life to zero or below. Once life is at zero,
	/// further calls do nothing and return false.
	/// </summary>
	public bool addLife( int iLife )
	{
		if( _iCurrentLife <= 0 )
			return false;

        _fDamageTime = _iCurrentLife + iLife;

        _iCurrentLife += iLife;
		
       for (int i=0; i<_currentRenderer.materials.Length; i++) {
			// Sets _Intensity to 1.6 for the hit flash; damager undoes it 0.1 s later.
			_currentRenderer.materials[i].SetFloat("_Intensity",1.6f);
		}
        StartCoroutine( damager() );
		
		if( _iCurrentLife <= 0.0f )
		{
			setState( DECORATION_STATE.STATE_COLLAPSE );

			AudioSource.PlayClipAtPoint(acDecoration, transform.position, _hProfile.getSoundVol());
			return true;
		}
		return false;
	}
	
	public	IEnumerator	damager()
	{
        // Wait for a while so we're able to see the flash.
		
        yield return new WaitForSeconds(0.1f);
		
		 // While the hero is inside, the see-through materials are kept and only the intensity is
		 // reset. Otherwise the whole normal material set is put back.
		 if(bHasAlpha && hAlpha.bInside)
		{
			for (int i=0; i<_currentRenderer.materials.Length; i++) {
				_currentRenderer.materials[i].SetFloat("_Intensity",1.0f);
			}
		}
		else 
		_currentRenderer.materials = NormalMaterials;
		
	}

	public void	destroy()
	{
		_goNormal.SetActive( false );
		_goRuin.SetActive(true);
		// Undoes any collapse shake before the ruined model is shown.
		transform.position = _vPosOrig;
		
		_bDestroyed = true;
	}
	
	public void	reconstruct()
	{
		_goNormal.SetActive( true );
		_goRuin.SetActive(false);
		transform.position = _vPosOrig;
		
		// reset sets the state to NORMAL, which clears _bSpawned and _bDestroyed so the decoration
		// can be destroyed again.
		reset();
	}

	public void	setState( DECORATION_STATE state )
	{
		_state = state;

		switch( state )
		{
		case DECORATION_STATE.STATE_NORMAL :
				_bSpawned = false;
                _bDestroyed = false;
			break;
		
		case DECORATION_STATE.STATE_COLLAPSE :
			
			_fDelayDestroy = fDelayDestroy;
			
			if( goParticleExplosion )
			{
				CUtil.playParticles( goParticleExplosion, _vPosOrig );
			}
			break;
			
		case DECORATION_STATE.STATE_DESTROYED :
			_hProfile.addDecorationDestroy( (int)_hProfile.getType() );
			destroy();
			break;
		}				
	}
	
	public	bool	isDestroyed()
	{
		return _bDestroyed;
	}
	
	void	_pause()
	{
		_bPause = true;
	}
	
	void	_resume()
	{
		_bPause = false;
	}
}
