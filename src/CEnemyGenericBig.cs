/*
 * Drives one large melee enemy: a per-frame state machine that picks a target, hands movement and
 * attacks to a behavior and an attack object, and switches animations, physics constraints and
 * colliders on each state change. setConfig must run after setType and before the enemy is in
 * range of a target, because it builds the behavior and attack objects that Update, the navigation
 * callbacks and freeze() call into. Freeze and flamethrower effects are kept as countdown timers
 * in a twelve-slot array that _preUpdate ticks each frame. Damage goes through onDamage and
 * addLife, and death runs setState through ST_EXPLODE and then ST_RELEASE, which deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;

public class CEnemyGenericBig : CEnemy{
	public bool bFindTarget;
	[System.NonSerialized] public CBehavior behavior;    
    [System.NonSerialized] public CAttack attack;  
	[System.NonSerialized] public float scaleIndex; 
	[System.NonSerialized] public float scaleIndexB; 
    [System.NonSerialized] public Vector3 vDir; 
    [System.NonSerialized] public float fCurrentMoveSpeed; 
	[System.NonSerialized] public float fRotationSpeed;
	[System.NonSerialized] public float fNextAttackTime;
	[System.NonSerialized] public float fNextAttackTime2;
	[System.NonSerialized] public float fNextAttackTime3;
	[System.NonSerialized] public float _fAttack1Radius;
	[System.NonSerialized] public float _fAttack2Radius;
	[System.NonSerialized] public float _fAttack3Radius;
	[System.NonSerialized] public float _fTimeMinBetweenAttack2;
	[System.NonSerialized] public float _fTimeMaxBetweenAttack2;
	[System.NonSerialized] public float _fTimeMinBetweenAttack3;
	[System.NonSerialized] public float _fTimeMaxBetweenAttack3;
	[System.NonSerialized] public string sCurrentAnimation;
	[System.NonSerialized] public float fAnimationTime;
	[System.NonSerialized] public CLevelManager levelManager;
	[System.NonSerialized] public CHeroManager heroManager;
	[System.NonSerialized] public Animation animation;
	[System.NonSerialized] public CEventManager eventManager;
	[System.NonSerialized] public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	[System.NonSerialized] public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	[System.NonSerialized] public bool bChangeZone;
	[System.NonSerialized] public float fBetweenAttackTime;
	[System.NonSerialized] public bool bDebug;
	[System.NonSerialized] public CSpawnZone hZone;

	private SteeringAgentComponent hSteering;
	//Transform inicial del enemigo
	private Vector3 _initialTransform;
	private GameObject goTarget;
	//reference to profile
	private CProfile _hProfile;	
	//Factor que afecta tanto a dano de enemigos como a vida de enemigos
	private float _fFactor = 0;	
	private CGameManager _gameManager;
	//Particulas del propio barril Bomba
	private GameObject _explosion;
	private bool _bWaitingAnimasion;
	
	//referencia a la cosa para hacer dano
	public GameObject goMaceWeapon;
	[System.NonSerialized] public Collider colliderMace;
	[System.NonSerialized] public float fDamageAttack2;
	[System.NonSerialized] public float fRangeAttack2;
	[System.NonSerialized] public float fDamageAttack3;
	
	public GameObject goSpawnParticles;
	public GameObject goRedDeathParticles;
	public GameObject goGreenDeathParticles;
	private GameObject goSelectedDeathParticles;
	
	public GameObject goParticlesAttack2;
	public GameObject goParticlesAttack3;

	private CSoundManager _hSoundManager;
	
	private Renderer enemyBigRenderer;
	
	public Material[] mSkinMaterials;
	private int randMaterial;
	
	public float fMass;
	public float fIADistance;

	/// <summary>
	/// One countdown per status effect, indexed by the effect's enum value cast to int; slot 6 is
	/// treated as the freeze timer and slot 7 as the flamethrower timer.
	/// </summary>
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;
	private bool _bPause;
	private CEnemyManager.ENEMY_TYPE _type;
	private CEnemyManager.ENEMY_STATE _state;
	private int _iCurrentLife;
	private int _iMaxLife;
	/// <summary>
	/// Set when freezing stops the animation, so _preUpdate restarts it from fAnimationTime once
	/// the freeze ends.
	/// </summary>
	private bool _bAnimStopped;

	// Use this for initialization
	private void Awake () {
		// Burn damage is applied each time this countdown drops below zero in Update.
		timeBurn = ratioSecsBurn;
		
		//MODIFICACION PARA MATERIALES ALEATORIOS
		AssignMaterials();
		
		levelManager = CGameManager.instanceLevelManager();
		eventManager = CGameManager.instanceEventManager();
		heroManager = CGameManager.instanceHeroManager();
		_hSoundManager = CGameManager.instanceSoundManager();
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		hSteering = GetComponent<SteeringAgentComponent>();
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		rigidbody.mass = fMass;
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[12];
		_bAnimStopped = false;
		animation = (Animation)transform.gameObject.GetComponent<Animation>();

		// The prefab reference is replaced by this enemy's own inactive instance, which setState
		// later moves and plays.
		goSpawnParticles = (GameObject)GameObject.Instantiate(goSpawnParticles);
		goSpawnParticles.SetActive(false);

		// The death particle colour follows the profile's blood setting, chosen once per enemy.
		if(_hProfile.getBloodColor()){
			goSelectedDeathParticles = (GameObject)GameObject.Instantiate(goRedDeathParticles);
		} else {
			goSelectedDeathParticles = (GameObject)GameObject.Instantiate(goGreenDeathParticles);
		}
		goSelectedDeathParticles.SetActive(false);

		// Captured before any spawn scaling so reset() can undo the random size added in
		// ST_BORN_TO_KILL.
		_initialTransform = transform.localScale;
		
		bFindTarget = true;
		
		enemyBigRenderer = transform.GetComponentInChildren<Renderer>();

		// The tint to return to after a hit flash; damager() restores it.
		originalColor = enemyBigRenderer.material.color;
		colliderMace = goMaceWeapon.transform.GetComponentInChildren<BoxCollider>();
		colliderMace.enabled = false;

		goParticlesAttack2 = (GameObject)GameObject.Instantiate(goParticlesAttack2);
		goParticlesAttack2.SetActive(false);
	}

	private void Start(){
		// The life bar is built only when a prefab is assigned, and bound to this enemy's
		// GameObject.
		if(lifeBarManagerPrefab != null){
			GameObject lbm;
			lbm = (GameObject)GameObject.Instantiate(lifeBarManagerPrefab.gameObject);
			lifeBarManager = lbm.GetComponent<LifeBarManager>();
			
			if(lifeBarManager != null){
				lifeBarManager.Init(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Restores scale, flags and physics constraints so the object can be set up and spawned again.
	/// </summary>
	public override void reset() {
		transform.localScale = _initialTransform;
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE){
			_explosion.SetActive(false);
		}
		_bAnimStopped = false;
		_bPause = false;
		bFindTarget = true;
		colliderMace.enabled = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
	}

	/// <summary>
	/// Runs at the start of every Update. Its early returns only end this method: they skip the
	/// animation restart, and Update's own freeze checks keep a frozen enemy from acting.
	/// </summary>
	protected void _preUpdate() {
		if(_bPause) {
			return;
		}
		
		//Si es el estado explosionado, entonces mientras de reproduzca la animación no continuar su ciclo.
		if(_state == CEnemyManager.ENEMY_STATE.ST_EXPLODE){
			// Once the Dead clip has finished, the enemy moves on to ST_RELEASE and is
			// deactivated.
			if(!animation.IsPlaying("Dead") || (!_bWaitingAnimasion && _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE)){
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}
			return;
		}

		bool bWasFrozen = isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE);
		bool bWasInFlames = isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER);
		//Actualizar todos los estados de efectos que le afectan
		for(int i = 0; i < 12; i++) {
			_statusEffect[i].fCurrentTime -= Time.deltaTime;
		}
		
		//Si esta congelado que no de mas pasos
		if(bWasFrozen) {
			// The effect is read before the tick, so the frame a freeze expires still runs
			// defreeze() to undo the physics and tint changes.
			if(_statusEffect[6].fCurrentTime <= 0.0f) {
				//remove freeze
				defreeze();
			} else {
				return;
			}
		} 

		if(bWasInFlames) {
			if(_statusEffect[7].fCurrentTime <= 0.0f) {
				//remove flamethrower
				deflame();
			} else {
				return;
			}
		}
		
		// Resumes the clip stopped by the freeze at the time it was stopped.
		if(_bAnimStopped) {
			playAnimation(sCurrentAnimation, 1.0f, fAnimationTime);
			_bAnimStopped = false;
		}		
	}

	// Update is called once per frame
	private void Update () {

		_preUpdate();
		// The global pause flag is compared with this enemy's own, so pause() or resume() runs
		// once per change, not every frame.
		if(CEnemy.bPause != _bPause) {
			if(CEnemy.bPause) {
				pause();
			} else {
				resume();
			}
		}
		
		if(_bPause) {
			return;
		}
		
		if(CEnemy.bPauseWave) {
			return;
		}

		// Each burn tick waits about one second: timeBurn is set to 1.0, counts down by deltaTime,
		// and once below zero onDamage receives the negative burn damage. At 60 frames per second
		// that is roughly 60 frames per tick.
		if(_binFlames) {
			Debug.LogError(timeBurn);
			if(timeBurn < 0 ) {
				timeBurn = 1.0f;
				onDamage(-damageBurn);
			} else {
				Debug.LogError(timeBurn + " DAMAGE");
				timeBurn -= Time.deltaTime;
			}
		} else {
			timeBurn = 1.0f;
		}
		
		// A new target is requested when none is held, when changeTarget() raised the flag, or
		// when the current target was deactivated.
		if(goTarget == null || bFindTarget || (goTarget !=null && !goTarget.activeInHierarchy)) {
			Debug.Log("CAMBIO OBJETIVO");
			goTarget = levelManager.getTarget(false, false, gameObject.transform.position);
			bFindTarget = false;
		}

		// Behavior only runs while the target is within fIADistance; farther away the enemy gets
		// no state update from this class.
		if(goTarget && (Vector3.Distance(goTarget.transform.position, transform.position) <= fIADistance)) {
			behavior.initUpdate();
			
			switch(_state) {
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				if(!_bPause)
					behavior.updateBornToKill();
				break;
				
			case CEnemyManager.ENEMY_STATE.ST_CHASE:
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause) {
					behavior.updateChase(goTarget);
				}
				break;

			case CEnemyManager.ENEMY_STATE.ST_WALK:
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause) {
					behavior.updateWalk(goTarget);
				}
				break;				

			case CEnemyManager.ENEMY_STATE.ST_LAUGH:
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause) {
					behavior.updateIdle(goTarget);
				}
				break;
				
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				// The three attack states skip the update for the TYPE_FATZOMBIE type as well as
				// while frozen.
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause && (_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE))
					behavior.updateAttack1(goTarget);
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause && (_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE))
					behavior.updateAttack2(goTarget);
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE) && !_bPause && (_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE))
					behavior.updateAttack3(goTarget);
				break;
			}
		}		
	}
	
	/// <summary>
	/// Message handlers that pass navigation results to the behavior; the empty handlers ignore the
	/// other results.
	/// </summary>
	private void OnNavigationRequestSucceeded() {
		behavior.navigationArrive();
	}
	
	private void OnPathRequestCantReach() {
		behavior.navigationCantReach();
	}
	
	private void OnNavigationRequestFailed() {
		behavior.navigationFailed();
	}
	
	private void OnPathRequestFailed() {
	}
	
	private void OnPathRequestSucceeded() {
	}
	
	private void OnSteeringRequestSucceeded() {
	}
	
    public void makeAttack1(GameObject target) {
		attack.makeAttack(target);
    }
    public void makeAttack2(GameObject target) {
		// The second attack is a coroutine, so it runs on this MonoBehaviour across several
		// frames.
		StartCoroutine(attack.makeAttack2(target));
    }
    public void makeAttack3(GameObject target) {
		attack.makeAttack3(target);
    }
	
	public void specialAttack(GameObject target) {
		attack.makeSpecialAttack(target);
	}
	
	/// <summary>
	/// The body collider is turned off during spawn and death so the enemy cannot be hit then.
	/// </summary>
	private void _colliderOn() {
		gameObject.collider.enabled = true;
	}
	
	private void _colliderOff() {
		gameObject.collider.enabled = false;
	}
	
	/// <summary>
	/// Stores the new state and applies its entry effects at once: animation, rigidbody constraints
	/// and collider state. Update then runs the matching behavior method each frame.
	/// </summary>
	public override void setState(CEnemyManager.ENEMY_STATE state) {
		_state = state;

		switch(_state) {
		case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
			AssignMaterials();
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

			//personalizamos la escala entre el factor que tenemos definido
			float newLocalScale = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
			transform.localScale = new Vector3(transform.localScale.x + newLocalScale, transform.localScale.y + newLocalScale, transform.localScale.z + newLocalScale);

			_colliderOff();			
			CUtil.playParticles(goSpawnParticles, gameObject.transform.position);
			playAnimation("Spawn");
			break;
		
		case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
			// Attacks freeze all movement and rotation so the enemy stands still while the clip
			// plays.
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;

			_colliderOn();

			playAnimation("Attack1", 1.5f);
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;

			_colliderOn();

			playAnimation("Attack2", 1f);
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;

			_colliderOn();

			playAnimation("Attack3", 1f);
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			// The steering velocity is cleared and navigation stopped so the corpse does not keep
			// sliding while Dead plays.
			hSteering.newVelocity = Vector3.zero;
			
			playAnimation("Dead");
			
			//hemos muerto. Sonido de zombie
			_hSoundManager.playSound(CSoundManager.SOUND.SND_ENEMY_DEATH, transform.position, _hProfile.getSoundVol());

			_colliderOff();
			behavior.stopNavigation();
			CUtil.playParticles(goSelectedDeathParticles, gameObject.transform.position);
			break;
		case CEnemyManager.ENEMY_STATE.ST_CHASE:
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
			_colliderOn();
			
			// When a second walk clip exists, one of the two is picked at random: Random.Range(0,
			// 100) gives 0 to 99, and even values choose Walk.
			if(animation["WalkB"]){
				int _rand = Random.Range(0, 100);
				if(_rand % 2 == 0){
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 1.1f);
				} else {
					animation["WalkB"].wrapMode = WrapMode.Loop;
					playAnimation("WalkB");
				}
			} else {
				animation["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk");
			}
			break;

		case CEnemyManager.ENEMY_STATE.ST_WALK:
			// The weapon collider is turned off whenever the enemy goes back to walking.
			colliderMace.enabled = false;
			
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
			_colliderOn();

			if(animation["WalkB"]){
				int _rand = Random.Range(0, 100);
				if(_rand % 2 == 0){
					animation["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				} else {
					animation["WalkB"].wrapMode = WrapMode.Loop;
					playAnimation("WalkB");
				}
			} else {
				animation["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk");
			}
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_LAUGH:
			_colliderOn();
			playAnimation("Idle");
			break;
		
		case CEnemyManager.ENEMY_STATE.ST_RELEASE:
			// Any active effect is cleared before deactivation so the tint, fire object and
			// physics are back to normal for the next use.
			if(isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER)) {
				deflame();
			}
			
			if(isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) {
				defreeze();
			}
			// The spawn zone, if one was set through setZone, is told about the death with this
			// enemy's type.
			if(hZone) {
				hZone.enemyDead(this._type);
			}
			gameObject.SetActive(false);
			break;		
		}
	}

	/// <summary>
	/// Damage is passed as a signed amount added to life, so callers pass negative values. Any hit
	/// on a frozen enemy takes away all its remaining life.
	/// </summary>
	public override bool onDamage(int iDamage, GameObject goOther = null) {
		if(isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) {
			return addLife(-_iCurrentLife);
		}
		return addLife(iDamage);
	}
    public override bool addLife(int iLife) {
        // An enemy already at zero life ignores further changes and reports no kill, so the same
        // death is never counted twice.
        if (_iCurrentLife <= 0) {
            return false;
        }
        _iCurrentLife += iLife;
		CalculateLife(_iMaxLife, _iCurrentLife);
		
		//ANIMACION DE GOLPE
		enemyBigRenderer.material.color = new Color32(255, 255, 255, 255);
		StartCoroutine(damager());
		
        // Returns true only for the call that brings life to zero or below.
        if (_iCurrentLife <= 0) {
            die();
            return true;
        }
		return false;      
    }

	public override bool isAlive() {
		// An enemy counts as dead while its death animation plays, even before it is deactivated.
		return _iCurrentLife > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE;
	}
    public override void die() {
		// The grey tint and intensity 0.7 are the same values deflame() and defreeze() use.
		enemyBigRenderer.material.color = new Color32(130, 130, 130, 255);
		enemyBigRenderer.material.SetFloat("_Intensity", 0.7f);
		colliderMace.enabled = false;
		
		setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
		
    }
	
	/// <summary>
	/// Each child tagged matToChange gets its own random skin. Random.Range(1, 100) gives 1 to 99,
	/// taken modulo the number of materials; with four materials, 37 % 4 = 1 selects
	/// mSkinMaterials[1].
	/// </summary>
	private void AssignMaterials(){
		for(int i = 0; i < this.transform.childCount; i++){
			if(transform.GetChild(i).tag == "matToChange"){
				randMaterial = UnityEngine.Random.Range(1, 100);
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
	
	public override CEnemyManager.ENEMY_STATE getState() {
        return _state;
    }
	
    public override CEnemyManager.ENEMY_TYPE getType(){
        return _type;
    }
	
	public override void setType(CEnemyManager.ENEMY_TYPE type) {
        _type = type;
    }
	
	/// <summary>
	/// Life is scaled by game mode: in survival by the profile factor, in campaign by difficulty.
	/// For example, iLife 100 gives 100 on easy, 140 on medium and 200 on hard, truncated to int.
	/// </summary>
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf) {
		//initialize from levelmanager
		this.strEnemyConfig = strConf;

		if(_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP){
			this._iMaxLife = this._iCurrentLife = (int)(strEnemyConfig.iLife * _hProfile.getFactor());
		}else if(_gameManager.getMode() == CGameManager.MODES.MODE_CAMPAIGN){
		
			//Por ahora con este if vamos a adecuar la vida de los zombies respecto a la dificulad
			
			if(_hProfile.getDifficulty() == (int)CGameManager.DIFFICULTIES.DIFFICULTY_EASY){
				this._iMaxLife = this._iCurrentLife = strEnemyConfig.iLife;
			} else if(_hProfile.getDifficulty() == (int)CGameManager.DIFFICULTIES.DIFFICULTY_MEDIUM) {
				this._iMaxLife = this._iCurrentLife = (int)(strEnemyConfig.iLife * 1.4f);
			} else if(_hProfile.getDifficulty() == (int)CGameManager.DIFFICULTIES.DIFFICULTY_HARD) {
				this._iMaxLife = this._iCurrentLife = (int)(strEnemyConfig.iLife * 2.0f);
			}
		}
		//Procedemos a aplicarle al la variable del padre vidaMaxima para que el lifeBarManager calcule.
		iMaxLife = _iMaxLife;
		
		fRotationSpeed = strEnemyConfig.fRotationSpeed;
		fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
		scaleIndex = strEnemyConfig.fScaleIndex;
		scaleIndexB = strEnemyConfig.fScaleIndexB;
		
		if(strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE){
			bChangeZone = true;
		}else{
			bChangeZone = false;
		}
		// Both objects are created last, from the config's behavior node; createAttack uses
		// getType(), so setType must be called first.
		behavior = CBehaviorFactory.createBehavior(this, strConf.behavior, strEnemyConfig.behaviorNode);
		attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
	}
	
    public void setMoveSpeed(float moveSpeed) {
		fCurrentMoveSpeed = moveSpeed;
    }
    public void setRotationSpeed(float rotationSpeed) {
		fRotationSpeed = rotationSpeed;
    }
	
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime) {
		// A new effect overwrites any remaining time in its slot rather than adding to it.
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;
		switch(statusEffect) {
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
			// The clip position is saved before stopping so _preUpdate can resume it when the
			// freeze ends.
			fAnimationTime = animation[sCurrentAnimation].time;
			animation.Stop();
			_bAnimStopped = true;
			freeze();
			break;

		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
			flame();
			break;
		}
	}

	private void flame() {
		// Burn damage per tick is read from weapon 12's bullet damage when flames start.
		damageBurn = CGameManager.instanceWeaponManager().getWeapon(12).getBulletDmg();
		
		enemyBigRenderer.material.color = new Color32(255, 0, 0, 255);
		enemyBigRenderer.material.SetFloat("_Intensity", 0);
		fireEffect.gameObject.SetActive(true);
		// This flag drives the burn countdown in Update and picks the red colour in damager().
		_binFlames = true;
	}

	private void deflame() {
		enemyBigRenderer.material.color = new Color32(130, 130, 130, 255);
		enemyBigRenderer.material.SetFloat("_Intensity", 0.7f);
		fireEffect.gameObject.SetActive(false);
		_statusEffect[7].fCurrentTime = 0.0f;
		_binFlames = false;
	}
	
	private void freeze() {
		enemyBigRenderer.material.color = new Color32(0, 100, 255, 255);
		enemyBigRenderer.material.SetFloat("_Intensity", 0);
		// Heavy drag and mass together with a full freeze keep the frozen enemy from being pushed
		// around; defreeze() puts them back.
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.velocity = Vector3.zero;
		rigidbody.drag = 1000;
		rigidbody.mass = 1000;
		behavior.stopNavigation();
	}
	
	private void defreeze() {
		enemyBigRenderer.material.color = new Color32(130, 130, 130, 255);
		enemyBigRenderer.material.SetFloat("_Intensity", 0.7f);
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		_statusEffect[6].fCurrentTime = 0.0f;
		// Movement starts again from the steering agent's current velocity.
		rigidbody.velocity = hSteering.getVelocity();
		rigidbody.mass = fMass;
		rigidbody.drag = 0;
	}

	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect) {
		return _statusEffect[(int)statusEffect].fCurrentTime > 0.0f;
	}
	
	/// <summary>
	/// Crossfades over 0.2 seconds, sets speed and start time, and records the clip name so pause
	/// and freeze can save and restore its position.
	/// </summary>
	public void playAnimation(string anim, float speed = 1.0f, float fAnimationTime = 0) {
		animation.CrossFade(anim, 0.2f);
		animation[anim].speed = speed;
		animation[anim].time = fAnimationTime;
		sCurrentAnimation = anim;
	}
	

	public override void pause() {
		_bPause = true;
		// The current clip's time is saved so resume() can restart it from the same point.
		fAnimationTime = animation[sCurrentAnimation].time;
		animation.Stop();
		
		CUtil.pauseParticles(goSpawnParticles);
		CUtil.pauseParticles(goSelectedDeathParticles);
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}

	public override void resume() {
		_bPause = false;
		playAnimation(sCurrentAnimation, 1.0f, fAnimationTime);
		_bAnimStopped = false;
		
		CUtil.resumeParticles(goSpawnParticles);
		CUtil.resumeParticles(goSelectedDeathParticles);
		// Resuming always goes back to the moving constraints, whatever state was paused.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
	}	
	
	public override void setZone(CSpawnZone pZone) {
		hZone = pZone;
	}
	
	public string getCurrentAnimation(){
		return sCurrentAnimation;
	}
	
	private void OnCollisionEnter(Collision c) {
		// On any collision, heroes within 2 units are searched; if several are found, the last one
		// in the array gets the credit.
		Collider[] enemies = Physics.OverlapSphere(transform.position, 2.0f);
		
		int idx = -1;
		for(int i = 0; i < enemies.Length; ++i) {
			if(enemies[i].gameObject.tag == "hero")
				idx = i;
		}
		if(idx != -1)
		if(isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) {
			addLife(-(_iCurrentLife));
			enemies[idx].gameObject.transform.GetComponent<CHero>().addEnemyKilled(1, transform, _iMaxLife);
		}
	}
	
	Color32 originalColor;
	
	/// <summary>
	/// Ends the hit flash after 0.1 seconds, going back to red while burning or to the original
	/// colour otherwise; dead enemies keep their death tint.
	/// </summary>
	public System.Collections.IEnumerator damager() {
		yield return new WaitForSeconds (0.1f);
		if(isAlive())
			enemyBigRenderer.material.color = _binFlames ? new Color32(255, 0, 0, 255) : originalColor;
	}

	/// <summary>
	/// The next Update asks the level manager for a new target.
	/// </summary>
	public override void changeTarget(){
		bFindTarget = true;
	}
}
