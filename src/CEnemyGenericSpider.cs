/*
 * Runs one pooled enemy: it spawns with a random size and skin, chases or walks through a behavior
 * object, and charges at its target in a hopping arc. Some types also fire pooled bullets. It
 * reacts to freeze, flame and lightning timers, and on death plays an animation or a fat-zombie
 * explosion, rolls a coin or ammo drop and deactivates itself for reuse. Awake caches managers and
 * builds pools. After that, setType must come before setConfig, because the attack factory reads
 * getType, and setConfig must come before Update, because it creates behavior. Shared flags
 * (_state, _bFrozen, _binFlames, _bPause) and the _statusEffect timers tie Update, setState and
 * the coroutines together.
 */
using UnityEngine;
using System.Collections;
using System;

public class CEnemyGenericSpider: CEnemy
{

    #region properties
	public bool bFindTarget;
    public GameObject goSpawnParticles;
	public GameObject goRedDeathParticles;
	public GameObject goGreenDeathParticles;
	/// <summary>
	/// Instance made in Awake from either the red or the green prefab, depending on the profile's
	/// blood setting; it plays at the body's position on ST_EXPLODE.
	/// </summary>
	private GameObject goSelectedDeathParticles;
	/// <summary>
	/// AssignMaterials picks an entry with a random number modulo this array's length, so the array
	/// must not be empty: integer modulo by zero throws.
	/// </summary>
	public Material[] mSkinMaterials;
	/// <summary>
	/// Base mass, put back by defreeze and OnCollisionExit after freeze raises it to 1000.
	/// </summary>
	public float fMass;
	private int randMaterial;

	[System.NonSerialized]	public CBehavior behavior;
    [System.NonSerialized]	public CAttack attack;
	/// <summary>
	/// Lower and upper bounds of the random amount added to every scale axis when the enemy enters
	/// ST_BORN_TO_KILL.
	/// </summary>
	[System.NonSerialized]	public float scaleIndex;
	[System.NonSerialized]	public float scaleIndexB;
	[System.NonSerialized]	public Vector3 vDir;
	[System.NonSerialized]	public float fCurrentMoveSpeed;
	[System.NonSerialized]	public float fRotationSpeed;
	[System.NonSerialized]	public float fNextAttackTime;
	[System.NonSerialized]	public string sCurrentAnimation;
	[System.NonSerialized]	public float fAnimationTime;
	[System.NonSerialized]	public CLevelManager levelManager;
	[System.NonSerialized]	public CHeroManager heroManager;
	[System.NonSerialized]	public CEnemyManager enemyManager;
	[System.NonSerialized]	public Animation animation;
	[System.NonSerialized]	public CEventManager eventManager;
	[System.NonSerialized]	public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	[System.NonSerialized]	public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	[System.NonSerialized]	public bool bChangeZone;
	[System.NonSerialized]	public float fBetweenAttackTime;
	[System.NonSerialized]	public bool bDebug;
	[System.NonSerialized]	public CSpawnZone hZone ;

	/// <summary>
	/// Update runs no behavior or state logic while the target is farther than this.
	/// </summary>
	public float fIADistance;

	/// <summary>
	/// One countdown per status effect, indexed by the effect enum's integer value; _preUpdate
	/// lowers every slot each unpaused frame, and a value above zero means active.
	/// </summary>
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;
	private SteeringAgentComponent hSteering;
	private bool _bPause;
	private CEnemyManager.ENEMY_TYPE _type;
	private CEnemyManager.ENEMY_STATE _state;
	private int _iCurrentLife;
	private int _iMaxLife;
	private bool _bAnimStopped;
	private CSoundManager _hSoundManager;
	private float _fTimeBetweenShots;
	
	private Vector3 _vTarget;
	public float _fBulletSpeed;
	public GameObject _goBullet;
	/// <summary>
	/// Local scale captured in Awake; reset restores it so the random growth added at spawn does
	/// not pile up across reuses.
	/// </summary>
	private Vector3 _initialTransform;
	/// <summary>
	/// Fixed pool of ten bullets; shoot uses the first inactive one, and when all ten are active no
	/// bullet fires but the cooldown still restarts.
	/// </summary>
	private GameObject[] _goBullets = new GameObject[10];
    private GameObject goTarget;
    /// <summary>
    /// Minimum target distance for shooting: _updateShoot returns early when the target is closer
    /// than this.
    /// </summary>
    private float _fRadiusShootAttack = 10f;
    private float _fAngleMax = 180f;
    private CItemManager _hItemManager;
	private CProfile _hProfile;
	private float _fFactor;
	private CGameManager _gameManager;
	private GameObject _explosion;
	private GameObject _goExplosionParticles;
	private bool _bFrozen;
	/// <summary>
	/// True from the start of a charge hop until returnCharge runs; a hero collision while it is
	/// true triggers one attack and clears it.
	/// </summary>
	private bool _charging;
	/// <summary>
	/// True while waitAnimasion runs, which keeps _preUpdate from releasing a fat zombie
	/// mid-explosion.
	/// </summary>
	private bool _bWaitingAnimasion;

	[System.NonSerialized] public float _fDamageRadiusFat;
	[System.NonSerialized] public float _fDamageDurationFat;

	private Renderer enemyRenderer;
	/// <summary>
	/// Material colour captured in Awake, put back after each hit flash in damager.
	/// </summary>
	private Color32 _colorShine;
		
	#endregion
	
	#region CHARGE

	public Camera cam
	{
		get 
		{
			return _cam;
		}
		set
		{
			_cam = value;
		}
	}

	private Camera _cam;
	/// <summary>
	/// One-shot flags for the outbound and return phases of a charge; each phase re-arms the other.
	/// </summary>
	private bool _first;
	private float _startTime;
	private float _journeyLength;
	private Vector3 _position;
	private Vector3 _targetpos;
	private bool _first2;
	private float _startTime2;
	public GameObject explosionCharge;
	private GameObject chargeEffect;
	public float radiusExplosion;
	/// <summary>
	/// Toggled by each returnCharge call: false during the outbound hop, true during the pause that
	/// follows it.
	/// </summary>
	private bool bReturnCharge;
	/// <summary>
	/// Length of the outbound hop in seconds; it is also the divisor that turns elapsed time into
	/// the 0..1 lerp fraction.
	/// </summary>
	public float chargeTime;
	private GameObject _targetAux;
	public float distanceJump;
	/// <summary>
	/// Stays false until activeAttack has waited timeFirstStop, so LogicCharge does nothing during
	/// the wind-up.
	/// </summary>
	private bool bAttack;
	public float timeFirstStop;
	public float timeSecondStop;
	/// <summary>
	/// Height added at the middle of the hop, where the sine of π·fraction peaks at 1.
	/// </summary>
	public float hopHeight;


	#endregion
	#region Events functions
	private void Awake()
	{
		// Burn tick timer starts from the inherited ratio; Update counts it down while in flames.
		timeBurn = ratioSecsBurn;

		// Needs a camera tagged MainCamera, and below, scene objects named Profile and Managers; a
		// missing one makes the chained call throw.
		GameObject mainCameraAux = GameObject.FindWithTag("MainCamera");
		cam = mainCameraAux.GetComponent<Camera>();
		levelManager = CGameManager.instanceLevelManager();
        heroManager = CGameManager.instanceHeroManager();
        enemyManager = CGameManager.instanceEnemyManager();
		eventManager = CGameManager.instanceEventManager();
        _hSoundManager = CGameManager.instanceSoundManager();
        _hItemManager = CGameManager.instanceItemManager();
        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		hSteering = GetComponent<SteeringAgentComponent>();
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		rigidbody.mass = fMass;
        // initialize bullets
        for (int i = 0; i < _goBullets.Length; ++i)
        {
            // Bullets are separate scene objects created at the enemy's position and kept inactive
            // until shoot uses them.
            _goBullets[i] = (GameObject)Instantiate(_goBullet, transform.position, Quaternion.Euler(Vector3.zero));
            _goBullets[i].SetActive(false);
        }

		// Allow initialization in reset
        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[12];
		_bAnimStopped = false;
		
        animation = ((Component)gameObject.transform).GetComponent<Animation>();

        // Replaces the prefab reference with a private inactive instance, so each enemy owns its
        // spawn particles.
        goSpawnParticles = (GameObject)Instantiate(goSpawnParticles);
        goSpawnParticles.SetActive(false);

		if(_hProfile.getBloodColor())
		{
            goSelectedDeathParticles = (GameObject)Instantiate(goRedDeathParticles);
		}
		else
		{
            goSelectedDeathParticles = (GameObject)Instantiate(goGreenDeathParticles);
		}
		goSelectedDeathParticles.SetActive(false);

		// Only a clone with this exact name gets _explosion and _goExplosionParticles; code
		// touching them is guarded by the fat-zombie type or runs only on that path.
		if(transform.name == "P_FatZombie(Clone)")
		{
			_explosion = (GameObject)Instantiate(transform.FindChild("FatZombieExplosion").gameObject);
			// The explosion copy takes the body's material, so it shows the same skin.
			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material = transform.FindChild("CH_FatZombie").renderer.material;	
			_explosion.SetActive(false);

			_goExplosionParticles = (GameObject)Instantiate(transform.FindChild("BlastBombExplosion").gameObject);
			_goExplosionParticles.SetActive(false);
		}

		_initialTransform = transform.localScale;

		bFindTarget = true;
		// The first renderer found among the children; every tint, flash and effect colour below
		// is applied to its material.
		enemyRenderer = GetComponentInChildren<Renderer>();
		_colorShine = (Color32)enemyRenderer.material.color;
		_bLightened = false;
	}

    void Start()
    {
		// Instantiate LifeBarManager
		if(lifeBarManagerPrefab != null) 
		{
			// The life bar is a separate object, created once and bound to this enemy through
			// Init.
			GameObject go = (GameObject)Instantiate(lifeBarManagerPrefab.gameObject);
			lifeBarManager = go.GetComponent<LifeBarManager>();
			if(lifeBarManager != null) {
				lifeBarManager.Init(gameObject);
			}
		}
    }
    #endregion

    #region Enemy Reset
    /// <summary>
    /// Returns the enemy to ST_NULL and TYPE_MAX, so the caller must again call setType, setConfig
    /// and setState before it acts; it also rerolls the skin and turns the collider off.
    /// </summary>
    public override void reset()
    {
        transform.localScale = _initialTransform;
		// Only a fat zombie has an _explosion instance to hide.
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
		{
			_explosion.SetActive(false);
		}
        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_bAnimStopped = false;
		_bPause = false;
		bFindTarget = true;
		AssignMaterials();
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		_colliderOff();
		// Re-arms both charge phases so the next attack starts a fresh hop.
		_first = true;
		_first2 = true;
	}
    #endregion

    #region Enemy GESTION
    /// <summary>
    /// Runs at the top of every Update: it releases a dying enemy once its death visuals end,
    /// counts down all effect timers, and lifts freeze or flames when their time runs out. While
    /// either has time left it returns before the animation resume at the end.
    /// </summary>
    protected void _preUpdate()
    {
		if(_bPause)
		{
			return;
		}
		if(_state == CEnemyManager.ENEMY_STATE.ST_EXPLODE)
		{
			// Release once the death animations have stopped. With a DeadB clip, neither Dead nor
			// DeadB may still be playing; without one, Dead must have stopped. A fat zombie
			// releases as soon as waitAnimasion has cleared its flag.
			if(((bool)animation["DeadB"] && (!animation.IsPlaying("DeadB")) && (!animation.IsPlaying("Dead"))) || ((!animation["DeadB"] && (!animation.IsPlaying("Dead"))) || (!_bWaitingAnimasion && _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)))
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}

			return;
		}

		// All twelve slots tick, so inactive ones just go further below zero, which
		// isStatusEffectActivate still reads as inactive.
		for(int i = 0; i < 12; ++i)
		{
			_statusEffect[i].fCurrentTime -= Time.deltaTime;
		}

		if(_bFrozen)
		{
			if(_statusEffect[6].fCurrentTime <= 0)
			{
				defreeze();
			}
			else
			{
				// While still frozen, the early return keeps the animation stopped by
				// addStatusEffect from restarting.
				return;
			}
		}
		if(_binFlames)
		{
			if(_statusEffect[7].fCurrentTime <= 0)
			{
				deflame();
			}
			else
			{
				return;
			}
		}

        if (_bAnimStopped)
        {
			// Restarts the animation stopped by a freeze at the time saved when it stopped.
			playAnimation(sCurrentAnimation, fAnimationTime);
            _bAnimStopped = false;
        }
    }
#endregion

    // Update is called once per frame
    void Update()
    {
        // Runs even while paused, since it checks _bPause itself; the global pause sync below
        // therefore takes effect from the next frame's _preUpdate.
        _preUpdate();

        // Follows the global CEnemy.bPause flag, calling pause or resume only when it differs from
        // this enemy's own flag.
        if (CEnemy.bPause != _bPause)
        {
			if (CEnemy.bPause)
			{
				pause();
			}
			else
			{
				resume();
			}
        }
		if(_bPause)
		{
			return;
		}

		if(_binFlames)
		{
			// Burn damage ticks about once a second. For example, once timeBurn drops below 0,
			// damageBurn is applied as negative life and the timer restarts at 1.
			if(timeBurn < 0)
			{
				timeBurn = 1f;
				onDamage(-damageBurn, null);
			}
			else
			{
				timeBurn -= Time.deltaTime;
			}
		}
		else
		{
			// Outside flames the timer is held at 1, so a new ignition waits about a second before
			// its first tick.
			timeBurn = 1f;
		}
		// The shot cooldown counts down only in live states, not during spawn, death or release.
		if ((_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL) && (_state != CEnemyManager.ENEMY_STATE.ST_RELEASE) && (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE))
		{
            _fTimeBetweenShots -= Time.deltaTime;
			if (_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
			{
				if ((_fTimeBetweenShots <= 0) && (!CEnemy.bPause) && (!_bFrozen) && (!CEnemy.bPauseWave))
				{
					_updateShoot();
				}
			}
		}

		// Looks for a new target when there is none, when one was requested through changeTarget
		// or reset, or when the current target has been deactivated.
		if(goTarget == null || bFindTarget ||
			(goTarget != null && !goTarget.activeInHierarchy))
		{
			goTarget = levelManager.getTarget(false, false, gameObject.transform.position);
			bFindTarget = false;
        }

		if ((goTarget) && (Vector3.Distance(goTarget.transform.position, transform.position) <= fIADistance))
		{
			behavior.initUpdate();
			switch (_state)
			{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				if (!_bPause)
				{
					behavior.updateBornToKill();
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_CHASE:
				// Only walk if enemy not frozen
				if (!_bFrozen && !_bPause)
				{
					behavior.updateChase(goTarget);
				}
				// Life can reach zero without die having set ST_EXPLODE, so chase and attack
				// states check it each frame.
				if(_iCurrentLife <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_WALK:
				if (!_bFrozen && !_bPause)
				{
					behavior.updateWalk(goTarget);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_LAUGH:
				if (!_bFrozen && !_bPause)
				{
					behavior.updateIdle(goTarget);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				if(_iCurrentLife <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				// Fat zombies never run the charge hop.
				if (!_bFrozen && !_bPause && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
				{
					LogicCharge();
				}


				break;
			}
		}


    }

	/// <summary>
	/// Moves the enemy through a charge attack. In the outbound phase it aims a point distanceJump
	/// along the line to the target, schedules returnCharge after chargeTime and moves along a sine
	/// arc each frame. In the return phase it schedules a second returnCharge after timeSecondStop,
	/// which ends in ST_WALK. Full sequence: makeAttack, a wait of timeFirstStop, the hop, the
	/// pause, then walk.
	/// </summary>
	private void LogicCharge()
	{

		if(bAttack)
		{
			if(bReturnCharge)
			{
				if(_first2)
				{
				// Return phase: runs once, arms the outbound flag for the next attack and waits
				// timeSecondStop.
				_startTime2 = Time.time;
				_first2 = false;
				_first = true;
					StartCoroutine(returnCharge(timeSecondStop));

				}
			}
			else
			{
				if(_first)
				{
					_charging = true;
					_position = gameObject.transform.position;
					Vector3 dif = goTarget.transform.position - gameObject.transform.position;
					float mag = dif.magnitude;
					Vector3 direction = dif / mag;
					// The landing point is fixed when the hop starts, so the enemy does not follow
					// the target in mid-air.
					_targetpos = gameObject.transform.position + direction * distanceJump;
					_journeyLength = Vector3.Distance(_position, _targetpos);
					_startTime = Time.time;
					_first = false;
					_first2 = true;

					StartCoroutine(returnCharge(chargeTime));
				}
				if(goTarget != null)
				{
					// Elapsed seconds, not distance. With chargeTime 0.5, at 0.25 s the fraction
					// is 0.5: halfway along and at full hopHeight.
					float distCovered = (Time.time - _startTime);
					float fracJourney = distCovered / chargeTime;
					_colliderOn();
					float objHeight = Mathf.Sin(Mathf.PI * fracJourney) * hopHeight;
					// Past fraction 1 the sine turns negative, and the height is then replaced by
					// the start y; Vector3.Lerp clamps the fraction, holding the horizontal
					// position at _targetpos.
					if(objHeight < 0)
					{
						objHeight = _position.y;
					}
					rigidbody.MovePosition(Vector3.Lerp(_position, _targetpos, fracJourney) + Vector3.up * objHeight);
				}
			}
		}


	}

	/// <summary>
	/// Ends one charge phase after waitTime. The first call flips to the return phase; the second
	/// flips back, removes any charge effect and moves to ST_EXPLODE if life is gone, else to
	/// ST_WALK unless frozen, paused or a fat zombie.
	/// </summary>
	private IEnumerator returnCharge(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		bReturnCharge = !bReturnCharge;
		_charging = false;
		if(!bReturnCharge)
		{
			if(chargeEffect != null)
			{
				Destroy(chargeEffect);
			}
			if(_iCurrentLife <= 0)
			{
				setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
			}
			else if (!_bFrozen && !_bPause && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
			{
				setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			}
		}
	}

	#region Navigation
	// Pueden ser obstaculos u otras cosas que no sean destino:
	private void OnNavigationRequestSucceeded()
	{
		// Navigation results are forwarded to the behavior, which decides the next state.
		behavior.navigationArrive();
	}

	private void OnPathRequestCantReach()
	{
		behavior.navigationCantReach();
	}
	
	private void OnNavigationRequestFailed()
	{
		behavior.navigationFailed();
	}
	
	/// <summary>
	/// These results are received but not acted on.
	/// </summary>
	private void OnPathRequestFailed()
	{
	}
	
	private void OnPathRequestSucceeded()
	{
	}
	
	private void OnSteeringRequestSucceeded()
	{
	}
	#endregion

	#region Animations
	/// <summary>
	/// Starts a charge attack on target. It re-arms both phases, clears bAttack and enters
	/// ST_ATTACK1, which locks the rigidbody and enables the collider. After timeFirstStop,
	/// activeAttack sets bAttack and plays Attack1, letting LogicCharge start the hop.
	/// </summary>
	public void makeAttack(GameObject target)    
	{
        // The wait before the next attack comes from the config; it is read here, not counted down
        // in this class.
        fNextAttackTime = strEnemyConfig.fBetweenAttackTime;
		_targetAux = target;
		_first = true;
		_first2 = true;
		bReturnCharge = false;
		bAttack = false;
		setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
		rigidbody.velocity = Vector3.zero;
		StartCoroutine(activeAttack(timeFirstStop));
	}

	private IEnumerator activeAttack(float timeFirstStop)
	{
		yield return new WaitForSeconds(timeFirstStop);

		bAttack = true;
		playAnimation("Attack1");
	}

    public void specialAttack(GameObject target)
    {
		// Delegates to the attack object created by setConfig, so setConfig must run first.
		attack.makeSpecialAttack(target);
    }
	#endregion

	private void _colliderOn()
	{
        gameObject.collider.enabled = true;
	}
	private void _colliderOff()
	{
        gameObject.collider.enabled = false;
	}

    #region Enemy State
    /// <summary>
    /// Stores the new state first, then applies its one-time side effects. Per-frame logic for each
    /// state lives in Update and the behavior.
    /// </summary>
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        _state = state;
        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
			// Random growth added to every axis. For example, with scale (1,1,1) and a = 0.2, the
			// new scale is (1.2,1.2,1.2).
			float a = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
			transform.localScale = new Vector3(transform.localScale.x + a, transform.localScale.y + a, transform.localScale.z + a);
				if (_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
				{
					// Bullets of shooting types are resized to match the grown body.
					foreach (GameObject bullet in _goBullets)
					{
						bullet.transform.localScale = transform.localScale;
					}
				}
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
				_bLightened = false;
				// The collider stays off during the spawn animation; the following states turn it
				// on.
				_colliderOff();
                CUtil.playParticles(goSpawnParticles, gameObject.transform.position);
                playAnimation("Spawn", 0);
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				_colliderOn();
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				_colliderOn();
                playAnimation("Attack1");
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                _colliderOn();
				playAnimation("Attack1");
                break;
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				hSteering.newVelocity = Vector3.zero;
				// Non-fat enemies play a death clip and sound; fat zombies run waitAnimasion
				// instead.
				if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
				{
					if((bool)animation["DeadB"])
					{
						int randomAnim = UnityEngine.Random.Range(0, 100);
						// Range(0,100) gives 0..99, so each death clip has a 50 of 100 chance.
						if ((randomAnim % 2) == 0)
                        	playAnimation("DeadB");
						else
							playAnimation("Dead");
					}
					else
					{
						playAnimation("Dead");
					}
					_hSoundManager.playSound(CSoundManager.SOUND.SND_ENEMY_DEATH, transform.position, _hProfile.getSoundVol());
				}
				else
				{
					if(gameObject.activeInHierarchy)
					{
						// Unity cannot start a coroutine on an inactive object, so an inactive fat
						// zombie skips straight to release.
						StartCoroutine("waitAnimasion");
					}
					else
					{
						setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
					}
				}
				_colliderOff();
                behavior.stopNavigation();
                CUtil.playParticles(goSelectedDeathParticles, gameObject.transform.position);
                break;
            case CEnemyManager.ENEMY_STATE.ST_CHASE:
				rigidbody.constraints =  RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
				_colliderOn();
                break;
            case CEnemyManager.ENEMY_STATE.ST_WALK:
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
				_colliderOn();
				// Reads goTarget, so a target must be set before entering ST_WALK. Within 3 units
				// the plain Walk clip is always used.
				if(Vector3.Distance(transform.position, goTarget.transform.position) <= 3.0f)
				{
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				}
				else if(!((bool)animation["WalkB"]))
				{
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				}
				else
				{
					// When a WalkB clip exists and the target is farther than 3 units, the two
					// walk clips are picked 50/50.
					int randomAnim = UnityEngine.Random.Range(0, 100);
					if ((randomAnim % 2) == 0)
					{
						animation["Walk"].wrapMode = WrapMode.Loop;
						playAnimation("Walk");
					}
					else
					{
						animation["WalkB"].wrapMode = WrapMode.Loop;
						playAnimation("WalkB");
					}
				}
                break;
            case CEnemyManager.ENEMY_STATE.ST_LAUGH:
	            _colliderOn();
                playAnimation("Idle");
                break;
            case CEnemyManager.ENEMY_STATE.ST_RELEASE:
				// Clears any burn or freeze tint and physics before the object is pooled.
				if(_binFlames)
				{
					deflame();
				}
				if(_bFrozen)
				{
					defreeze();
				}
				if(hZone)
				{
					hZone.enemyDead(_type);
				}
				#region Reward
				CLevelManager.STRREWARDCONFIG[] strRewardConfig = levelManager.getRewardConf();
                // One roll in the 0..99 range decides the drop. For example, with coin chance 30
                // and ammo chance 10: a roll of 5 gives a coin or ammo on a coin flip, 20 gives a
                // coin and 50 gives nothing. Ammo alone drops only when the roll is at or above
                // the coin chance but below the ammo chance.
                float random = UnityEngine.Random.Range(0f, 99f);
                //Coin
                if (random < strRewardConfig[0].fChance)
                {
                    if (random < strRewardConfig[1].fChance)
                    {
                        //Random - Coin / Ammo
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strRewardConfig[0], transform.position);
                        }
                        else
                        {
							// When CProfile.getAmmo() returns -1, no ammo drops and that branch
							// gives nothing.
							if(CProfile.getAmmo() != -1)
							{
                                _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_AMMO, strRewardConfig[1], transform.position);
							}
                        }
                    }
                    else
                    {
                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strRewardConfig[0], transform.position);
                    }
                }
                else
                {
                    //Ammo
					if(CProfile.getAmmo() != -1)
					{
	                    if (random < strRewardConfig[1].fChance)
	                    {
	                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_AMMO, strRewardConfig[1], transform.position);
	                    }
					}
                }
                #endregion

				// A fat zombie is deactivated at the end of waitAnimasion instead.
				if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
				{
                	gameObject.SetActive(false);
				}
                break;
        }
    }
    #endregion

	public override bool onDamage(int iDamage, GameObject goOther=null)
	{
		// A frozen enemy dies from any hit: the damage becomes minus its whole current life. For
		// example, with 50 life, any hit calls addLife(-50).
		if(isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
		{
			return addLife(-_iCurrentLife);
		}
		return addLife(iDamage);
	}

    #region Life configuration

    /// <summary>
    /// Damage arrives as negative iLife. Life is not capped at max. The method returns true only
    /// for the change that drops life to zero or below, and an enemy already at zero returns false
    /// without another die. For example, 10 life and addLife(-15) gives -5, then die and true.
    /// </summary>
    public override bool addLife(int iLife)
    {
        if (_iCurrentLife <= 0)
        {
            return false;
        }
        _iCurrentLife += iLife;
		CalculateLife(_iMaxLife, _iCurrentLife);

		// Every change, healing included, starts a brief colour flash.
		StartCoroutine(damager());

        if (_iCurrentLife <= 0f)
        {
            die();
            return true;
        }
        return false;
    }

    public override bool isAlive()
    {
        return _iCurrentLife > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_NULL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE ;
    }
    
    public override void die()
    {
		// Grey tint with 0.7 intensity, the same values deflame and defreeze set; damager does not
		// restore the colour once isAlive is false.
		enemyRenderer.material.color = new Color32(130, 130, 130, 255);
		enemyRenderer.material.SetFloat("_Intensity", 0.7f);
		setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
    }
	#endregion

	#region Materials assign
	private void AssignMaterials()
    {
        for (int i=0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).tag == "matToChange")
            {
				#region Random material
				// Random.Range with ints gives 1..99. For example, 57 with four materials gives 57
				// % 4 = 1, so the child gets mSkinMaterials[1].
				randMaterial = UnityEngine.Random.Range(1, 100);
                switch (randMaterial % mSkinMaterials.Length)
                {
                    case 0:
                        transform.GetChild(i).renderer.material = mSkinMaterials[0];
                        break;
                    case 1:
                        transform.GetChild(i).renderer.material = mSkinMaterials[1];
                        break;
                    case 2:
                        transform.GetChild(i).renderer.material = mSkinMaterials[2];
                        break;
					case 3:
                        transform.GetChild(i).renderer.material = mSkinMaterials[3];
                        break;
                    default:
                        transform.GetChild(i).renderer.material = mSkinMaterials[1];
                        break;
                }
			#endregion
            }
        }
    }

    #endregion
    #region GET / SET
	public override CEnemyManager.ENEMY_STATE getState()
    {
        return _state;
    }

	public override CEnemyManager.ENEMY_TYPE getType()
    {
        return _type;
    }

	public override void setType(CEnemyManager.ENEMY_TYPE type)
    {
        _type = type;
    }

	/// <summary>
	/// Stores the config and scales life by mode. Survival multiplies by the profile factor.
	/// Campaign uses difficulty: with iLife 100, difficulty 0 gives 100, 1 gives 140 and 2 gives
	/// 200. In any other mode or difficulty, life keeps its previous values.
	/// </summary>
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        strEnemyConfig = strConf;

		if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife * _hProfile.getFactor());
		}
		else if (_gameManager.getMode() == CGameManager.MODES.MODE_CAMPAIGN)
		{
			if (_hProfile.getDifficulty() == 0)
			{
				_iMaxLife = _iCurrentLife = strEnemyConfig.iLife;
			}
			else if (_hProfile.getDifficulty() == 1)
			{
				_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife * 1.4f);
			}
			else if (_hProfile.getDifficulty() == 2)
			{
				_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife * 2f);
			}
		}
		// Copies the max to the inherited field used outside this class.
		iMaxLife = _iMaxLife;

		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		fRotationSpeed = strEnemyConfig.fRotationSpeed;
		fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
		scaleIndex = strEnemyConfig.fScaleIndex;
		scaleIndexB = strEnemyConfig.fScaleIndexB;
		#region CHANGE ZONE
		if (strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
		{
			bChangeZone = true;
		}
		else
		{
			bChangeZone = false;
		}
		#endregion
		// The behavior and attack objects exist only after this call; Update and specialAttack
		// depend on them.
		behavior = CBehaviorFactory.createBehavior(this, strConf.behavior, strEnemyConfig.behaviorNode);
        attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
	}
	#region method for tornado
	public void setMoveSpeed(float moveSpeed)
	{
		fCurrentMoveSpeed = moveSpeed;
	}

    /// <summary>
    /// Fat-zombie death. It shows the explosion copy at the body's position, tinted blue if frozen,
    /// and hides the body for 1.1 s. It then deactivates the enemy, re-shows the body renderer for
    /// reuse and restores the copy's grey tint.
    /// </summary>
    public IEnumerator waitAnimasion()
    {
        _bWaitingAnimasion = true;
		if(_bFrozen)
		{
			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.color = new Color32(0, 100, 255, 255);
			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.SetFloat("_Intensity", 0);
		}
        _explosion.transform.position = transform.position;
		_explosion.SetActive(true);
		transform.FindChild("CH_FatZombie").renderer.enabled = false;
		yield return new WaitForSeconds(1.1f);
		_explosion.SetActive(false);
		gameObject.SetActive(false);
		transform.FindChild("CH_FatZombie").renderer.enabled = true;
		_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.color = new Color32(130, 130, 130, 255);
		_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.SetFloat("_Intensity", 0.7f);
        _bWaitingAnimasion = false;
    }

	public void setRotationSpeed(float rotationSpeed)
	{
		fRotationSpeed = rotationSpeed;
	}
	#endregion
	#endregion

	#region Status effect

	/// <summary>
	/// Starts or restarts an effect's timer with fTime. Freeze also saves the animation time and
	/// stops the animation so _preUpdate can resume it; lightning takes effect only once until the
	/// next spawn clears _bLightened.
	/// </summary>
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		_statusEffect[(int)statusEffect].fCurrentTime = fTime; 
		switch(statusEffect)
		{
			case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
				fAnimationTime = animation[sCurrentAnimation].time;
				animation.Stop();
				_bAnimStopped = true;
				freeze();
				break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
                flame();
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE:
			if(!_bLightened)
			{
                lightningwave(); 
			}
				break;
		}
	}

    /// <summary>
    /// Black tint and bolt effect, with damage equal to the full max life; for example, max 80
    /// gives onDamage(-80), which kills from any life.
    /// </summary>
    private void lightningwave()
    {
		_bLightened = true;
		_hSoundManager.playSound(CSoundManager.SOUND.SND_BOLT, transform.position, _hProfile.getSoundVol());
		enemyRenderer.material.color = new Color32(0, 0, 0, 255);
		enemyRenderer.material.SetFloat("_Intensity", 0);
		lightningEffect.gameObject.SetActive(true);
		onDamage(-_iMaxLife);
		StartCoroutine(lightningwaveOff(0.3f));
    }

    private IEnumerator lightningwaveOff(float wait)
    {
        yield return new WaitForSeconds(wait);
        lightningEffect.gameObject.SetActive(false);
    }

    private void flame()
    {
        // The _binFlames flag drives burn ticks in Update and the orange hit flash in damager;
        // _preUpdate clears it when slot 7 runs out.
        enemyRenderer.material.color = new Color32(255, 0, 0, 255);
        enemyRenderer.material.SetFloat("_Intensity", 0);
       	fireEffect.gameObject.SetActive(true);
		_binFlames = true;
    }

    private void deflame()
    {
        enemyRenderer.material.color = new Color32(130, 130, 130, 255);
        enemyRenderer.material.SetFloat("_Intensity", 0.7f);
        fireEffect.gameObject.SetActive(false);
		// Zeroing the slot makes the effect read as inactive at once.
		_statusEffect[7].fCurrentTime = 0;
        _binFlames = false;
    }

    private	void freeze()
	{
        // Blue tint plus locked constraints, zero velocity and very high drag and mass keep a
        // frozen enemy in place even when pushed.
        enemyRenderer.material.color = new Color32(0, 100, 255, 255);
        enemyRenderer.material.SetFloat("_Intensity", 0);
        _bFrozen = true;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.velocity = Vector3.zero;
		rigidbody.drag = 1000;
		rigidbody.mass = 1000;
        // We must stop the navigation, ortherwise the enemy will never release the "ST_CHASE" state, and never wil become frozen.
		behavior.stopNavigation();
	}

	private void defreeze()
	{
        enemyRenderer.material.color = new Color32(130, 130, 130, 255);
        enemyRenderer.material.SetFloat("_Intensity", 0.7f);
		_bFrozen = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		// Zeroing slot 6 marks freeze as inactive, and velocity is handed back from the steering
		// agent so movement resumes.
		_statusEffect[6].fCurrentTime = 0;
		rigidbody.velocity = hSteering.getVelocity();
		rigidbody.mass = fMass;
		rigidbody.drag = 0;
	}

	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		// Active only while the timer is above zero.
		return !(_statusEffect[(int)statusEffect].fCurrentTime <= 0);
	}
	#endregion

	#region Pause/Resume

	/// <summary>
	/// Cross-fades over 0.2 s, then sets the clip's start time; the clip name is recorded so pause
	/// and freeze can save and restore its time.
	/// </summary>
	public void playAnimation(String anim, float fAnimationTime = 0)
	{
        animation.CrossFade(anim, 0.2f);
		animation[anim].time = fAnimationTime;
		sCurrentAnimation = anim;
	}
	/// <summary>
	/// Saves the current clip time and stops all motion; resume replays from that time.
	/// </summary>
	public override void pause()
	{
		_bPause = true;
		fAnimationTime = animation[sCurrentAnimation].time;
		animation.Stop();
        CUtil.pauseParticles(goSpawnParticles);
        CUtil.pauseParticles(goSelectedDeathParticles);
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	public override void resume()
	{
		_bPause = false;
		playAnimation(sCurrentAnimation, fAnimationTime);
		_bAnimStopped = false;
        CUtil.resumeParticles(goSpawnParticles);
        CUtil.resumeParticles(goSelectedDeathParticles);
		rigidbody.constraints =  RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
	}
	#endregion
	#region INTERFACES
	public override void setZone(CSpawnZone pZone)
	{
		hZone = pZone;
	}
	#endregion

    #region OTHER
	/// <summary>
	/// On any collision, scans a 2-unit sphere for objects tagged hero, keeping the last one found.
	/// A frozen enemy shatters and credits that hero with the kill; a charging enemy attacks once
	/// and ends its charge.
	/// </summary>
	private void OnCollisionEnter(Collision c)
	{
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2);

        int i = -1;
        for (int j = 0; j < hitColliders.Length; j++)
        {

            if (hitColliders[j].gameObject.tag == "hero")
            {
                i = j;
            }
        }
		if (i != -1)
		{
			if(_bFrozen)
			{
                addLife(-_iCurrentLife);
				hitColliders[i].gameObject.transform.GetComponent<CHero>().addEnemyKilled(1, transform, _iMaxLife);
			}
			else if(_charging)
			{
				attack.makeAttack(_targetAux);
				_charging = false;
			}
		}		
	}

    /// <summary>
    /// Leaving contact with another enemy restores normal drag and mass.
    /// </summary>
    private void OnCollisionExit(Collision c)
    {
        if (c.gameObject.layer == LayerMask.NameToLayer("EnemiesLayer")){
            rigidbody.drag = 0;
            rigidbody.mass = fMass;
        }
    }

	public override void changeTarget()
	{
		bFindTarget = true;
	}

	public string getCurrentAnimation()
    {
        return sCurrentAnimation;
    }
	#endregion

    #region BONE
    /// <summary>
    /// Fires only when the target is at least _fRadiusShootAttack away and the cooldown has run
    /// out. Direction is flattened to the ground plane before shooting.
    /// </summary>
    private void _updateShoot()
    {
        if (goTarget)
        {
            if (Vector3.Distance(goTarget.transform.position, transform.position) < _fRadiusShootAttack)
            {
                return;
            }
            if (_fTimeBetweenShots <= 0)
            {
                float xDif = goTarget.transform.position.x - transform.position.x;
                float zDif = goTarget.transform.position.z - transform.position.z;
                // Difference between the facing angle and the angle to the target, in radians; it
                // is squared before the comparison. For example, a target straight behind gives
                // about π, squared about 9.87.
                float xz = Mathf.Atan2(transform.forward.z, transform.forward.x) - Mathf.Atan2(zDif, xDif);
                if ((xz * xz) < _fAngleMax)
                {
                    _vTarget = goTarget.transform.position - transform.position;
                    _vTarget.y = 0;
                    _vTarget.Normalize();
                    shoot(transform.position, _vTarget);
                }
            }
        }
    }

	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2)
		{
			_hSoundManager.playSound(CSoundManager.SOUND.SND_SKELETON_SHOOT, transform.position, _hProfile.getSoundVol());
		}
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
		{
			_hSoundManager.playSound(CSoundManager.SOUND.SND_BAT_SHOOT, transform.position, _hProfile.getSoundVol());
		}
		// Uses the first inactive bullet, placed 1 unit above the enemy.
		for (int i = 0; i < _goBullets.Length; ++i)
		{
			if (!_goBullets[i].activeInHierarchy)
			{
				_goBullets[i].transform.position = CUtil.setVectorYValue(transform.position, transform.position.y + 1.0f);
				_goBullets[i].SetActive(true);
				_goBullets[i].rigidbody.velocity = vDir * _fBulletSpeed; 
				break;
			}
		}
		// The cooldown restarts even when no pooled bullet was free.
		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		return true;
	}
	#endregion

	#region FAT ZOMBIE

	/// <summary>
	/// Fat-zombie blast. It locks the body for 1.2 s. If still alive and not frozen, it damages
	/// heroes and enemies within _fDamageRadiusFat and explodes. If frozen, it waits out the freeze
	/// timer and returns to walking when alive.
	/// </summary>
	private IEnumerator waitInmolate()
	{
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds(1.2f);
		if(isAlive())
		{
			if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
			{
				CUtil.playParticles(_goExplosionParticles, transform.position);
				_hSoundManager.playSound(CSoundManager.SOUND.SND_FAT_ZOMBIE_EXPLOSION, transform.position, _hProfile.getSoundVol());
				heroManager.addDamageAllHeroesInArea(transform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject, Vector3.zero);
				enemyManager.addDamageAllEnemiesInArea(transform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject);
				setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
			}
			else
			{
				yield return new WaitForSeconds(_statusEffect[6].fCurrentTime);

				if(isAlive())
					setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			}
		}
	}

	#endregion

	public void deleteAllShoots()
	{
		foreach(GameObject bullet in _goBullets)
		{
			bullet.GetComponent<CBulletBone>().deactivateAll();
		}
	}

	/// <summary>
	/// Hit flash lasting 0.1 s: white, then the Awake colour; while burning, orange, then the
	/// colour before the flash. Neither colour is restored once the enemy is dead, so the death
	/// tint stays.
	/// </summary>
	public IEnumerator damager()
	{
		if(!_binFlames)
		{
			enemyRenderer.material.color = new Color32(255, 255, 255, 255);
			yield return new WaitForSeconds(0.1f); 
			if(isAlive())
				enemyRenderer.material.color = _colorShine; 
		}
		else
		{
			Color32 colorAux = (Color32)enemyRenderer.material.color;
			enemyRenderer.material.color = new Color32(255, 100, 0, 255);
			yield return new WaitForSeconds(0.1f); 
			if(isAlive())
				enemyRenderer.material.color = colorAux; 
		}
	}


    #region Explosion
    /// <summary>
    /// Replaces any existing charge effect with a new one parented to the enemy so it follows the
    /// hop; returnCharge destroys it when the charge ends.
    /// </summary>
    public void chargeExplosion()
    {
        if (chargeEffect != null)
        {
            Destroy(chargeEffect);
        }
        chargeEffect = (GameObject)Instantiate(explosionCharge, transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
        chargeEffect.GetComponent<ParticleSystem>().startSize = 7f;
		chargeEffect.transform.parent = transform;
    }
	#endregion
}
