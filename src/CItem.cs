/*
 * Runs one spawned collectible through its life: it fades in, spins, blinks off and on during the
 * last two seconds of its lifetime, and can be picked up by the hero through a trigger. It ends by
 * handing its type back to its spawn zone. Spawning code must set the type, lifetime, zone and
 * enabled flag and then call setState(ST_APPEAR), because Update does nothing while the state is
 * ST_NULL. All instances share the static bPause flag, which freezes every item's timers. A pickup
 * plays a sound chosen by type and posts a pickup event before the item releases itself.
 */
using UnityEngine;



public class CItem : MonoBehaviour
{
	/// <summary>
	/// Seconds between good/bad flips, used only by TYPE_HOURGLASS2 and TYPE_RUNE while rotating.
	/// </summary>
	public float _fBadTime          = 5.0f;

	/// <summary>
	/// Awake replaces this prefab reference with a clone of its own, so later code moves and
	/// toggles a separate aura for each item.
	/// </summary>
	public GameObject goParticleAura = null;			//espiral de particulas que lo rodea
	/// <summary>
	/// Global pause switch shared by all items; each item compares it with its own _bPause in
	/// Update and follows it.
	/// </summary>
	public static bool bPause;
	private CItemManager.ITEM_TYPE _type          = CItemManager.ITEM_TYPE.TYPE_MAX;


	private CItemManager.ITEM_STATE _state        = CItemManager.ITEM_STATE.ST_NULL;
	private float _fStateTime                     = 0.0f;
	/// <summary>
	/// Countdown to the next good/bad flip. It starts at _fBadTime and refills to it after each
	/// flip; reset() and setState() leave it as it is.
	/// </summary>
	private float _fChangeBadTime                 = 0.0f;
	private float _fAlpha                         = 0.0f;
	private bool _bBadMode                        = false;
	/// <summary>
	/// Total seconds spent in ST_ROTATING before release; the blink phase covers its last two
	/// seconds.
	/// </summary>
	private float _fLifeTime                      = 0.0f;
	/// <summary>
	/// Accumulated unpaused seconds since the item became active; _updateRotation turns it into an
	/// angle.
	/// </summary>
	private float _fAuraRotation                  = 0.0f;
	private Vector3 _vScale                       = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3 _vRot						  = new Vector3(0.0f, 0.0f, 0.0f);
	private float _fRotateAura					  = 0.0f;
	private bool _bEnabled                        = false;
	private bool _bPause						  = false;
	private CSpawnZone _hZone                     = null;

	/// <summary>
	/// One event object per item, refilled and posted again on every pickup.
	/// </summary>
	private CEventPickupItem _hEventPickup        = null;
	private GameObject _auraKiller                = null;
	private CSoundManager _hSoundManager          = null;
	private CItemManager _hItemManager            = null;
	private CEventManager _hEventManager          = null;
	private CProfile _hProfile                    = null;
	/// <summary>
	/// Index 0 is used while rotating and index 1 while appearing, so every type except
	/// TYPE_SHIELD1 needs at least two entries.
	/// </summary>
	public Material[] mItemMats; 	
	private Material[] _mMaterials;
	/// <summary>
	/// Renderer of the first child; the blink and the appear fade act on it.
	/// </summary>
	private Renderer _rChild                  = null;
	private MeshRenderer _rChild2			  = null;
	private bool _bDisappearing                   = false;
	private Color _BadItemColor;

	public Material badItem;
	/// <summary>
	/// Child material captured in Awake, put back when bad mode switches off.
	/// </summary>
	private Material originalMat;

	/// <summary>
	/// Caches managers and child renderers, clones the aura and copies the material array; the item
	/// stays idle until setState is called.
	/// </summary>
	void		Awake()
	{
		_fChangeBadTime = _fBadTime;
		_type           = CItemManager.ITEM_TYPE.TYPE_MAX;
		_state          = CItemManager.ITEM_STATE.ST_NULL;
		_fStateTime     = 0.0f;
		_fAlpha         = 0.0f;
		_bBadMode       = false;
		_vScale.x       =
		_vScale.y		=
		_vScale.z       = 0.0f;
		
		
		_hSoundManager  = CGameManager.instanceSoundManager();
		_hItemManager   = CGameManager.instanceItemManager();
		_hEventManager  = CGameManager.instanceEventManager();
		
		// Needs a scene object named exactly "Profile" with a CProfile component, which supplies
		// the sound volume for pickups.
		_hProfile       = GameObject.Find("Profile").GetComponent<CProfile>();
		_hEventPickup   = new CEventPickupItem();
		
		
		// ITEM living AURA.... 
		goParticleAura = (GameObject) Instantiate(goParticleAura);
		goParticleAura.SetActive(false);		
		// Sets every particle system in the aura clone to loop, so the aura lasts as long as the
		// item is alive.
		ParticleSystem[] particles = goParticleAura.GetComponentsInChildren<ParticleSystem>();		
		for ( int i = 0; i < particles.Length ; i++ )
		{
    		particles[i].loop = true;
		}
		
		_rChild  = transform.GetChild(0).renderer;
		originalMat = _rChild.material;
		_rChild2 = transform.GetChild(0).GetComponent<MeshRenderer>();
		_BadItemColor = new Color32(255,0,0,1);

		// Copies the array elements (the Material references themselves) into a private array that
		// setState indexes.
		_mMaterials = new Material[mItemMats.Length];
		for ( int i = 0; i < _mMaterials.Length ; i++ )
		{
    		_mMaterials[i] = mItemMats[i];
		}
	}

	// Use this for  beforethe first frame update
	void	Start () 
	{
		_fAlpha = 0.0f;
	}

	/// <summary>
	/// Clears type, state, timers and bad mode so a pooled item can be spawned again; callers then
	/// set the type and state afresh.
	/// </summary>
	public void  reset()
	{
		_type = CItemManager.ITEM_TYPE.TYPE_MAX;
		_state = CItemManager.ITEM_STATE.ST_NULL;
		_fStateTime = 0.0f;
		_fAlpha = 0.0f;
		_bBadMode = false;
		_bPause = false;

        if (goParticleAura)
        {
			// Places the aura 0.2 units above the item's current position before it is shown.
			goParticleAura.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.2f, this.transform.position.z); // cheap fix
		}
		goParticleAura.SetActive(true);
                  
                 
	
	}

	/// <summary>
	/// A pickup needs both a pickable state and a collider tagged "hero"; it is always posted as
	/// replicable.
	/// </summary>
	void 	OnTriggerEnter(Collider collider)
	{
		if (_isPickable() && collider.gameObject.CompareTag("hero"))
		{
			_pickUp(collider.gameObject, true);
		}
	}

	void		Update () 
	{
		
		// Acts only when the global flag changes, copying it into this item's own pause flag.
		if (bPause != _bPause)
		{
			if (bPause)
			{
				_pause();
			}
			else
			{
				_resume();
			}
		}
	
		// Idle or paused items skip all timing, so lifetime, spin and the bad-mode countdown all
		// stop.
		if (_state == CItemManager.ITEM_STATE.ST_NULL || _bPause)
		{
			return;
		}
		
		_fStateTime += Time.deltaTime;
		_fAuraRotation += Time.deltaTime;
		_fChangeBadTime -= Time.deltaTime;
		
		if(_state == CItemManager.ITEM_STATE.ST_ROTATING)
		{
			switch (_type)
			{	
				
			case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
			case CItemManager.ITEM_TYPE.TYPE_RUNE:
				// Flips between the bad material and the original each time the countdown runs
				// out. With _fBadTime 5, the item turns bad at 5 s, good at 10 s, and so on.
				if (_fChangeBadTime <= 0.0f)
				{
					_bBadMode = !_bBadMode;
					
						if (_bBadMode)
						{
							if(badItem != null)
							{
								_rChild2.material = badItem;
							}
						}
						else
                        {
                            _rChild2.material = originalMat;
                        }
					
					_fChangeBadTime = _fBadTime;
				}
				break;

			}
		}
		
		
		switch (_state)
		{
		// Keeps the renderer visible and raises opacity for one second, then moves to ST_ROTATING.
		case CItemManager.ITEM_STATE.ST_APPEAR:
			_rChild.enabled = true;
			_updateRotation();
            AppearAlpha();
            if (_fStateTime >= 1.0f)
			{
				setState(CItemManager.ITEM_STATE.ST_ROTATING);
			}
			break;
			
		// Blink schedule: with a lifetime of 10, the item is hidden in (8, 8.25], (8.5, 8.75], (9,
		// 9.25] and (9.5, 9.75], shown in the gaps between, and released after 10.
		case CItemManager.ITEM_STATE.ST_ROTATING:
			
			_updateRotation();
			
			// lifetime reached beginning to disappear
			if ( _fStateTime > (_fLifeTime - 2.0f) && _fStateTime <= (_fLifeTime - 1.75f) )
			{
				_bDisappearing = true;
				
				if (_rChild.enabled == true){ _rChild.enabled = false; }
			}
			else if ( _fStateTime > (_fLifeTime - 1.75f) && _fStateTime <= (_fLifeTime - 1.5f) )
			{
				if (_rChild.enabled == false){ _rChild.enabled = true; }
			}
			
			if ( _fStateTime > (_fLifeTime - 1.5f) && _fStateTime <= (_fLifeTime - 1.25f) )
			{
				if (_rChild.enabled == true){ _rChild.enabled = false; }
			}
			else if ( _fStateTime > (_fLifeTime - 1.25f) && _fStateTime <= (_fLifeTime - 1.0f) )
			{
				if (_rChild.enabled == false){ _rChild.enabled = true; }
			}
			
			if ( _fStateTime > (_fLifeTime - 1.0f) && _fStateTime <= (_fLifeTime - 0.75f) )
			{
				if (_rChild.enabled == true){ _rChild.enabled = false; }
			}
			else if ( _fStateTime > (_fLifeTime - 0.75f) && _fStateTime <= (_fLifeTime - 0.5f) )
			{
				if (_rChild.enabled == false){ _rChild.enabled = true; }
			}
			else if ( _fStateTime > (_fLifeTime - 0.5f) && _fStateTime <= (_fLifeTime - 0.25f) )
			{
				if (_rChild.enabled == true){ _rChild.enabled = false; }
			}
			else if ( _fStateTime > (_fLifeTime - 0.25f) && _fStateTime <= (_fLifeTime) )
			{
				if (_rChild.enabled == false){ _rChild.enabled = true; }
			}
			
			
			// Expiry goes straight to release; this path never passes through ST_DISAPPEAR.
			if (_fStateTime > _fLifeTime)
			{
				setState(CItemManager.ITEM_STATE.ST_RELEASE);
			}
			
			break;
			
		case CItemManager.ITEM_STATE.ST_DISAPPEAR:
			_updateRotation();
			_bDisappearing = false;
			_fAlpha = 1.0f - _fStateTime;
			break;
			
		// Sets the alpha and scale once and moves to release in the same frame, so the item
		// vanishes on the next Update.
		case CItemManager.ITEM_STATE.ST_PICKUP:
			_fAlpha = 1.0f - _fStateTime;
			_vScale.x =
			_vScale.y =
			_vScale.z = 1.0f + _fStateTime * 2.0f;
			setState(CItemManager.ITEM_STATE.ST_RELEASE);
			break;


		// Deactivating the object stops its Update, so the zone gets the type back only once per
		// spawn; setZone must have been called first.
		case CItemManager.ITEM_STATE.ST_RELEASE:
			gameObject.SetActive(false);

			goParticleAura.SetActive(false);
			_hZone.releaseItem(_type);
			break;
		}
	}
	
	/// <summary>
	/// The listed types spin about Y at 2 rad/s, about 114.6° per second. The rest tilt 30° on X
	/// and sway ±15° around 180° on a sine of 2.8 rad/s.
	/// </summary>
	void		_updateRotation()
	{
		switch (_type)
		{
		case CItemManager.ITEM_TYPE.TYPE_POTION:
		case CItemManager.ITEM_TYPE.TYPE_DEATH:
		case CItemManager.ITEM_TYPE.TYPE_GROWUP:
		case CItemManager.ITEM_TYPE.TYPE_GROWDOWN:
		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
		case CItemManager.ITEM_TYPE.TYPE_KILLER:
		case CItemManager.ITEM_TYPE.TYPE_FLUTE:
		case CItemManager.ITEM_TYPE.TYPE_RUNE:
		case CItemManager.ITEM_TYPE.TYPE_HEART:
		case CItemManager.ITEM_TYPE.TYPE_SPEED:
		case CItemManager.ITEM_TYPE.TYPE_SKELETON:
		case CItemManager.ITEM_TYPE.TYPE_BOMB:
		case CItemManager.ITEM_TYPE.TYPE_MEAT:
		case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
		case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
		case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
		case CItemManager.ITEM_TYPE.TYPE_HEART2:
        case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
        case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
        case CItemManager.ITEM_TYPE.TYPE_SHIELD3:

			_vRot.y = _fAuraRotation * 2.0f * Mathf.Rad2Deg;
			break;
			
		default:
			_vRot.x = 30.0f;
			_vRot.y = 180.0f + Mathf.Sin(_fAuraRotation * 2.8f) * 15.0f ;
			break;
		}
		
		// Applies the X tilt first and then turns about the item's local Y axis by the chosen
		// angle.
		transform.rotation = Quaternion.Euler(_vRot.x, 0.0f, 0.0f);
		transform.Rotate( 0, _vRot.y, 0);
		
	}
	
	void		_updateRotationAura()
	{
		if (_fRotateAura >= -360)
		{
			goParticleAura.transform.rotation = Quaternion.Euler(goParticleAura.transform.rotation.x, 
			                                                     goParticleAura.transform.rotation.y,
			                                                     goParticleAura.transform.rotation.z);
			goParticleAura.transform.Rotate( 0, _fRotateAura, 0);
			_fRotateAura -= 2.0f;
		}
		else 
		{
			_fRotateAura = 0.0f;
		}
	}
	
	/// <summary>
	/// The item is pickable only when enabled and in a state other than ST_NULL, ST_RELEASE or
	/// ST_PICKUP, so a second touch during pickup is ignored.
	/// </summary>
	bool 		_isPickable()
	{
		if (_bEnabled == false ||
		    _state == CItemManager.ITEM_STATE.ST_NULL ||
		    _state == CItemManager.ITEM_STATE.ST_RELEASE ||
		    _state == CItemManager.ITEM_STATE.ST_PICKUP)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Plays a sound chosen by type, or by the bad flag for hourglass2/rune, then posts the pickup
	/// event and enters ST_PICKUP.
	/// </summary>
	void		_pickUp(GameObject hero, bool bReplicable)
	{
		switch(_type)
		{	
		case CItemManager.ITEM_TYPE.TYPE_POTION:
		case CItemManager.ITEM_TYPE.TYPE_SKELETON:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_BAD_ITEM,transform.position,_hProfile.getSoundVol());
			break;
			
	  case CItemManager.ITEM_TYPE.TYPE_FREEZER:	
	  case CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT1:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT2:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT3:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT4:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT5:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT6:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT7:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT8:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT9:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT10:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT11:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT12:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT13:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT14:	
	  case CItemManager.ITEM_TYPE.TYPE_SHOOT15:		
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_WEAPON,transform.position,_hProfile.getSoundVol());
			break;

		case CItemManager.ITEM_TYPE.TYPE_HEART:
		case CItemManager.ITEM_TYPE.TYPE_DEMON:
		case CItemManager.ITEM_TYPE.TYPE_TREE:
		case CItemManager.ITEM_TYPE.TYPE_BOMB:
		case CItemManager.ITEM_TYPE.TYPE_MEAT:
		case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
		case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
		case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
		case CItemManager.ITEM_TYPE.TYPE_OPTION1:
		case CItemManager.ITEM_TYPE.TYPE_HEART2:
		case CItemManager.ITEM_TYPE.TYPE_TORCH:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM,transform.position,_hProfile.getSoundVol());
			break;
        case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
        case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
        case CItemManager.ITEM_TYPE.TYPE_SHIELD3:
            _hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_SHIELD, transform.position, _hProfile.getSoundVol());
            break;
		case CItemManager.ITEM_TYPE.TYPE_DEATH:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_BAD_ITEM,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_GROWUP:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GROWUP,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_GROWDOWN:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GROWDOWN,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
		case CItemManager.ITEM_TYPE.TYPE_SPEED:
		case CItemManager.ITEM_TYPE.TYPE_JUMP:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
		case CItemManager.ITEM_TYPE.TYPE_RUNE:
			if (_bBadMode)
				_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_BAD_ITEM,transform.position,_hProfile.getSoundVol());
			else
				_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_KILLER:
			// Clones the second child, plays its particles at the item's position and destroys the
			// clone after two seconds.
			_auraKiller = (GameObject)Instantiate(transform.GetChild(1).gameObject);
			CUtil.playParticles(_auraKiller, transform.position);
			Destroy(this._auraKiller, 2.0f);
			_hSoundManager.playSound(CSoundManager.SOUND.SND_THUNDER,transform.position,_hProfile.getSoundVol());
			break;
		case CItemManager.ITEM_TYPE.TYPE_FLUTE:
			_hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_FLUTE,transform.position,_hProfile.getSoundVol());
			break;
		}
		
		// Fills the shared event with the item, the hero and the current time before it is posted.
		_hEventPickup.goItem = gameObject;
		_hEventPickup.goHero = hero;
		_hEventPickup.fTime  = Time.time;
		_hEventManager.newEvent(_hEventPickup, bReplicable);
        setState(CItemManager.ITEM_STATE.ST_PICKUP);
        
        
        
	}
	
	/// <summary>
	/// Every call restarts the state timer; only ST_APPEAR and ST_ROTATING change materials.
	/// </summary>
	public void    setState(CItemManager.ITEM_STATE state)
	{
		_state = state;
		_fStateTime = 0.0f;

		switch (state)
		{
		case  CItemManager.ITEM_STATE.ST_APPEAR:
			_fAlpha = 0.0f;
			if (_type != CItemManager.ITEM_TYPE.TYPE_SHIELD1)
			{
			    // Starts the appear material fully transparent; AppearAlpha then raises "_Opacity"
			    // over one second.
			    _rChild.material = _mMaterials[1];
			    _rChild.material.SetFloat("_Opacity", _fAlpha);
			}
			
			break;
			
		case CItemManager.ITEM_STATE.ST_ROTATING:
			if (_type != CItemManager.ITEM_TYPE.TYPE_SHIELD1)
			{
			    // Switches to the resting material at full opacity with a white tint.
			    _rChild.material = _mMaterials[0];
			    _rChild.material.SetFloat("_Opacity", 1.0f);
			    _rChild.material.color = Color.white;
			    _rChild.material.SetFloat("_Intensity", 0.25f);
			}
			break;
			
		case CItemManager.ITEM_STATE.ST_DISAPPEAR:
			break;
			
		case CItemManager.ITEM_STATE.ST_PICKUP:
			break;

		case CItemManager.ITEM_STATE.ST_RELEASE:
			break;
		}
	}
	
	public CItemManager.ITEM_STATE    getState()
	{
		return _state;
	}
    public CItemManager.ITEM_TYPE       getType()
    {
        return _type;
    }

    public void	setType(CItemManager.ITEM_TYPE type)
    {
        _type = type;
    }
	
	public bool    isBad()
	{
		return _bBadMode;
	}
	
	/// <summary>
	/// Should be at least 2 seconds so the whole blink schedule fits inside ST_ROTATING.
	/// </summary>
	public void setLifeTime(float lifeTime)
	{
		_fLifeTime = lifeTime;
	}
	
	public void    setEnabled(bool bEnabled)
	{
		_bEnabled = bEnabled;
	}
	
	/// <summary>
	/// The zone given here receives releaseItem when the item ends.
	/// </summary>
	public void    setZone(CSpawnZone hZone)
	{
		_hZone = hZone;
	}
	
	/// <summary>
	/// Called only from Update when the global pause flag changes.
	/// </summary>
	void     _pause()
	{
		_bPause = true;
	}
	
	void     _resume()
	{
		_bPause = false;
	}



	/// <summary>
	/// Raises alpha by the frame time and writes it while it is at most 1, so opacity reaches full
	/// after one second of ST_APPEAR.
	/// </summary>
	private void AppearAlpha()
	{
		_fAlpha += Time.deltaTime;
		if (_fAlpha <= 1.0f)
		{
			_rChild.material.SetFloat("_Opacity", _fAlpha);
		}
	}
}
