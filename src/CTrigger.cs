/*
 * Drives a held-fire stream weapon that follows the owner's weapon bone, counts down a duration
 * and switches itself off when it runs out. A caller must call setOwner before reset, because
 * activation looks up the bone under the owner. Each frame Update aims the owner and the stream,
 * either at the hero's auto-target when it is in range or along the input shot direction. While
 * fire is held, Update turns on the collider, the particles and a looping sound. The trigger
 * callbacks then apply the status effect that matches type to any enemy inside the collider.
 */
using UnityEngine;

public class CTrigger : MonoBehaviour
{
	public static bool bPause = false;

	public TRIGGER_TYPE type;

	public GameObject goTrigger;

	public float timeBetweenDamage;
	/// <summary>
	/// Full active time, copied into _fCurrentTime by reset.
	/// </summary>
	private float fDuration;


	/// <summary>
	/// Keeps the looping sound from being restarted every frame while fire is held.
	/// </summary>
	private bool _bIsPlayingSound;
	private Vector3[] _vPos;

	public enum TRIGGER_STATE			
	{
		ST_ACTIVE = 0,
		ST_DESACTIVE

	};

	public enum TRIGGER_TYPE			
	{
		TYPE_FREEZER = 0,
		TYPE_FLAMETHROWER,
		TYPE_LIGHTNINGWAVE,

		TYPE_MAX

	};

	private float            _fCurrentTime;
	private TRIGGER_STATE    _state;
	private GameObject       _goOwner;
	/// <summary>
	/// Counts down by frame time in Update; OnTriggerStay applies effects once it reaches zero
	/// or below, to every enemy inside during that physics step, and then restarts it.
	/// </summary>
	private float            _nextDamage;
	private float            _fDamageStepTime = -1.0f;
	private GameObject       _goBone;
	private bool             _bPause;

	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
	
	private CInputManager _hInput;
	private CProfile _hProfile;
	private CWeaponManager _hWeaponManager;
	private CSoundManager _hSoundManager;


	void Awake()
	{ 
		_hSoundManager = CGameManager.instanceSoundManager();

		_hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
		_hEventEnemyReceiveDamage.bCriticalDamage = false;
		_hInput = CGameManager.instanceInputManager();
		
		_hProfile = GameObject.Find ("Profile").GetComponent<CProfile>() as CProfile;

	    // Starting deactivated means a later setState(ST_DESACTIVE) does nothing until the trigger
	    // has been activated once.
	    _state = TRIGGER_STATE.ST_DESACTIVE;								
		_nextDamage = timeBetweenDamage;									

		switch(	type ){
			case TRIGGER_TYPE.TYPE_FREEZER:
			break;
			case TRIGGER_TYPE.TYPE_FLAMETHROWER:
			break;
			case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
			break;
		}	

		// Replaces the prefab reference with a hidden instance of it, which setActiveTrigger later
		// toggles.
		goTrigger = (GameObject)Instantiate(goTrigger);
		goTrigger.SetActive(false);

		_hWeaponManager =  GameObject.Find("Managers").GetComponent<CWeaponManager>() ;
		// The duration comes from the CWeapon on the weapon manager's entry at index 5.
		fDuration = _hWeaponManager.goWeapons[5].GetComponent<CWeapon>().fDuration;
	}

	public void                 reset()
	{
		// Restarts the countdown; if the state is already active, setState returns early and the
		// bone is not looked up again.
		_fCurrentTime = fDuration;								
		setState(TRIGGER_STATE.ST_ACTIVE);						
		_bPause = false;								
	}

	public void                 setOwner(GameObject goOwner)
	{
		_goOwner = goOwner;											
	}

	void Update()
	{
		if(_bPause)
			return;
		// Both timers freeze while paused because of the early return above.
		_fCurrentTime -= Time.deltaTime;

		_nextDamage -= Time.deltaTime;
		if(_fCurrentTime < 0.0f){
			// Deactivation disables this GameObject, so Update stops after this frame, though the
			// rest of this frame still runs.
			setState(TRIGGER_STATE.ST_DESACTIVE);
		}
		// Follows the bone found on activation; _goBone is null until setState(ST_ACTIVE) has run.
		transform.position = new Vector3(_goBone.transform.position.x,_goBone.transform.position.y,_goBone.transform.position.z);

		if (_hInput.getShootingState()) {																	
						if(_goOwner.GetComponent<CHero>() != null)
						{
							CHero player = _goOwner.GetComponent<CHero>();
							if (player.getAutoshoot () && player.getTarget() != null &&
								Vector3.Distance(player.getTarget().transform.position, _goOwner.transform.position) <= player.getAutoshootRadius()) 
							{
								Vector3 dir = Vector3.zero;

								dir = player.getTarget().transform.position - this.gameObject.transform.position;
								dir.Normalize();
								// Turns the XZ direction into a yaw in degrees. Atan2 is measured
								// from +x, while the yaw is measured from +z. For example, dir
								// (0,0,1) gives 90 degrees, and -90 + 90 = 0 faces +z; dir (1,0,0)
								// gives 0, and 0 + 90 = 90 faces +x.
								_goOwner.transform.rotation = Quaternion.Euler(0,Mathf.Atan2(dir.z,dir.x)*-57.29578f +90,0);							
								transform.rotation = Quaternion.Euler(0,Mathf.Atan2(dir.z,dir.x)*-57.29578f +90,0);							
							}
							else
							{
								_goOwner.transform.rotation = Quaternion.Euler(0,Mathf.Atan2(_hInput.getDirShoot().z,_hInput.getDirShoot().x)*-57.29578f +90,0);							
								transform.rotation = Quaternion.Euler(0,Mathf.Atan2(_hInput.getDirShoot().z,_hInput.getDirShoot().x)*-57.29578f +90,0);							
							}
						}
						else
						{
							_goOwner.transform.rotation = Quaternion.Euler(0,Mathf.Atan2(_hInput.getDirShoot().z,_hInput.getDirShoot().x)*-57.29578f +90,0);							
							transform.rotation = Quaternion.Euler(0,Mathf.Atan2(_hInput.getDirShoot().z,_hInput.getDirShoot().x)*-57.29578f +90,0);							
						}
								

						// The collider is enabled only while fire is held, so the trigger
						// callbacks only fire during shooting.
						collider.enabled = true;															
						transform.GetChild(0).GetComponent<ParticleSystem>().particleSystem.enableEmission = true;


						// The sound is started in looping mode, so it plays until the release
						// branch or deactivation stops it.
						if(!_bIsPlayingSound)															
						{
							switch(type)
							{
								case TRIGGER_TYPE.TYPE_FREEZER:												
									_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_FREEZER,transform.position,_hProfile.getSoundVol(),true);
								break;
								case TRIGGER_TYPE.TYPE_FLAMETHROWER:
									_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_FLAME,transform.position,_hProfile.getSoundVol(),true);
								break;
								case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
									_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_LIGHTNINGWAVE,transform.position,_hProfile.getSoundVol(),true);
								break;
							}
							_bIsPlayingSound = true;														
							
						}
					}
					
		else 
		{ 																	
			if(_bIsPlayingSound)																			
			{
				switch(type)
				{																							
					case TRIGGER_TYPE.TYPE_FREEZER:
						_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FREEZER);					
						break;
					case TRIGGER_TYPE.TYPE_FLAMETHROWER:
						_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FLAME);
						break;
					case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
						_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_LIGHTNINGWAVE);
						break;
				}
				_bIsPlayingSound = false;																	

			}
			// On release, the collider and emission are switched off, but the countdown keeps
			// running.
			collider.enabled = false;																		
			transform.GetChild(0).GetComponent<ParticleSystem>().particleSystem.enableEmission = false;		
		}
			
	}

	void OnTriggerStay(Collider collider1)
	{
		CEnemy enemy = collider1.GetComponent<CEnemy> ();
		if (enemy != null && (_nextDamage <= 0.0f || Time.fixedTime == _fDamageStepTime)) {
			if (_nextDamage <= 0.0f) {
				_nextDamage = timeBetweenDamage;
				_fDamageStepTime = Time.fixedTime;
			}
			switch(type)
			{
				case TRIGGER_TYPE.TYPE_FREEZER:
					// Freeze strength scales with the current hero's level; for example, level 3
					// gives 6.
					float power = 2.0f*_hProfile.getLevelHero((int)_hProfile.getType());
					enemy.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE,power);
					break;
				case TRIGGER_TYPE.TYPE_FLAMETHROWER:
					enemy.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, 15f);
					break;
				case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
					enemy.addStatusEffect(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE, 15f);
					break;
			}
		}
		}

	/// <summary>
	/// Applies the effect once, on entry, with no _nextDamage check; the freezer uses a fixed 15
	/// here rather than the level-based power.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		CEnemy enemy = c.GetComponent<CEnemy>();
		
		if (enemy != null){
			if(type == TRIGGER_TYPE.TYPE_FREEZER)
				enemy.addStatusEffect (CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 15f);

			else if (type == TRIGGER_TYPE.TYPE_FLAMETHROWER) {
				enemy.addStatusEffect (CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, 15f);
			}
			else if (type == TRIGGER_TYPE.TYPE_LIGHTNINGWAVE) {
				enemy.addStatusEffect (CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE, 15f);
			}
		}
	}


	public void         setState(TRIGGER_STATE state)
	{
		if(_state != state)
		{
			_state = state;
			switch(state)
			{
				case TRIGGER_STATE.ST_ACTIVE :
				
					this.gameObject.SetActive(true);
					// The bone lookup needs _goOwner to have been set and the owner to have this
					// child path.
					_goBone = _goOwner.transform.FindChild("Bn_Shotgun").FindChild("Bn_ShotgunFX").gameObject;
					break;
				case TRIGGER_STATE.ST_DESACTIVE :

					// This stops the particles, hides the object and stops the type's sound, but
					// it leaves _bIsPlayingSound unchanged.
					CUtil.stopParticles(this.gameObject,false);                 
					this.gameObject.SetActive(false);
					
					if(_hSoundManager != null)
					{
						switch(type)
						{
							case TRIGGER_TYPE.TYPE_FREEZER:
								_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FREEZER);
							break;
							case TRIGGER_TYPE.TYPE_FLAMETHROWER:
								_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FLAME);
								break;
							case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
								_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_LIGHTNINGWAVE);
								break;
						}
					}
					break;
			}}
	}

	public void                 pause()
	{
		_bPause = true;							
	}

	public void                 resume()
	{
		_bPause = false;						
	}

	public void                 setActiveTrigger(bool bActive)						
	{
		goTrigger.SetActive(bActive);
	}

	public TRIGGER_STATE        getState()
	{
		return _state;
	}

	public float                getCurrentTime()
	{
		return _fCurrentTime;
	}

	public void                 setTime(float time)
	{
		_fCurrentTime = time;
	}

	public void                 stopTriggerParticles()
	{
		CUtil.stopParticles(this.gameObject, false);
	}

	public void                 setIsPlayingSound(bool b)
	{
		_bIsPlayingSound = b;
	}
	
}
