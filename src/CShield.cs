/*
 * A timed shield that follows its owner and kills any CEnemy it touches. reset starts the
 * countdown from fDuration and activates it; Update counts down, deactivates it when time runs out
 * and keeps it 1 unit above the owner. setOwner must be called before reset, because activation
 * reads the owner's position. Pausing also freezes every CRotateShield through its static flag.
 */
using UnityEngine;

public class CShield : MonoBehaviour
{
	public static bool bPause;

	private bool _bPause;

	public CShield.SHIELD_TYPE type;

	public float fDuration;

	private float _fCurrentTime;

	private CShield.SHIELD_STATE _state;

	private GameObject _goOwner;

	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;

	private CEventManager _eventManager;

	private void Awake()
	{
		this._eventManager = CGameManager.instanceEventManager();
		this._hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
		this._hEventEnemyReceiveDamage.bCriticalDamage = false;
		// Starts as ST_DESACTIVE without deactivating the object; only setState or setActiveShield
		// hide it.
		this._state = CShield.SHIELD_STATE.ST_DESACTIVE;
	}

	public void reset()
	{
		// getCurrentTime then reports the remaining seconds, falling from fDuration until it drops
		// below zero.
		this._fCurrentTime = this.fDuration;
		this.setState(CShield.SHIELD_STATE.ST_ACTIVE);
		this._bPause = false;
	}

	public void setOwner(GameObject goOwner)
	{
		this._goOwner = goOwner;
	}

	private void Update()
	{
		if (CShield.bPause != this._bPause)
		{
			if (CShield.bPause)
			{
				this._pause();
			}
			else
			{
				this._resume();
			}
		}
		if (this._bPause)
		{
			return;
		}
		this._fCurrentTime -= Time.deltaTime;
		if (this._fCurrentTime < 0f)
		{
			this.setState(CShield.SHIELD_STATE.ST_DESACTIVE);
		}
		// Without an owner the shield stays where it is but still times out.
		if (!this._goOwner)
		{
			return;
		}
		base.transform.position = new Vector3(this._goOwner.transform.position.x, this._goOwner.transform.position.y + 1f, this._goOwner.transform.position.z);
	}

	private void OnTriggerEnter(Collider collider1)
	{
		CEnemy enemy = collider1.GetComponent<CEnemy>();
		if (enemy != null)
		{
			// -int.MaxValue is the largest damage that can be passed as a negative number, since
			// int.MinValue cannot be negated back. The kill is credited without checking
			// onDamage's result, and the owner must carry a CHero.
			enemy.onDamage(-int.MaxValue, this._goOwner);
			CHero ownerHero = this._goOwner.GetComponent<CHero>();
			ownerHero.addEnemyKilled(1, enemy.transform, enemy.iMaxLife);
			this._hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
			this._hEventEnemyReceiveDamage.iDamage = 2147483647;
			this._eventManager.newEvent(this._hEventEnemyReceiveDamage, true);
		}
	}

	public void setState(CShield.SHIELD_STATE state)
	{
		this._state = state;
		if (state == CShield.SHIELD_STATE.ST_ACTIVE)
		{
			base.transform.position = this._goOwner.transform.position;
			base.gameObject.SetActive(true);
		}
		else if (state == CShield.SHIELD_STATE.ST_DESACTIVE)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void _pause()
	{
		CUtil.pauseParticles(base.gameObject);
		// Sets the global rotation pause, which stops every CRotateShield, not just this shield's.
		CRotateShield.bPause = true;
		this._bPause = true;
	}

	private void _resume()
	{
		CUtil.resumeParticles(base.gameObject);
		CRotateShield.bPause = false;
		this._bPause = false;
	}

	public void setActiveShield(bool bActive)
	{
		base.gameObject.SetActive(bActive);
	}

	public CShield.SHIELD_STATE getState()
	{
		return this._state;
	}

	public float getCurrentTime()
	{
		return this._fCurrentTime;
	}

	public void setShieldRenderer(bool bActive)
	{
		// Treats the first child as the visual and toggles only it, leaving the shield object and
		// its timer active.
		base.gameObject.transform.GetChild(0).gameObject.SetActive(bActive);
	}

	public enum SHIELD_STATE
	{
		ST_ACTIVE,
		ST_DESACTIVE
	}

	public enum SHIELD_TYPE
	{
		TYPE_SHIELD1,
		TYPE_SHIELD2,
		TYPE_SHIELD3,
		TYPE_MAX
	}
}
