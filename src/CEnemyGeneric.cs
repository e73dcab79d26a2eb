/*
 * Runs one pooled enemy: it reacts to status effects, sends per-state AI updates to a behavior
 * object, fires pooled projectiles and handles death, rewards and release back to its spawn zone.
 * Awake builds the per-instance resources once: the bullet pool, particle objects and the fat
 * zombie's explosion copies. After that the spawner calls reset, setType, setConfig and
 * setState(ST_BORN_TO_KILL) each time the object is reused. Each frame, Update runs _preUpdate to
 * count down effect timers, keeps the local pause flag in step with the shared static flag,
 * applies burn damage, shoots, and then dispatches to the behavior by _state. Death goes from die
 * through ST_EXPLODE to ST_RELEASE, which drops rewards and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class CEnemyGeneric : CEnemy 
{
	
	// Managers
	[System.NonSerialized] public CLevelManager         levelManager    = null;
	[System.NonSerialized] public CHeroManager          heroManager     = null;
	[System.NonSerialized] public CEnemyManager         enemyManager    = null; 
	[System.NonSerialized] public Animation				animation    	= null;
	[System.NonSerialized] public CEventManager         eventManager    = null;
	[System.NonSerialized] public CLevelManager.STRENEMYCONFIG	strEnemyConfig;
	[System.NonSerialized] public CEventHeroReceiveDamage hEventHeroReceiveDamage = null;

	//---------------------

	[System.NonSerialized] public CBehavior		behavior		= null;
	[System.NonSerialized] public CAttack		attack			= null;
	
	/// <summary>
	/// Bounds of the random amount that setState(ST_BORN_TO_KILL) adds to every scale axis; both
	/// come from the config in setConfig.
	/// </summary>
	[System.NonSerialized] public float 		scaleIndex;
	[System.NonSerialized] public float 		scaleIndexB;
	
	[System.NonSerialized] public bool			bChangeZone		= false;
	
	[System.NonSerialized] public Vector3		vDir						= new Vector3();
	[System.NonSerialized] public float			fCurrentMoveSpeed			= 0.0f;
	[System.NonSerialized] public float			fRotationSpeed				= 0.0f;
	[System.NonSerialized] public float			fNextAttackTime				= 0.0f;
	[System.NonSerialized] public float			fBetweenAttackTime			= 0.0f;

	[System.NonSerialized] public string		sCurrentAnimation;

	[System.NonSerialized] public float			fAnimationTime				= 0f;

	[System.NonSerialized] public bool 			bDebug						= false;



	//Zona a la que pertenece el enemigo
	[System.NonSerialized] public CSpawnZone hZone                     = null;


	/// <summary>
	/// Steering component on the same object; ST_EXPLODE zeroes its velocity, and defreeze copies
	/// its velocity back onto the rigidbody.
	/// </summary>
	private SteeringAgentComponent	hSteering = null;
	
	
	public bool 	bFindTarget;
	
	//particle effect to spawn enemies
	public GameObject	goSpawnParticles;
	public GameObject	goRedDeathParticles;
	public GameObject	goGreenDeathParticles;
	private GameObject	goSelectedDeathParticles;
	public Material[]   mSkinMaterials;

	public float		fMass;
	private int			randMaterial;
	public float		fIADistance;
	
	/// <summary>
	/// Cooldown until the next shot. Update lowers it every frame in any living state, and shoot
	/// resets it to the configured interval.
	/// </summary>
	private float 		_fTimeBetweenShots;
	private Vector3		_vTarget;
	
	public float	 	_fBulletSpeed;
	public GameObject  	_goBullet;
	
	/// <summary>
	/// Minimum distance to the target for _updateShoot to fire, so ranged enemies only shoot at
	/// targets 10 or more units away.
	/// </summary>
	private float		fRadiusShootAttack 	= 10; 
	/// <summary>
	/// Compared against the squared difference in radians between the facing and the target heading
	/// in _updateShoot.
	/// </summary>
	private float		fAngleMax 			= 180;
	
	/// <summary>
	/// Fixed pool of projectiles created once in Awake; shoot activates the first inactive one and
	/// never grows the pool.
	/// </summary>
	private GameObject[]	_goBullets	= new GameObject[10];

	/// <summary>
	/// Local scale captured in Awake; reset restores it so the random growth added at spawn does
	/// not pile up across reuses.
	/// </summary>
	private Vector3		_initialTransform;

	private GameObject goTarget = null;

	private CEnemyManager.ENEMY_TYPE _type;
	private CEnemyManager.ENEMY_STATE _state        = CEnemyManager.ENEMY_STATE.ST_NULL;
	
	private CItemManager _hItemManager              = null;
	
	/// <summary>
	/// One timer per status effect, indexed by the STATUS_EFFECT enum value; an effect counts as
	/// active while its time is above zero.
	/// </summary>
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect; //STRSTATUSEFFECT	Basico para efectos tipo HIT / BURN ...

	private CProfile _hProfile			    = null;

	/// <summary>
	/// Current life; addLife treats zero or less as dead and ignores further changes.
	/// </summary>
	private int _iCurrentLife = 0;
	private int _iMaxLife = 0;
	
	private float _fFactor = 0.0f;
	
	private bool _bPause				= false;
	private bool _bAnimStopped			= false;
	
	private CGameManager _gameManager;

	//particula de la explosion
	private GameObject _explosion;

	private CSoundManager _hSoundManager;
	
	[System.NonSerialized] public float _fDamageRadiusFat = 0f;
	[System.NonSerialized] public float _fDamageDurationFat = 0f;
	
	private bool _bFrozen;
	/// <summary>
	/// True while the fat zombie's explosion coroutine runs; _preUpdate uses it to decide when an
	/// exploding fat zombie may be released.
	/// </summary>
	private bool _bWaitingAnimasion;

	private GameObject _goExplosionParticles;

	private Renderer enemyRenderer;

	/// <summary>
	/// Material colour captured in Awake; damager restores it after the white hit flash.
	/// </summary>
	private Color32 _colorShine;

	private Camera _cam = null;

	public Camera cam 
	{
		get { return _cam; }
		set { _cam = value; }
	}
	
	// Use this for initialization
	void Awake ()
	{
		//Información necesaria (parece q a veces se borra y no hay referencia a ella)

		timeBurn = ratioSecsBurn;
		// Resolves the manager, camera and profile references once per instance, so those objects
		// must already exist in the scene when this enemy is created.
		GameObject goAux = GameObject.FindWithTag("MainCamera");
		cam				 = goAux.GetComponent<Camera>();
		levelManager 	 = CGameManager.instanceLevelManager();
		heroManager 	 = CGameManager.instanceHeroManager();
		enemyManager 	 = CGameManager.instanceEnemyManager();
		eventManager 	 = CGameManager.instanceEventManager();
		_hSoundManager = CGameManager.instanceSoundManager();

		//Creamos los objetos necesarios
		_hItemManager    = CGameManager.instanceItemManager();
		hEventHeroReceiveDamage		= new CEventHeroReceiveDamage();

		//Seteamos cosas útiles
		
		//steering agent
		hSteering = gameObject.GetComponent<SteeringAgentComponent>();

		_hProfile		= GameObject.Find("Profile").GetComponent<CProfile>();
		_gameManager    = GameObject.Find("Managers").GetComponent<CGameManager>();

		// Physics mass is the inspector value fMass; freeze overrides it and defreeze and
		// OnCollisionExit put it back.
		rigidbody.mass = fMass;

		//creamos el pool de bullets.
		for(int i = 0; i < _goBullets.Length; ++i)
		{
			// _goBullet must be assigned in the inspector; every pooled copy starts inactive and
			// is only switched on by shoot.
			_goBullets[i] = (GameObject) Object.Instantiate(_goBullet, transform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}
		
		_type			= CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state			= CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect 	= new CStatusEfectManager.STRSTATUSEFFECT[12];
		_bAnimStopped	= false;
		animation    	= ((Transform) this.gameObject.transform).GetComponent<Animation>();
		
		// Creamos el Object de particulas para "spawnear" a cada enemigo
		goSpawnParticles = (GameObject) Instantiate(goSpawnParticles);
		goSpawnParticles.SetActive(false);

		//Creo objeto particulas "muerte", Sangre roja
		if(_hProfile.getBloodColor()==true)
		{
			goSelectedDeathParticles = (GameObject) Instantiate(goRedDeathParticles);
		}
		//Creo objeto particulas "muerte", Sangre verde
		else 
		{
			goSelectedDeathParticles = (GameObject) Instantiate(goGreenDeathParticles);
		}
		
		goSelectedDeathParticles.SetActive(false);



		// The fat zombie is recognised by its clone name. Only it gets an explosion copy, with its
		// body material, and a blast particle object; waitAnimasion and waitInmolate depend on
		// both existing.
		if(transform.name == "P_FatZombie(Clone)")
		{
			//instanciación de la explosión que sale al morir
			_explosion = (GameObject)Instantiate((transform.FindChild("FatZombieExplosion")).gameObject);
			//cambiamos el color de la textura de la explosión, para ajustar su color custom al fatZombie
			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material =
				transform.FindChild("CH_FatZombie").renderer.material;
			_explosion.SetActive(false);

			//instanciación y asignación de particulas para la fat ball

			_goExplosionParticles = (GameObject)Instantiate((transform.FindChild("BlastBombExplosion")).gameObject);
			_goExplosionParticles.SetActive(false);

		}
		_initialTransform = transform.localScale;

		bFindTarget = true;

		enemyRenderer = transform.GetComponentInChildren<Renderer>();
		// Snapshot of the base colour so later tints can be undone.
		_colorShine = enemyRenderer.material.color;

		fireEffect.GetComponent<ParticleSystem>().startSize = 7;

		_bLightened = false;
	}

	// Use this for initialization
	void Start ()
	{
        // Optionally creates a life bar object and binds it to this enemy.
        if (lifeBarManagerPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(lifeBarManagerPrefab.gameObject);
            lifeBarManager = go.GetComponent<LifeBarManager>();
            if (lifeBarManager != null)
            {
                lifeBarManager.Init(gameObject);
            }
        }
	}

	/// <summary>
	/// Prepares a pooled enemy for reuse. It clears type and state to placeholder values, so
	/// setType must come after it. It also picks new skin materials, restores the walking
	/// constraints and leaves the collider off until a state turns it on.
	/// </summary>
	public override void reset()
	{
		transform.localScale = _initialTransform;
		if(_type==CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
		{
			_explosion.SetActive(false);
		}
		_type				= CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state				= CEnemyManager.ENEMY_STATE.ST_NULL;
		_bAnimStopped		= false;
		_bPause				= false;
		bFindTarget			= true;
		
		AssignMaterials();
		
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
		                      | RigidbodyConstraints.FreezeRotationY
		                      | RigidbodyConstraints.FreezeRotationZ
		                      | RigidbodyConstraints.FreezePositionY;
		
		_colliderOff();
	}


	
	/// <summary>
	/// Runs before each Update. An exploding enemy is released once its death animation has
	/// finished, or, for the fat zombie, once its explosion coroutine is no longer running.
	/// Otherwise it counts all twelve effect timers down and ends freeze or flames when their timer
	/// runs out. An early return here only skips the final step, which replays an animation that a
	/// freeze stopped, from the saved time.
	/// </summary>
	protected void _preUpdate()
	{
		if( true == _bPause )
		{
			return;
		}

		if( _state == CEnemyManager.ENEMY_STATE.ST_EXPLODE )
		{
			if( (animation["DeadB"] && !animation.IsPlaying("DeadB") && !animation.IsPlaying("Dead") )  //tiene los dos animacion de muerte y ninguna está ejecutandose
			   ||
			   (!animation["DeadB"] && !animation.IsPlaying("Dead")) // solo tiene una animación de muerte y no está ejecutandose
			   ||
			   (!_bWaitingAnimasion && _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE) ) // el fatZombie no esta explosionando
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}
			return;
		}

		for ( int i = 0; i < 12; ++i ) 
		{
			// Timers keep falling below zero; isStatusEffectActivate only checks whether they are
			// above zero, so negative values do no harm.
			_statusEffect[i].fCurrentTime -= Time.deltaTime;
		}

		if( _bFrozen )
		{
			if( _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0 )
			{
				defreeze();
			}
			else
			{
				return;
			}
		}

		if(_binFlames)
		{
			if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0)
			{
				deflame();
			}
			else
			{
				return;
			}
		}

		if( true == _bAnimStopped )
		{
			playAnimation(sCurrentAnimation, fAnimationTime);
			_bAnimStopped = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//hacemos que las variables estem actualizades
		_preUpdate();

		// pause and resume run only when the shared static flag and the local flag differ, so each
		// change is applied once per enemy.
		if(CEnemy.bPause != _bPause)
		{
			if(CEnemy.bPause == true)
			{
				pause();
			}
			else
			{
				resume();
			}
		}

		if(_bPause == true)
		{
			return;
		}

		if(CEnemy.bPauseWave == true)
		{
			return;
		}

		//Si te quedas desintegrado
		if(_binFlames)
		{
			// While burning, timeBurn counts down and damage is applied each time it drops below
			// zero, then it restarts at 1. This gives about one burn tick per second; for example,
			// at 0.02 s per frame that is roughly 51 frames. damageBurn is negated because addLife
			// adds its argument.
			if(timeBurn<0){
				timeBurn = 1;
				onDamage(-damageBurn,null);
			}else{
				timeBurn -= Time.deltaTime;
			}
		}else{
			timeBurn = 1;
		}


		// Miramosi no estamos en exploison de spawn o muerte para controlar el ataque
		if( _state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL
		   &&
		  _state != CEnemyManager.ENEMY_STATE.ST_RELEASE
		   &&
		  _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE
		   )
		{
			//Disparo (pum, bum)
			_fTimeBetweenShots -= Time.deltaTime;
			// Only these three types use the projectile pool; the cooldown above still counts down
			// for every type.
			if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
			{
				if(_fTimeBetweenShots <=0 && !CEnemy.bPause && !_bFrozen && !CEnemy.bPauseWave)
				{
					_updateShoot();
				}
			}
		
		}


        // The target is looked up again when there is none, when changeTarget set bFindTarget, or
        // when the current target has been deactivated.
        if ((goTarget == null) || bFindTarget || ((goTarget != null) && (goTarget.activeInHierarchy == false)))
        {
			goTarget = this.levelManager.getTarget(false,false,gameObject.transform.position);
			bFindTarget = false;
		}
		
		// IA only with heroes in screen
		if ( goTarget && Vector3.Distance(goTarget.transform.position, transform.position) <= fIADistance ) 
		{
		
			behavior.initUpdate();

			switch (_state) 
			{
				case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
					if(_bPause==false)
						behavior.updateBornToKill();
					break;
				case CEnemyManager.ENEMY_STATE.ST_CHASE:
					if(_bFrozen==false && _bPause==false)
						behavior.updateChase(goTarget);
					break;
				case CEnemyManager.ENEMY_STATE.ST_WALK:
					if(_bFrozen==false && _bPause==false)
						behavior.updateWalk(goTarget);
					break;
				case CEnemyManager.ENEMY_STATE.ST_LAUGH:
					if(_bFrozen==false && _bPause==false)
						behavior.updateIdle(goTarget);
				    break;
				case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
					if(_bFrozen==false && _bPause==false)
					{
						// The fat zombie's attack is handled by the waitInmolate coroutine started
						// in setState instead of by the behavior.
						if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
							behavior.updateAttack1(goTarget);
					}
				    break;
			}
			
		}
	}
	
	/// <summary>
	/// Steering callbacks passed on to the behavior so it can react when navigation arrives, cannot
	/// reach its goal or fails.
	/// </summary>
	private void OnNavigationRequestSucceeded()
	{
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
	
	private void OnPathRequestFailed()
	{
	}
	
	private void OnPathRequestSucceeded()
	{
	}
	
	private void OnSteeringRequestSucceeded()
	{
	}
	
	// -----------------------------------------
	
	public void makeAttack( GameObject target )
	{
		attack.makeAttack(target);
	}

	public void specialAttack( GameObject target )
	{
		attack.makeSpecialAttack(target);
	}

	//-------------------------------------------
	private void _colliderOn()
	{
		gameObject.collider.enabled = true;
	}
	
	private void _colliderOff()
	{
		gameObject.collider.enabled = false;
	}
	
	//----------
	
	public override void setState(CEnemyManager.ENEMY_STATE state)
	{
		// Stores the new state and applies its entry work: constraints, collider, animation and
		// particles. Some cases call setState again, so one call can move straight on to
		// ST_RELEASE.
		_state = state;
		
		switch (_state) 
		{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				//cambio de escala del monstruo respecto a su escala original para que no sea igual de gorda que de alta
				float fScaleFactor = UnityEngine.Random.Range(scaleIndex,scaleIndexB);

				transform.localScale = new Vector3(transform.localScale.x+fScaleFactor,transform.localScale.y+fScaleFactor,transform.localScale.z+fScaleFactor);

				if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
				{
					foreach(GameObject go in _goBullets)
					{
						// Projectiles copy the enemy's new size so they match the spawned enemy.
						go.transform.localScale = transform.localScale;
					}
				}

				rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
					| RigidbodyConstraints.FreezeRotationY
					| RigidbodyConstraints.FreezeRotationZ
						| RigidbodyConstraints.FreezePositionY;
				_bLightened = false;
				_colliderOff();
				CUtil.playParticles(goSpawnParticles,gameObject.transform.position);
				playAnimation("Spawn");
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				_colliderOn();
				
				// The attack animation starts only when fNextAttackTime has run out; otherwise the
				// state changes but nothing is played.
				if ( fNextAttackTime <= 0 )
				{
					if(_type==CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
					{
						playAnimation("Inmolation");
						StartCoroutine("waitInmolate");
					}
					else 
					{
						playAnimation("Attack1");
					}
				}
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				_colliderOn();
				if ( fNextAttackTime <= 0 )
				{
					playAnimation("Attack2");
				}
			break;
				
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				_colliderOn();
				if ( fNextAttackTime <= 0 )
				{
					playAnimation("Attack1");
				}
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				// Stops steering movement so the body does not slide during the death animation.
				hSteering.newVelocity = Vector3.zero;
				if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
				{
					if(animation["DeadB"])
					{
						//chooses a random deadB animation from the ones he has
						int dice = UnityEngine.Random.Range(0,100);	// get random num
						if(dice%2==0) playAnimation("DeadB");
						else playAnimation("Dead");
					}else{
						playAnimation("Dead");
					}
					_hSoundManager.playSound(CSoundManager.SOUND.SND_ENEMY_DEATH,transform.position,_hProfile.getSoundVol());
				}
				else
				{
					//explota
					if(gameObject.activeInHierarchy)
						StartCoroutine("waitAnimasion");
					else
						setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
				}
				_colliderOff();

				behavior.stopNavigation();

				CUtil.playParticles(goSelectedDeathParticles,gameObject.transform.position);
			break;

			case CEnemyManager.ENEMY_STATE.ST_CHASE:
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
					| RigidbodyConstraints.FreezeRotationY
					| RigidbodyConstraints.FreezeRotationZ
						| RigidbodyConstraints.FreezePositionY;
				_colliderOn();
			break;

			case CEnemyManager.ENEMY_STATE.ST_WALK:
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
					| RigidbodyConstraints.FreezeRotationY
					| RigidbodyConstraints.FreezeRotationZ
						| RigidbodyConstraints.FreezePositionY;
				_colliderOn();
				// goTarget must be set here. Within 3 units the plain Walk loop is always used;
				// otherwise Walk or WalkB is picked 50/50 when WalkB exists.
				if(Vector3.Distance(transform.position, goTarget.transform.position) <= 3f)
				{
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				}
				else if(!animation["WalkB"])
				{
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				}
				else
				{
					//elige aleatoriamente una de las dos animaciones de andar
					int iWalkDice = UnityEngine.Random.Range(0,100);
					if(iWalkDice%2==0)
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
				// Clears any leftover freeze or flame tint and physics before the object goes back
				// to the pool.
				if(_binFlames)
				{
					deflame();
				}
				if(_bFrozen)
				{
					defreeze();
				}
				
				if ( hZone != null )
				{
					hZone.enemyDead(_type);
				}	
				
				// Vemos si dejamos premio
				CLevelManager.STRREWARDCONFIG[] strRewards = levelManager.getRewardConf();
				// One draw decides both rewards. For example, with a coin chance of 30 and an ammo
				// chance of 10, a 5 gives a 50/50 coin or ammo, and a 20 gives a coin. With a coin
				// chance of 30 and an ammo chance of 40, a 35 gives only ammo. Ammo is skipped
				// while getAmmo returns -1.
				float number = UnityEngine.Random.Range(0.0f,99.0f); // get random num
				
				if(number < strRewards[0].fChance)
				{
					if(number < strRewards[1].fChance)
					{
						int decision = UnityEngine.Random.Range(0,2);     //surti la moneda o la bala
						if(decision == 0)
						{
							_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN,strRewards[0],transform.position);
						}
						else if(CProfile.getAmmo() != -1)//si acabas la arma l es infinita no surt la bala
						{
							_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_AMMO,strRewards[1],transform.position);
						}
					}
					else//surt segur la moneda
					{
						_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN,strRewards[0],transform.position);
					}
				}
				else if(number < strRewards[1].fChance)//surt la bala 
				{
					if( CProfile.getAmmo() != -1)
					{
						_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_AMMO,strRewards[1],transform.position);
					}
				}
				
				
				// Solo este monstruo si no no funciona el trigger en el spawn.
				if(_type!=CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)
				{
					// The fat zombie stays active here because waitAnimasion deactivates it after
					// its explosion ends.
					gameObject.SetActive(false);
				}
			break;
		}
	}
	
	//---------------------------------------------------
	
	public override bool onDamage( int iDamage, GameObject goOther = null )
	{
		// Damage values are negative because addLife adds them. A frozen enemy dies from any hit,
		// since its whole remaining life is removed.
		if( isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) )
		{
			return addLife(-_iCurrentLife);
		}
		
		return addLife( iDamage );
	}
	
	/// <summary>
	/// Returns true only on the call that brings life to zero or below and calls die. Calls made
	/// after that return false, so die runs once per life.
	/// </summary>
	public override bool addLife( int iLife )
	{
		if ( _iCurrentLife <= 0 )
		{
			return false;
		}
		
		_iCurrentLife += iLife;
		CalculateLife( _iMaxLife, _iCurrentLife);

		StartCoroutine(damager());

		if ( _iCurrentLife <= 0f )
		{
			//into here, die
			die();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Alive means positive life and a state that is not explode, release or the ST_NULL
	/// placeholder.
	/// </summary>
	public override bool isAlive()
	{
		if(_iCurrentLife > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_NULL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Tints the model with the same colour and intensity that deflame and defreeze restore, then
	/// starts the death state.
	/// </summary>
	public override void die()
	{
		enemyRenderer.material.color = new Color32(130,130,130,255);
		enemyRenderer.material.SetFloat("_Intensity", 0.7f);
		setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
	}
	/// <summary>
	/// Children tagged matToChange get a random skin material. Range(1,100) returns an int from 1
	/// to 99, and the modulo picks a slot, so mSkinMaterials must not be empty. For example, with 4
	/// materials a roll of 42 gives index 2. With more than 4, slots 4 and up fall to the default
	/// case and use index 1.
	/// </summary>
	private void AssignMaterials()
	{
		for(int i=0; i<transform.childCount; ++i)
		{
			/*Cambio el material de algunes parts del personatge*/
			if(transform.GetChild(i).tag=="matToChange")
			{
				//coge un valor aleatorio, para seguidamente cambiarle el material
				randMaterial = Random.Range (1,100);
				switch(randMaterial % mSkinMaterials.Length)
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
				}
			}
		
	}
	
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return _state;
	}
	
	public override void setType(CEnemyManager.ENEMY_TYPE type)
	{
		_type = type;
	}
	
	public override CEnemyManager.ENEMY_TYPE getType()
	{
		return _type;
	}
	
	/// <summary>
	/// Applies a level's enemy config and builds the behavior and attack objects. The attack
	/// factory reads getType, so setType must be called first.
	/// </summary>
	public override void setConfig( CLevelManager.STRENEMYCONFIG strConf )
	{
		strEnemyConfig = strConf;

		//increase straight life with Survival
		if(_gameManager.getMode()==CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			// Life scale: in survival the profile factor multiplies it. In campaign, difficulty 0,
			// 1 and 2 give 1x, 1.4x and 2x; for example, iLife 50 at difficulty 1 gives 70. Any
			// other mode or difficulty leaves the life fields as they were.
			_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife * _hProfile.getFactor());
		}
		else if(_gameManager.getMode() == CGameManager.MODES.MODE_CAMPAIGN_SP)
		{
			if(_hProfile.getDifficulty()==(int)(0))
			{
				_iMaxLife = _iCurrentLife = strEnemyConfig.iLife;
			}
			else if(_hProfile.getDifficulty()==(int)(1))
			{
				_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife* 1.4f); 
			}
			else if(_hProfile.getDifficulty()==(int)(2))
			{
				_iMaxLife = _iCurrentLife = (int)(strEnemyConfig.iLife* 2f);
			}
		}
		iMaxLife = _iMaxLife;
		//-----------
		_fTimeBetweenShots	    = strEnemyConfig.fBetweenShots;
		fRotationSpeed		    = strEnemyConfig.fRotationSpeed;
		fBetweenAttackTime		= strEnemyConfig.fBetweenAttackTime;
		scaleIndex			= strEnemyConfig.fScaleIndex;
		scaleIndexB			= strEnemyConfig.fScaleIndexB;
		
		if ( strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE )
		{
			bChangeZone = true;
		}
		else 
		{
			bChangeZone = false;
		}
		
		// Bullet damage is set on whichever bullet script the prefab has; a prefab with neither
		// keeps its own damage values.
		if(_goBullet.GetComponent<CBulletBone>()!=null)
		{
			
			for (int i = 0; i < _goBullets.Length; ++i)
			{
				_goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
		}
		else if(_goBullet.GetComponent<CBulletTree>()!=null)
		{
			for (int i = 0; i < _goBullets.Length; ++i)
			{
				_goBullets[i].GetComponent<CBulletTree>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
		}

		behavior = CBehaviorFactory.createBehavior ( this, strConf.behavior, strEnemyConfig.behaviorNode );
		attack 	 = CAttackFactory.createAttack ( this, this.getType(), strEnemyConfig.behaviorNode );
	}
	
	//------------------
	
	public void setMoveSpeed(float moveSpeed)
	{
		fCurrentMoveSpeed = moveSpeed;
	}

	/// <summary>
	/// Fat zombie death: it hides the body mesh, shows the explosion copy at its position for 1.1
	/// s, then deactivates the enemy and puts the mesh and explosion tint back for the next spawn.
	/// A frozen fat zombie's explosion gets the same tint that freeze uses.
	/// </summary>
	public IEnumerator waitAnimasion()
	{
		_bWaitingAnimasion = true;
		if(_bFrozen)
		{


			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.color = new Color32(0,100,255,255);
			_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.SetFloat("_Intensity", 0f);
		}


		//activamos la particula de la explosión cuando muere el fatZombie
		_explosion.transform.position = transform.position;
		_explosion.SetActive(true);

		//hacemos desaparecer la Mesh de la figura del fatZombie
		transform.FindChild("CH_FatZombie").renderer.enabled = false;

		//tiempo que dura la animacion de la explosion
		yield return new WaitForSeconds(1.1f );
		

		//desactivamos las particulas de la explosion
		_explosion.SetActive(false);

		//desactivamos el objeto generico al que pertenece la explosión
		gameObject.SetActive(false);

		//activamos de nuevo la mesh del fatZombie para que aparezca en el siguiente spawneo sin necesidad de llamar a reset()
		transform.FindChild("CH_FatZombie").renderer.enabled = true;


		_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.color = new Color32(130,130,130,255);
		_explosion.transform.FindChild("CH_FatZombieExplosion").renderer.material.SetFloat("_Intensity", 0.7f);

		_bWaitingAnimasion = false;
	}
	public void setRotationSpeed(float rotationSpeed)
	{
		fRotationSpeed = rotationSpeed;
	}
	
	//------- efectos --------
	
	public override void addStatusEffect( CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime )
	{
		// Sets the effect's timer before its visual and physics handling. A new freeze saves the
		// current animation time so _preUpdate can resume from it after the thaw. Lightning runs
		// only once until the next spawn clears _bLightened.
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;
		
		switch ( statusEffect )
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
				if(_bLightened == false )
				    lightningwave();
				break;
		}
	}
	
	/// <summary>
	/// Lightning deals the full maximum life as damage, which kills the enemy. The bolt particle is
	/// switched off again by a 0.3 s coroutine.
	/// </summary>
	private void lightningwave()
	{
		_bLightened = true;
		_hSoundManager.playSound(CSoundManager.SOUND.SND_BOLT,transform.position,_hProfile.getSoundVol());

		//cambio de color de la CH a negro
		enemyRenderer.material.color = new Color32(0,0,0,255);
		enemyRenderer.material.SetFloat("_Intensity", 0f);

		//activamos la particula del trueno
		lightningEffect.gameObject.SetActive(true);

		//matamos al enemigo
		onDamage(-_iMaxLife);

		//esperamos 0.3f segundos y quitamos la particula del trueno, la cual no hace falta que se desactive en el recycle()
		StartCoroutine(lightningwaveOff(0.3f));

	}

	private IEnumerator lightningwaveOff(float wait)
	{
		yield return new WaitForSeconds(wait);
		lightningEffect.gameObject.SetActive(false);
	}
	
	private void flame()
	{

		// Burn damage per tick is read from the flamethrower weapon each time flames start; Update
		// applies it.
		damageBurn = CGameManager.instanceWeaponManager().getWeapon((int)CWeapon.WEAPON_TYPE.WP_FLAMETHROWER).getBulletDmg();

		//cambio de color a rojo-naranjado
		enemyRenderer.material.color = new Color32(255,0,0,255);
		enemyRenderer.material.SetFloat("_Intensity", 0f);

		//activamos la particula
		fireEffect.gameObject.SetActive(true);
		_binFlames = true;

	}

	private void deflame()
	{
		enemyRenderer.material.color = new Color32(130,130,130,255);
		enemyRenderer.material.SetFloat("_Intensity", 0.7f);
		fireEffect.gameObject.SetActive(false);
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime = 0f;
		_binFlames = false;
	}
	
	/// <summary>
	/// Freezing pins the body in place with FreezeAll, zero velocity and very high drag and mass,
	/// and stops navigation. Update then skips all behavior updates until defreeze runs.
	/// </summary>
	private void freeze()
	{
		//cambio de color de la CH a azul
		enemyRenderer.material.color = new Color32(0,100,255,255);
		enemyRenderer.material.SetFloat("_Intensity", 0f);

		_bFrozen = true;

		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.velocity = Vector3.zero;
		rigidbody.drag = 1000;
		rigidbody.mass = 1000;
		behavior.stopNavigation();
	}
	
	/// <summary>
	/// Undoes freeze: it restores the tint, walking constraints, base mass and zero drag, and picks
	/// up the steering velocity again. It also zeroes the freeze timer so the effect reads as
	/// inactive.
	/// </summary>
	private void defreeze()
	{
		//cambio de color a cuando era normal
		enemyRenderer.material.color = new Color32(130,130,130,255);
		enemyRenderer.material.SetFloat("_Intensity", 0.7f);


		_bFrozen = false;

		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
					| RigidbodyConstraints.FreezeRotationY
					| RigidbodyConstraints.FreezeRotationZ
					| RigidbodyConstraints.FreezePositionY;
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime = 0f;
		rigidbody.velocity = hSteering.getVelocity();
		rigidbody.mass = fMass;
		rigidbody.drag = 0;
	}
	
	//--------------------------
	
	public override bool isStatusEffectActivate( CStatusEfectManager.STATUS_EFFECT statusEffect )
	{
		return ( false == ( _statusEffect[(int)statusEffect].fCurrentTime <= 0 ) );
	}
	
	//------
	public void playAnimation( string anim, float fAnimationTime = 0 )
	{
		// Cross-fades over 0.2 s, starts at the given time and records the clip name, which pause
		// and freeze use to resume later.
		animation.CrossFade(anim, 0.2f);
		animation[anim].time = fAnimationTime;
		sCurrentAnimation = anim;
	}
	
	// ---
	
	public override void pause()
	{
		// Saves the current animation time, stops the animation and particles and locks the body;
		// resume reverses each step.
		_bPause = true;
		fAnimationTime = animation[sCurrentAnimation].time;
		animation.Stop();
		CUtil.pauseParticles(goSpawnParticles);
		CUtil.pauseParticles(goSelectedDeathParticles);
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}
	
	// --
	public override void resume()
	{
		_bPause = false;
		playAnimation(sCurrentAnimation, fAnimationTime);
		_bAnimStopped = false;
		CUtil.resumeParticles(goSpawnParticles);
		CUtil.resumeParticles(goSelectedDeathParticles);
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX 
            | RigidbodyConstraints.FreezeRotationY
            | RigidbodyConstraints.FreezeRotationZ
            | RigidbodyConstraints.FreezePositionY;
	}
	
	//------- SPAWN INFO
	
	public override void setZone( CSpawnZone pZone )
	{
		hZone = pZone;
	}
		
	void OnCollisionEnter(Collision c)
	{
		// Any collision checks a radius of 2 around the enemy for objects tagged hero; if there
		// are several, the last one found is used. A frozen enemy touched by a hero dies and that
		// hero is credited with the kill, which requires a CHero component on it.
		Collider[] hits = Physics.OverlapSphere(transform.position, 2f);

		int iIndexPlayer = -1;
		for (int i = 0; i < hits.Length; i++) 
		{
			if (hits[i].gameObject.tag == "hero") 
			{
				iIndexPlayer = i;
			}
		}

		if (iIndexPlayer != -1)
		{
			if(_bFrozen)
			{
				addLife(-_iCurrentLife);

				
				hits[iIndexPlayer].gameObject.transform.GetComponent<CHero>().addEnemyKilled(1, transform, _iMaxLife);
			}
		}

	}
	void OnCollisionExit(Collision c)
	{
		// Leaving contact with another enemy resets drag and mass to the normal values.
		if(c.gameObject.layer == LayerMask.NameToLayer("EnemiesLayer"))
		{
			rigidbody.drag = 0;
			rigidbody.mass = fMass;
		}
	}
	public string getCurrentAnimation()
	{
		return sCurrentAnimation;
	}

	/// <summary>
	/// Fires only while the cooldown has expired and the target is at least fRadiusShootAttack
	/// away. The aim is a flat unit vector from this enemy to the target, with y set to 0.
	/// </summary>
	private void _updateShoot()
	{
		if(goTarget)
		{
			if(Vector3.Distance(goTarget.transform.position, transform.position) >= fRadiusShootAttack)
			{
				if(_fTimeBetweenShots <=0)
				{
					float fDeltaX = goTarget.transform.position.x - transform.position.x;
					float fDeltaZ = goTarget.transform.position.z - transform.position.z;
					
					// Difference between the facing heading and the target heading, both measured
					// in radians by Atan2 on the XZ plane.
					float fAngleDiff = Mathf.Atan2(transform.forward.z, transform.forward.x) - Mathf.Atan2(fDeltaZ, fDeltaX);
					if(fAngleDiff * fAngleDiff < fAngleMax)
					{
						_vTarget = goTarget.transform.position - transform.position;
						_vTarget.y = 0;
						_vTarget.Normalize();
						if(!shoot(transform.position, _vTarget))
						{
							return;
						}
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the type's shot sound and launches the first inactive pooled bullet from one unit
	/// above the enemy. For example, a direction of (1,0,0) at speed 20 gives a velocity of
	/// (20,0,0). If every bullet is active, nothing is launched, but the cooldown still resets and
	/// the method still returns true.
	/// </summary>
	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON2)
		{
			_hSoundManager.playSound(CSoundManager.SOUND.SND_SKELETON_SHOOT,transform.position,_hProfile.getSoundVol());
		}
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
		{
			_hSoundManager.playSound(CSoundManager.SOUND.SND_BAT_SHOOT,transform.position,_hProfile.getSoundVol());
		}
		for(int i = 0; i < _goBullets.Length; ++i)
		{
			if(!_goBullets[i].activeInHierarchy)
			{
				_goBullets[i].transform.position = CUtil.setVectorYValue(transform.position , transform.position.y + 1f);
				_goBullets[i].SetActive(true);
				_goBullets[i].rigidbody.velocity = vDir * _fBulletSpeed;
				break;
			}
		}

		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		return true;
	}

	//para el fatzombie
	IEnumerator waitInmolate()
	{
		// Fat zombie self-destruct: it holds still for 1.2 s. If it is still alive and not frozen,
		// it damages every hero and enemy within _fDamageRadiusFat and explodes. If it is frozen,
		// it waits out the rest of the freeze and then goes back to walking, as long as it is
		// still alive.
		transform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		yield return new WaitForSeconds(1.2f );
		if(isAlive()==true)
		{

			if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
			{

				CUtil.playParticles(_goExplosionParticles,transform.position);
				_hSoundManager.playSound(CSoundManager.SOUND.SND_FAT_ZOMBIE_EXPLOSION,transform.position,_hProfile.getSoundVol());
				heroManager.addDamageAllHeroesInArea(transform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject, Vector3.zero);
				enemyManager.addDamageAllEnemiesInArea(transform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject);
				setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
			}
			else
			{
				//si está frozen no se mueve, espera al frozen y luego pasa a walk
				yield return new WaitForSeconds(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime);
				if(isAlive()==true)
					setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			}
		}
	}
	
	/// <summary>
	/// Every pooled bullet must carry CBulletBone for this to work.
	/// </summary>
	public void deleteAllShoots()
	{
		foreach(GameObject go in _goBullets)
		{
			go.GetComponent<CBulletBone>().deactivateAll();
		}
	}

	/// <summary>
	/// Hit flash lasting 0.1 s: white normally, or orange while burning. The previous colour is
	/// restored only if the enemy is still alive, so a dead enemy keeps die's tint.
	/// </summary>
	public IEnumerator damager()
	{

		if(!_binFlames)
		{
			enemyRenderer.material.color = new Color32(255,255,255,255);
			yield return new WaitForSeconds (0.1f);
			if(isAlive())
				enemyRenderer.material.color = _colorShine;
		} else 
		{
			Color32 colorAux = enemyRenderer.material.color;
			enemyRenderer.material.color = new Color32(255,100,0,255);
			yield return new WaitForSeconds (0.1f);
			if(isAlive())
				enemyRenderer.material.color = colorAux;
		}
	}
	
	/// <summary>
	/// Makes Update look up a new target on the next frame.
	/// </summary>
	public override void changeTarget()
	{
		bFindTarget = true;
	}
}
