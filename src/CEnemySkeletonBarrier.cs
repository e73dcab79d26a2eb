/*
 * Runs a skeleton enemy that spawns, idles while turning toward a target within range, takes hit
 * and burn damage, can be frozen, and plays death particles before deactivating. Awake caches
 * managers, registers with the level manager, makes scene copies of the particle prefabs and picks
 * random skins. Start takes its life from the value setConfig stored, so setConfig must run first.
 * Each Update runs _preUpdate, follows the shared pause flag, refreshes the target, ticks burning,
 * then dispatches on _state. The barrier renderer's color shows status: it flashes white on each
 * hit, and damager later restores the color that matches death, freeze, flame or normal.
 */
using System;
using UnityEngine;

public class CEnemySkeletonBarrier: CEnemy
{
	public GameObject goSpawnParticles;
	public GameObject goRedDeathParticles;
	public GameObject goGreenDeathParticles;

	private	GameObject goSelectedDeathParticles;

	float 			_fRotateAuraSpawn;
	public Material[] mSkinMaterials;
	int randMaterial;
	public float fMass;
	CSpawnZone		_hZone;

	/// <summary>
	/// Values are cast straight from CEnemyManager.ENEMY_STATE in setState and getState, so each
	/// number must match the same-named state there or the switches fall through.
	/// </summary>
	public enum SKELETON_BARRIER_STATE
	{
		ST_BORN_TO_KILL = 1,
		ST_WAIT = 13,
		ST_EXPLODE = 9,
		ST_RELEASE = 14,
	};

	bool bDoOnce = true;
	public	float	fIADistance;
	
	SKELETON_BARRIER_STATE			_state;
	SKELETON_BARRIER_STATE			_previousState;
	
	public static bool				bPause = false;
	
	CStatusEfectManager.STRSTATUSEFFECT[]	_statusEffect;
	
	bool			_bPause = false;
	
	float				_fAlpha;
	
	int					_iCurrentLife;
	int					_iMaxLife;

	bool				_bAnimStopped;
	
	CEnemyManager		_hEnemyManager;
	CLevelManager		_hLevelManager;
	CHeroManager		_hHeroManager;
	CEventManager		_hEventManager;
	CSoundManager		_hSoundManager;
	CProfile			_hProfile;
	
	string					_sCurrentAnimation;
	float					_fAnimationTime;

	Animation				_animation;
	
	CLevelManager.STRENEMYCONFIG 	_strEnemyConfig;

	bool					_bDebug = false;

	float 					_fRotationSpeed;
	GameObject				_goTarget;
	
	public Bounds collisionBox;

	Renderer barrierRenderer;
	Color32 _colorShine;


	private void Awake()
	{
		// timeBurn counts down to the next burn tick; Update resets it to 1 second after each
		// tick.
		timeBurn = ratioSecsBurn;

		// Overrides any inspector value, so targets farther than 150 units never drive the state
		// logic.
		fIADistance = 150;

		_hLevelManager = CGameManager.instanceLevelManager();
		_hLevelManager.addSkeletonBarrier(this);
		_hHeroManager = CGameManager.instanceHeroManager();
		_hEventManager = CGameManager.instanceEventManager();
		_hSoundManager = CGameManager.instanceSoundManager();
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();


		// fMass is the normal mass; freeze raises it to 1000 and defreeze restores this value.
		rigidbody.mass = fMass;

		AssignMaterials();
		
		_fAlpha = 1.0f;
		
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_TOTAL];

		_bAnimStopped = false;

		_animation = gameObject.transform.GetComponent<Animation>();

		// Replaces the prefab reference with a scene instance, so later play, pause and stop calls
		// act on this enemy's own copy.
		goSpawnParticles = (GameObject)Instantiate(goSpawnParticles);
		goSpawnParticles.SetActive(false);

		if (_hProfile.getBloodColor())
		{
			goSelectedDeathParticles = (GameObject)Instantiate(goRedDeathParticles);
		}
		else
		{
			goSelectedDeathParticles = (GameObject)Instantiate(goGreenDeathParticles);
		}
		goSelectedDeathParticles.SetActive(false);

		// Captured once here and not refreshed when the enemy moves.
		collisionBox = gameObject.GetComponent<CapsuleCollider>().bounds;

		barrierRenderer = transform.FindChild("CH_Skeleton").renderer;
		// The starting color is kept so damager can return to it when no status applies.
		_colorShine = barrierRenderer.material.color;
	}

	/// <summary>
	/// Clears pause, animation and alpha flags and rerolls skins, but leaves life, state and status
	/// timers unchanged.
	/// </summary>
	public override void reset()
	{
		_bAnimStopped = false;

		_fAlpha = 1.0f;
		
		_bPause = false;
		
		AssignMaterials();
	}

	private void Start()
	{

		_iCurrentLife = _iMaxLife;
		setState(CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL);


		
		damageBurn = damageBurned * _hProfile.getWeaponLevel((int)Resource.weapon.FIRE_SPIKE);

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
	
	protected void _preUpdate()
	{
		if (_bPause)
		{
			return;
		}

		// While dying, waits for the Dead clip to finish, then releases and hides the enemy;
		// nothing else updates in this state.
		if(_state == SKELETON_BARRIER_STATE.ST_EXPLODE)
		{
			if(!animation.IsPlaying("Dead"))
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
				gameObject.SetActive(false);
			}
			return;
		}
		
		// Update status effect time and disable any effect that times have expired
		for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_TOTAL; ++i)
		{		
			// Timers keep dropping below zero; every check treats a value of zero or less as
			// expired.
			_statusEffect[i].fCurrentTime -= Time.deltaTime;
		}

		if (_bFrozen)
		{

			// A frozen enemy stays frozen until its freeze timer runs out; a thawed one resumes
			// the clip saved in addStatusEffect.
			if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0)
			{
				defreeze();
			}
			else
			{
				return;
			}
		}
		else if (_bAnimStopped)
		{
			// Resume current animation
			_playAnimation(_sCurrentAnimation, _fAnimationTime, 1.0f);
			_bAnimStopped = false;
		}
	}
	
	private void Update()
	{
		_preUpdate();
		
		// bPause is static and shared by every instance; comparing it with the per-instance flag
		// calls pause or resume only once per change.
		if (bPause != _bPause)
		{
			if (bPause)
			{
				pause();
			}
			else
			{
				resume();
			}
		}
		
		if (_bPause || _bFrozen)
		{
			return;
		}

		// Picks a new target when there is none or the current one has been deactivated.
		if (_goTarget == null || (_goTarget != null && !_goTarget.activeInHierarchy))
		{
			_goTarget = _hLevelManager.getTarget(false, false, this.transform.position);
		}

		if (_binFlames && _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0)
		{
			deflame();
		}

		if (_binFlames)
		{
			Debug.LogError(timeBurn);
			// A burn tick applies damageBurn once per second: with damageBurned 5 and weapon level
			// 3, a burning enemy loses 15 life each second.
			if (timeBurn < 0f)
			{		
				timeBurn = 1;
				// onDamage adds its argument to life, so damage is passed as a negative number.
				onDamage(-damageBurn);
			}
			else
			{
				Debug.LogError(timeBurn + " DAMAGE");
				timeBurn -= Time.deltaTime;
			}
		}
		else
		{
			timeBurn = 1;
		}

		if (_goTarget && Vector3.Distance(_goTarget.transform.position, transform.position) <= fIADistance)
		{
			switch (_state)
			{
			case SKELETON_BARRIER_STATE.ST_BORN_TO_KILL:
				_updateBornToKill();
				break;
				
			case SKELETON_BARRIER_STATE.ST_WAIT:
				_updateWait();
				break;
			}	
		}
	}	
	
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		_strEnemyConfig = strConf;
		
		_iMaxLife = _iCurrentLife = _strEnemyConfig.iLife;
		
		_fRotationSpeed = _strEnemyConfig.fRotationSpeed;
	}

	/// <summary>
	/// Enables the collider, then moves to the wait state once the Spawn clip stops playing.
	/// </summary>
	private void _updateBornToKill()
	{
		collider.enabled = true;
		if (!_animation.IsPlaying("Spawn"))
		{
			_animation["Idle"].wrapMode = WrapMode.Loop;
			_playAnimation("Idle", 0.0f, 1.0f);
			setState(CEnemyManager.ENEMY_STATE.ST_WAIT);
		}
	}
	
	private void _updateWait()
	{
		Vector3 vTargetPos = _goTarget.transform.position;
		Vector3 vDirection = vTargetPos - gameObject.transform.position;
		// Blends the current forward vector with the target offset scaled by rotation speed and
		// frame time, so a distant target pulls the heading harder than a close one.
		vDirection = gameObject.transform.forward + (vDirection * (_fRotationSpeed * Time.deltaTime));
		vDirection.y = 0;
		vDirection.Normalize();
		// Converts the flattened direction to a yaw angle: direction (1,0,0) gives atan2(0,1)=0,
		// so yaw is 90 and the enemy faces +X.
		gameObject.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(vDirection.z, vDirection.x) * -57.29578f + 90f, 0);
	}

	private void _playAnimation(string anim, float fAnimationTime = 0, float speed = 1.0f)
	{
		// Cross-fades over 0.2 seconds and records the clip name, which pause and freeze use to
		// restore the clip later.
		animation.CrossFade(anim, 0.2f);
		animation[anim].time = fAnimationTime;
		animation[anim].speed = speed;
		_sCurrentAnimation = anim;
	}

	public override void setState(CEnemyManager.ENEMY_STATE state)
	{
		_previousState = _state;
		
		_state = (SKELETON_BARRIER_STATE) state;
		
		switch (_state)
		{
		case SKELETON_BARRIER_STATE.ST_BORN_TO_KILL:
			
			CUtil.playParticles(goSpawnParticles, gameObject.transform.position);
			_playAnimation("Spawn", 0.0f, 1.0f);

			break;
			
		case SKELETON_BARRIER_STATE.ST_WAIT:

			CUtil.stopParticles(goSpawnParticles, false);

			_animation["Idle"].wrapMode = WrapMode.Loop;
			_playAnimation("Idle", 0.0f, 1.0f);


			// Waiting always requests a fresh target, with a first argument different from the one
			// Update uses.
			_goTarget = _hLevelManager.getTarget(true, false, this.transform.position);
			break;
			
		case SKELETON_BARRIER_STATE.ST_EXPLODE:

			// Disabling the collider stops further hits and collisions during the death animation.
			this.collider.enabled = false;
				
			CUtil.playParticles(goSelectedDeathParticles, gameObject.transform.position);
			
			_playAnimation("Dead", 0.0f, 1.0f);		

			break;
			
		case SKELETON_BARRIER_STATE.ST_RELEASE:

			if (_bFrozen)
			{
				defreeze();
			}
			
			// Release clears alpha and thaws the enemy first, so rigidbody settings are normal
			// when the object is reused.
			_fAlpha = 0.0f;
			
			gameObject.SetActive(false);

			break;
		}
	}

	private void AssignMaterials()
	{
		int rand = -1;
		for(int i = 0; i < transform.childCount; ++i)
		{
			if(transform.GetChild(i).tag == "matToChange")
			{  
				// Range(1, 100) on integers yields 1 to 99; with three materials, 47 % 3 = 2
				// selects mSkinMaterials[2]. Each tagged child draws independently.
				randMaterial = UnityEngine.Random.Range(1, 100);
				rand = randMaterial % mSkinMaterials.Length;
				switch (rand)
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
					transform.GetChild(i).renderer.material = mSkinMaterials[0];
					break;
				}
			}
		}
	}

	public override void pause()
	{
		_bPause = true;
		
		// Saves the clip's playback time so resume can restart it from the same point.
		_fAnimationTime = animation[_sCurrentAnimation].time;
		animation.Stop();
		
		CUtil.pauseParticles(goSpawnParticles);
		CUtil.pauseParticles(goSelectedDeathParticles);
	}
	
	public override void resume()
	{
		_bPause = false;
		
		_playAnimation(_sCurrentAnimation, _fAnimationTime, 1.0f);
		
		_bAnimStopped = false;
		
		CUtil.resumeParticles(goSpawnParticles);
		CUtil.resumeParticles(goSelectedDeathParticles);
	}
	
	public override bool onDamage(int iDamage, GameObject goOther = null)
	{
		return addLife(iDamage);
		
	}
	
	/// <summary>
	/// Once life reaches zero, later calls do nothing and return false. The call that brings life
	/// to zero or below returns true and starts dying.
	/// </summary>
	public override bool addLife(int iLife)
	{
		if (_iCurrentLife <= 0)
		{
			return false;
		}
		
		_iCurrentLife += iLife;

		CalculateLife(_iMaxLife, _iCurrentLife);

		// The white flash lasts until damager runs 0.1 seconds later.
		barrierRenderer.material.color = new Color32(255, 255, 255, 255);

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
		return (_iCurrentLife > 0 && _state != SKELETON_BARRIER_STATE.ST_EXPLODE);
	}
	
	public override void die()
	{
		barrierRenderer.material.color = new Color32(130, 130, 130, 255);
		barrierRenderer.material.SetFloat("_Intensity", 0.7f);
		setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
	}
	
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return (CEnemyManager.ENEMY_STATE)_state;
	}
	
	public override CEnemyManager.ENEMY_TYPE getType()
	{
		// Every barrier reports the ghost type; setType below ignores its argument.
		return CEnemyManager.ENEMY_TYPE.TYPE_GHOST;
	}
	
	public override void setType(CEnemyManager.ENEMY_TYPE type)
	{

	}
	
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		// The timer is overwritten, so a second freeze or flame call restarts the duration rather
		// than extending it.
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;
		
		switch (statusEffect)
		{
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
			
			// Store the current time and pause the animation
			_fAnimationTime = animation[_sCurrentAnimation].time;
			animation.Stop();
			// Setting _bAnimStopped makes _preUpdate replay the saved clip once the freeze ends.
			_bAnimStopped = true;
			
			freeze();
			break;
			
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
			flame();
			break;
		}
	}



	private void flame()
	{
		barrierRenderer.material.color = new Color32(255, 0, 0, 255);
		barrierRenderer.material.SetFloat("_Intensity", 0.0f);

		fireEffect.gameObject.SetActive(true);
		_binFlames = true;
	}
	private void deflame()
	{
		barrierRenderer.material.color = new Color32(130, 130, 130, 255);
		barrierRenderer.material.SetFloat("_Intensity", 0.7f);

		fireEffect.gameObject.SetActive(false);
		// Ending the flames also clears the damage-over-time timer.
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOT].fCurrentTime = 0;
		_binFlames = false;
	}


	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		// Reports false for every effect, whatever its timer holds.
		return false;
	}
	
	public override void setZone(CSpawnZone hZone)
	{
		_hZone = hZone;
	}
	
	public override void changeTarget()
	{
	}

	/// <summary>
	/// After 0.1 seconds it picks the color in priority order: dead grey, then frozen blue, then
	/// burning red, then the original color.
	/// </summary>
	public System.Collections.IEnumerator damager()
	{
		yield return new WaitForSeconds(0.1f);
		if (!isAlive())
		{
			barrierRenderer.material.color = new Color32(130, 130, 130, 255);
		}
		else if (_bFrozen)
		{
			barrierRenderer.material.color = new Color32(55, 100, 255, 255);
		}
		else if (_binFlames)
		{
			barrierRenderer.material.color = new Color32(255, 0, 0, 255);
		}
		else
		{
			barrierRenderer.material.color = _colorShine;
		}
	}

	bool _bFrozen = false;

	private void freeze()
	{
		// While frozen the collider is solid and the body is locked, with drag and mass raised to
		// 1000 so collisions cannot move it.
		collider.isTrigger = false;
		barrierRenderer.material.color = new Color32(55, 100, 255, 255);
		barrierRenderer.material.SetFloat("_Intensity", 0.0f);
		_bFrozen = true;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.velocity = Vector3.zero;
		rigidbody.drag = 1000;
		rigidbody.mass = 1000;
	}
	private void defreeze()
	{
		collider.isTrigger = true;
		barrierRenderer.material.color = new Color32(130, 130, 130, 255);
		barrierRenderer.material.SetFloat("_Intensity", 0.7f);
		_bFrozen = false;
		// Unfreezing still locks rotation and vertical position, so the body can move only
		// horizontally.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime = 0;

		rigidbody.mass = fMass;
		rigidbody.drag = 0;
	}

	void OnCollisionEnter(UnityEngine.Collision c)
	{
		// Looks for hero colliders within 2 units of the enemy's center; if several are found, the
		// last one is credited.
		Collider[] grenadesHit = Physics.OverlapSphere(transform.position, 2);
		
		int colliderIndex = -1;
		for(int i = 0; i < grenadesHit.Length; i++)
		{
			if (grenadesHit[i].gameObject.tag == "hero")
			{
				colliderIndex = i;
			}
		}
		
		// Touching a hero kills the enemy only while it is frozen; the hero is credited with one
		// kill and the enemy's maximum life.
		if (colliderIndex != -1 && _bFrozen)
		{
			die();
			grenadesHit[colliderIndex].gameObject.transform.GetComponent<CHero>().addEnemyKilled(1, this.transform, _iMaxLife);
		}
		
	}
}
