/*
 * Drives a support companion: two copies of goSupport follow an owner, and for TYPE_OPTION1 both
 * fire through this object's CWeapon when the player aims. setOwner must come before the first
 * Update. reset starts a run of fDuration seconds that ends in ST_DESACTIVE, which hides this
 * object and its copies. A static pause flag is mirrored per instance, and status effects are
 * countdown timers indexed by enum value.
 */
using UnityEngine;

public class CSupport : CCharacter 
{
	public enum SUPPORT_TYPE
	{
		TYPE_OPTION1 = 0,
		TYPE_TORCH,
		TYPE_MAX,
	}
	
	public enum SUPPORT_STATE
	{
		ST_ACTIVE = 0,
		ST_DESACTIVE,
	}
	
	private const int NUM_OPTION1 = 2;
	private const int NUM_TORCH = 2;

	public static bool bPause;
	private GameObject _goOwner;

	public GameObject goSupport;
        private GameObject[] _goSupport;

	public SUPPORT_TYPE type;
	private SUPPORT_STATE _state;

	public float fDuration;
	private float _fCurrentTime;
	private bool _bPause;

	private CInputManager _inputManager;
	
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;

	private void Awake() 
	{
		_inputManager				= CGameManager.instanceInputManager();

		// One slot per status effect, indexed by the enum value cast to int; a value of 12 or more
		// would be out of range.
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[12];
	
	    switch(type)
		{
	        case SUPPORT_TYPE.TYPE_OPTION1:
			_goSupport = new GameObject[NUM_OPTION1];

			for (int i = 0; i < _goSupport.Length; i++)
			{
				_goSupport[i] = (GameObject)GameObject.Instantiate(goSupport);
				_goSupport[i].SetActive(false);
				// Runs once per copy, so CWeapon.start() is called twice for TYPE_OPTION1.
				this.gameObject.GetComponent<CWeapon>().start();
			}
	        break;
	        
	        case SUPPORT_TYPE.TYPE_TORCH:
			_goSupport = new GameObject[NUM_TORCH];
			
			for (int i = 0; i < _goSupport.Length; i++)
			{
				_goSupport[i] = (GameObject)GameObject.Instantiate(goSupport);
				_goSupport[i].SetActive(false);
			}
			break;
		}
	}

	private void Update() 
	{
		// Comparing the static flag with this instance's copy applies pause or resume once per
		// change. While paused, the timers, following and shooting all stop.
		if(bPause != _bPause)
		{
			if (bPause) { _pause(); }
			else        { _resume(); }
		}
		if(_bPause) { return; }
		for (int i = 0; i < _statusEffect.Length; i++)
		{
			if (_statusEffect[i].fCurrentTime > 0) { _statusEffect[i].fCurrentTime -= Time.deltaTime; }
		}
		
	        // When the duration runs out the object deactivates itself, and Unity stops calling
	        // Update on it until reset reactivates it.
	        _fCurrentTime -= Time.deltaTime;
	        if (_fCurrentTime < 0)
	        {
	            setState(SUPPORT_STATE.ST_DESACTIVE);
	        }
	        
		switch(type)
		{
	        case SUPPORT_TYPE.TYPE_OPTION1:
			Vector3 newDir = _goOwner.transform.forward;
			// phi is the owner's heading in the XZ plane, and the copies sit 2 units away at phi
			// minus and plus 1.9 radians, at height 1. Facing +X (phi 0), cos 1.9 is about -0.32
			// and sin 1.9 about 0.95. That puts them near x-0.65, z∓1.89: slightly behind the
			// owner on each side.
			float phi = Mathf.Atan2(newDir.z, newDir.x);
			CWeapon _hWeapon = this.gameObject.GetComponent<CWeapon>();
			_hWeapon.update();
			_goSupport[0].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(phi-1.9f)*2, 1, _goOwner.transform.position.z + Mathf.Sin(phi-1.9f)*2);

			_goSupport[0].transform.forward = newDir;

			_goSupport[1].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(phi+1.9f)*2, 1, _goOwner.transform.position.z + Mathf.Sin(phi+1.9f)*2);
	        
			_goSupport[1].transform.forward = newDir;
	        
			Vector3 vDirShoot = _inputManager.getDirShoot();
			// Both copies fire along the owner's facing only when the weapon is ready and the aim
			// input is non-zero.
			if(_hWeapon.canShoot() && Vector3.Distance(vDirShoot, new Vector3(0, 0, 0)) > 0)
			{
					_hWeapon.shoot(_goSupport[0].transform.position , _goSupport[0].transform.forward,true);
					_hWeapon.shoot(_goSupport[1].transform.position, _goSupport[1].transform.forward, true);
			}

	        break;
	        
	        case SUPPORT_TYPE.TYPE_TORCH:
			// Same placement as TYPE_OPTION1, without firing.
			Vector3 newDir2 = _goOwner.transform.forward;
			float phi2 = Mathf.Atan2(newDir2.z, newDir2.x);

			_goSupport[0].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(phi2-1.9f)*2, 1, _goOwner.transform.position.z + Mathf.Sin(phi2-1.9f)*2);
	        
			_goSupport[0].transform.forward = newDir2;
	        
			_goSupport[1].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(phi2+1.9f)*2, 1, _goOwner.transform.position.z + Mathf.Sin(phi2+1.9f)*2);
	       
			_goSupport[1].transform.forward = newDir2;
	        break;
		}
	}
	
	public void setOwner(GameObject goOwner)
	{
		_goOwner = goOwner;
		
		switch(type)
		{
	        case SUPPORT_TYPE.TYPE_OPTION1:
			// Only TYPE_OPTION1 hands the owner to its weapon.
			this.gameObject.GetComponent<CWeapon>().setOwner(_goOwner);
	        break;
	        
	        case SUPPORT_TYPE.TYPE_TORCH:
	        break;
		}
	}

	/// <summary>
	/// Restarts the timer, shows the object and its copies, and clears the local pause; if the
	/// static flag is still set, the next Update pauses again.
	/// </summary>
	public void reset()
	{
		_fCurrentTime = fDuration;
		setState(SUPPORT_STATE.ST_ACTIVE);
		_bPause = false;
	}

	public void setState(SUPPORT_STATE state)
	{
		_state = state;
		switch(state)
		{
		case SUPPORT_STATE.ST_ACTIVE:
			this.gameObject.SetActive(true);

			for(int i = 0; i < _goSupport.Length; i++)
			{
				_goSupport[i].SetActive(true);
			}

			break;
		case SUPPORT_STATE.ST_DESACTIVE:
			this.gameObject.SetActive(false);
			
			for(int i = 0; i < _goSupport.Length; i++)
			{
				_goSupport[i].SetActive(false);
			}

			break;

		}
	}
	
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;
		
	}
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return _statusEffect[(int)statusEffect].fCurrentTime > 0;
	}

	/// <summary>
	/// Supports take no damage: nothing is applied and false is returned.
	/// </summary>
	public override bool onDamage(int iDamage, GameObject goOther)
	{
		return false;
	}
	
	private void _pause()
	{
		_bPause = true;
	}
	
	private void _resume()
	{
		_bPause = false;
	}
}
