/*
 * Drives one pooled reward object through its visible lifecycle each frame: it fades in for one
 * second, then spins until its lifetime runs out, blinking as a warning in the last two seconds,
 * then deactivates itself. CItemManager.respawnReward configures and activates it. A trigger
 * contact with an object tagged "hero" while the reward is pickable plays a sound, posts a pickup
 * event and sends the reward to release. Once it reaches ST_RELEASE the pool can reuse it, and the
 * static bPause flag freezes every instance.
 */
using UnityEngine;

public class CReward : MonoBehaviour
{
	CItemManager.REWARD_TYPE _type = CItemManager.REWARD_TYPE.TYPE_MAX;
	CItemManager.REWARD_STATE _state = CItemManager.REWARD_STATE.ST_NULL;
	float _fStateTime = 0.0f;
	float _fAuraRotation = 0.0f;
	float _fAlpha = 0.0f;
	/// <summary>
	/// Seconds spent in ST_ROTATING before release; stays -1 until setLifeTime is called.
	/// </summary>
	float _fLifeTime = -1.0f;
	Vector3 _vScale;
	Vector3 _vRot;
	bool _bEnabled = false;
	/// <summary>
	/// Per-instance copy of the static bPause, kept so that Update can detect when the flag
	/// changes.
	/// </summary>
	bool _bPause = false;
	
	public static bool bPause = false;
	
	/// <summary>
	/// Holds a prefab from the inspector until Awake replaces it with a private instance, so each
	/// reward owns its own aura.
	/// </summary>
	public GameObject goParticleAura;
	/// <summary>
	/// Index 0 is the material for ST_ROTATING and index 1 the one for ST_APPEAR, so at least two
	/// are needed.
	/// </summary>
	public Material[] mItemMats;
	Material[] _mMaterials;
	
	CEventPickupReward _hEventPickup;
	CSoundManager _hSoundManager;
	CItemManager _hItemManager;
	CEventManager _hEventManager;
	CProfile _hProfile;
	
	Renderer _rChild;
	bool _bDisappearing = false;
	
	void Awake()
	{
		_type = CItemManager.REWARD_TYPE.TYPE_MAX;
		_state = CItemManager.REWARD_STATE.ST_NULL;
		
		_hSoundManager = CGameManager.instanceSoundManager();
		_hItemManager = CGameManager.instanceItemManager();
		_hEventManager = CGameManager.instanceEventManager();

		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

		// One event object is reused for every pickup by this reward, and its fields are
		// overwritten each time.
		_hEventPickup = new CEventPickupReward();
		
		// Visibility is toggled on the first child's renderer only, so that child must exist and
		// have a renderer.
		_rChild = transform.GetChild(0).renderer;

		goParticleAura = (GameObject)Instantiate(goParticleAura);
		goParticleAura.SetActive(false);
		
		_mMaterials = new Material[mItemMats.Length];
		for(int i = 0; i < _mMaterials.Length; i++)
		{
			_mMaterials[i] = mItemMats[i];
		}
	}


	void Start()
	{	
		_fStateTime = 0.0f;
		_vScale.x = _vScale.y = _vScale.z = 0.0f;
		_fAlpha = 0.0f;
	}
	
	public void reset()
	{
		_type = CItemManager.REWARD_TYPE.TYPE_MAX;
		_state = CItemManager.REWARD_STATE.ST_NULL;
		
		_fStateTime = 0.0f;
		
		_fAlpha = 0.0f;
		
		_bPause = false;
		
		// Leaves the state at ST_NULL, where Update does nothing, so the caller must follow with
		// setState.
		if(goParticleAura) 
		{
			goParticleAura.transform.position = new Vector3(transform.position.x, transform.position.y - 1.15f, transform.position.z);
		}
		goParticleAura.SetActive(true);
	}

	void OnTriggerEnter (Collider collider)
	{
		if(_isPickable() && collider.gameObject.CompareTag("hero"))
			_pickUp(collider.gameObject, true);
	}
	
	void Update()
	{
		// Acts only when the flag changes, so _pause and _resume run once per toggle.
		if(bPause != _bPause)
		{
			if(bPause)
				_pause();
			else
				_resume();
		}
		
		// No time accumulates while the reward is idle or paused, so a pause also freezes the fade
		// and blink timing.
		if(_state == CItemManager.REWARD_STATE.ST_NULL || _bPause)
			return;
		
		_fStateTime += Time.deltaTime;
		_fAuraRotation += Time.deltaTime;
		
        if (_state == CItemManager.REWARD_STATE.ST_ROTATING)
        {
            switch (_type)
            {
                case CItemManager.REWARD_TYPE.TYPE_COIN:
                case CItemManager.REWARD_TYPE.TYPE_AMMO:
                    break;
                default:
                    break;
            }
        }
		
		switch(_state)
		{
				// Fades in over one second, then switches to ST_ROTATING, which restarts the
				// timer.
				case CItemManager.REWARD_STATE.ST_APPEAR:
						_rChild.enabled = true;
	
						_updateRotation();
                        AppearAlpha();			
	
						if(_fStateTime >= 1.0f)
								setState(CItemManager.REWARD_STATE.ST_ROTATING);
						break;
				case CItemManager.REWARD_STATE.ST_ROTATING:
						_updateRotation();
						// With _fLifeTime 10, the child is hidden in (8, 8.25], shown in (8.25,
						// 8.5], and so on in 0.25 s steps, ending shown in (9.75, 10]. Past 10 the
						// reward is released.
						if(_fStateTime > _fLifeTime - 2.0f && _fStateTime <= _fLifeTime - 1.75f) 
						{
								_bDisappearing = true;
								if(_rChild.enabled == true) 
								{
										_rChild.enabled = false;
								}
						} 
						else if(_fStateTime > _fLifeTime - 1.75f && _fStateTime <= _fLifeTime - 1.5f) 
						{
									if(_rChild.enabled == false) 
									{
											_rChild.enabled = true;
									}
						}
						if(_fStateTime > _fLifeTime - 1.5f && _fStateTime <= _fLifeTime - 1.25f) 
						{
									if(_rChild.enabled == true) 
									{
										_rChild.enabled = false;
									}
						} 
						else if(_fStateTime > _fLifeTime - 1.25f && _fStateTime <= _fLifeTime - 1.0f) 
						{
									if(_rChild.enabled == false) 
									{
											_rChild.enabled = true;
									}
						}
						if(_fStateTime > _fLifeTime - 1.0f && _fStateTime <= _fLifeTime - 0.75f) 
						{
									if(_rChild.enabled == true) 
									{
											_rChild.enabled = false;
									}
						} 
						else if(_fStateTime > _fLifeTime - 0.75f && _fStateTime <= _fLifeTime - 0.5f) 
						{
									if(_rChild.enabled == false) 
									{
											_rChild.enabled = true;
									}
						}
						else if(_fStateTime > _fLifeTime - 0.5f && _fStateTime <= _fLifeTime - 0.25f) 
						{
									if(_rChild.enabled == true) 
									{
											_rChild.enabled = false;
									}
						} 
						else if(_fStateTime > _fLifeTime - 0.25f && _fStateTime <= _fLifeTime) 
						{
									if(_rChild.enabled == false) 
									{
											_rChild.enabled = true;
									}
						}
						if(_fStateTime > _fLifeTime)
							setState(CItemManager.REWARD_STATE.ST_RELEASE);
						break;
				case CItemManager.REWARD_STATE.ST_DISAPPEAR:
						_updateRotation();
                        _bDisappearing = false;
                        _fAlpha = 1.0f - _fStateTime;
						break;
				// Lasts a single Update: it moves to ST_RELEASE in the same frame, and the
				// following frame deactivates the object.
				case CItemManager.REWARD_STATE.ST_PICKUP:
						_fAlpha = 1.0f - _fStateTime;
						_vScale.x = _vScale.y = _vScale.z = 1.0f + (_fStateTime * 2.0f);
						setState(CItemManager.REWARD_STATE.ST_RELEASE);
						break;
				// ST_RELEASE is one of the two states that the pool scan in CItemManager treats as
				// free.
				case CItemManager.REWARD_STATE.ST_RELEASE:
						gameObject.SetActive(false);
						goParticleAura.SetActive(false);
            break;
		}
	}
	
	/// <summary>
	/// Yaw grows at 2 radians per second of aura time, converted to degrees, so after 1 s it is
	/// about 114.6 degrees. The pitch from _vRot.x is applied first, then the yaw about the local Y
	/// axis.
	/// </summary>
	void _updateRotation()
	{
		switch(_type)
		{
			case CItemManager.REWARD_TYPE.TYPE_COIN:
            case CItemManager.REWARD_TYPE.TYPE_AMMO:
				_vRot.y = _fAuraRotation * 2.0f * Mathf.Rad2Deg;
				break;
			default:
				break;
		}
	transform.rotation = Quaternion.Euler (_vRot.x, 0.0f, 0.0f);
	transform.Rotate (0, _vRot.y, 0, Space.Self);
	}
	
	
	/// <summary>
	/// Pickable in ST_APPEAR, ST_ROTATING and ST_DISAPPEAR while enabled. Excluding ST_PICKUP stops
	/// repeated trigger contacts from collecting the same reward twice.
	/// </summary>
	bool _isPickable()
	{
		if(!_bEnabled || _state == CItemManager.REWARD_STATE.ST_NULL || _state == CItemManager.REWARD_STATE.ST_RELEASE || _state == CItemManager.REWARD_STATE.ST_PICKUP)
				return false;
		return true;
	}
	
	void _pickUp(GameObject hero, bool bReplicable)
	{		
		switch(_type)
		{
			case CItemManager.REWARD_TYPE.TYPE_COIN:
                _hSoundManager.playSound(CSoundManager.SOUND.SND_REWARD_COIN, this.transform.position, _hProfile.getSoundVol());
                break;
			case CItemManager.REWARD_TYPE.TYPE_AMMO:
				_hSoundManager.playSound(CSoundManager.SOUND.SND_REWARD_AMMO, this.transform.position, _hProfile.getSoundVol());
				break;
		}
		
		_hEventPickup.goReward = gameObject;
		_hEventPickup.goHero = hero;
		_hEventPickup.fTime = Time.time;
		_hEventManager.newEvent(_hEventPickup, bReplicable);
		
		setState(CItemManager.REWARD_STATE.ST_PICKUP);
	}
	
	/// <summary>
	/// Always restarts _fStateTime, even when the new state equals the old one.
	/// </summary>
	public void setState(CItemManager.REWARD_STATE state)
	{
		_state = state;
		_fStateTime = 0.0f;

		switch(state)
		{
			case CItemManager.REWARD_STATE.ST_APPEAR:
				_fAlpha = 0.0f;
				_rChild.material = _mMaterials[1];
				_rChild.material.SetFloat("_Opacity", _fAlpha);
				_rChild.material.color = Color.white;
				_rChild.material.SetFloat("_Intensity", 0.5f);
				break;
			case CItemManager.REWARD_STATE.ST_ROTATING:
				_rChild.material = _mMaterials[0];
				_rChild.material.SetFloat("_Opacity", 1.0f);
				_rChild.material.color = Color.white;
				_rChild.material.SetFloat("_Intensity", 0.5f);
				break;
			case CItemManager.REWARD_STATE.ST_DISAPPEAR:
				break;
			case CItemManager.REWARD_STATE.ST_PICKUP:
				break;			
			case CItemManager.REWARD_STATE.ST_RELEASE:
				break;
		}		
	}
	
	public CItemManager.REWARD_STATE getState()
	{
		return _state;
	}
	
	public CItemManager.REWARD_TYPE getType()
	{
		return _type;
	}
	
	public void setType(CItemManager.REWARD_TYPE type)
	{
		_type = type;
	}
	
	public void setLifeTime(float lifeTime)
	{
		_fLifeTime = lifeTime;
	}
	
	public void setEnabled(bool bEnabled)
	{
		_bEnabled = bEnabled;
	}
	
	void _pause()
	{
		_bPause = true;
	}
	
	void _resume()
	{
		_bPause = false;
	}
	
	/// <summary>
	/// The alpha keeps growing past 1, but opacity is written only while it is at or below 1, so
	/// the material holds its last value up to 1.
	/// </summary>
	void AppearAlpha()
	{
		_fAlpha += Time.deltaTime;
		if(_fAlpha <= 1.0f)
			_rChild.material.SetFloat("_Opacity", _fAlpha);
	}
}
