/*
 * A reusable projectile. spawn copies type, owner and tuning from a template bullet, places the
 * object, turns it along its direction and activates it. Update then counts down its life, moves
 * it by a per-type pattern, and sends it to ST_EXPLODE once it passes its range from the start
 * point or its duration runs out. Unity trigger callbacks route hits through _testCollision, which
 * applies damage with a random critical bonus, posts damage and status-effect events, and decides
 * whether the bullet passes through or explodes. Exploding ends in ST_NULL, which deactivates the
 * object; bombs and dynamite post a blast event first.
 */
using System;
using UnityEngine;

public class CBullet : MonoBehaviour
{
	/// <summary>
	/// Global pause switch shared by every bullet. Each instance notices a change in Update, keeps
	/// its own copy in _bPause, and pauses or resumes its own particles once.
	/// </summary>
	public static bool bPause;

	public CBullet.BULLET_TYPE type;

	private CBullet.BULLET_STATE _state;

	public GameObject _goOwner;

	/// <summary>
	/// Maximum distance from _vOrigen before the bullet explodes. For bombs and dynamite it is also
	/// passed on as the blast's damage radius.
	/// </summary>
	public float _fRage;

	/// <summary>
	/// Remaining life in seconds. Update subtracts frame time and explodes the bullet once this
	/// drops below zero, so after spawning it no longer holds the configured value.
	/// </summary>
	public float _fDuration;

	/// <summary>
	/// Seconds since spawn or since the last hit, because Update zeroes it whenever _bCausedDamage
	/// was set. It gates repeated damage in OnTriggerStay and drives the wobble of TYPE_SHOOT1 and
	/// TYPE_SHOOT15 and the spin of TYPE_BIGBONE, so a hit restarts those patterns.
	/// </summary>
	public float _fCurrentTime;

	public int _iDamage;

	public float _fCriticalDamageMin;

	public float _fCriticalDamageMax;

	public float _fCriticalChance;

	/// <summary>
	/// When false, hits still set _bCausedDamage and can explode the bullet, but no damage, status
	/// effect or damage event is applied.
	/// </summary>
	public bool _bCauseDamage;

	public bool _bThroughHeroes;

	public bool _bThroughEnemies;

	public bool _bThroughBigDecorations;

	public Vector3 _vOrigen;

	public Vector3 _vDir;

	public float _fSpeed;

	public float _fStatusEffectDuration;

	public CStatusEfectManager.STATUS_EFFECT _statusEffect;

	[NonSerialized]
	public GameObject goTarget;

	public float _fBetweenDamageTime;

	/// <summary>
	/// Set by every handled hit in _testCollision and cleared by the next Update after it resets
	/// _fCurrentTime.
	/// </summary>
	public bool _bCausedDamage;

	/// <summary>
	/// A hero collider is a target only while this is true; otherwise heroes match no branch of
	/// _testCollision and are ignored.
	/// </summary>
	public bool _bHurtHeroes;

	private bool _bPause;

	/// <summary>
	/// One event object per kind is created once in Awake and refilled before each post.
	/// </summary>
	private CEventHeroReceiveDamage _hEventHeroReceiveDamage;

	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;

	private CEventDecorationReceiveDamage _hEventDecorationReceiveDamage;

	private CEventStatusEffect _hEventStatusEffect;

	private CEventBlast _hEventBlast;

	private CEventManager _eventManager;

	private CSoundManager _soundManager;

	private CProfile _hProfile;

	private void Awake()
	{
		this._soundManager = CGameManager.instanceSoundManager();
		this._hProfile = CProfile.Instance;
		this._eventManager = CGameManager.instanceEventManager();
		this._hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		this._hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
		this._hEventDecorationReceiveDamage = new CEventDecorationReceiveDamage();
		this._hEventStatusEffect = new CEventStatusEffect();
		this._hEventBlast = new CEventBlast();
		// The status-effect event always names this bullet as originator; only its effect,
		// duration and target change per hit.
		this._hEventStatusEffect.goOriginator = base.gameObject;
	}

	/// <summary>
	/// Awake must have run so the event objects exist, and hBullet's _goOwner becomes this bullet's
	/// owner. vDir is used as given; movement multiplies it by _fSpeed, so its length scales the
	/// speed.
	/// </summary>
	public void spawn(CBullet hBullet, bool bCauseDamage, Vector3 vOrigen, Vector3 vDir)
	{
		this.setState(CBullet.BULLET_STATE.ST_MOVE);
		this._bCauseDamage = bCauseDamage;
		this.type = hBullet.type;
		base.transform.position = vOrigen;
		// Heading in radians on the XZ plane. For example, vDir (0,0,1) gives π/2, and times
		// -57.29578 that becomes a yaw of -90 degrees. The sign is flipped because Unity's
		// positive Y rotation turns the other way from Atan2, so local X points along vDir.
		float f = Mathf.Atan2(vDir.z, vDir.x);
		base.transform.rotation = Quaternion.Euler(0f, f * -57.29578f, 0f);
		// Rotate takes degrees, so this adds a further yaw of f degrees, about 1.57 in the example
		// above, on top of the converted heading.
		base.transform.Rotate(new Vector3(0f, f, 0f), Space.Self);
		this._vOrigen = vOrigen;
		this._vDir = vDir;
		this._fCurrentTime = 0f;
		this._goOwner = hBullet._goOwner;
		this._hEventHeroReceiveDamage.goOwner = this._goOwner;
		this._hEventEnemyReceiveDamage.goHero = this._goOwner;
		this._hEventDecorationReceiveDamage.goHero = this._goOwner;
		// Decoration hits never roll a critical, so this flag is set once per spawn.
		this._hEventDecorationReceiveDamage.bCriticalDamage = false;
		this._bPause = false;
		base.gameObject.SetActive(true);
		// setConfig copies only tuning values; type and owner were taken above because it does not
		// copy them.
		this.setConfig(hBullet);
		CUtil.playParticles(base.gameObject, base.gameObject.transform.position);
	}

	public void setOwner(GameObject goOwner)
	{
		this._goOwner = goOwner;
	}

	private void Update()
	{
		// React only to a change of the global flag, so particles are paused or resumed once
		// instead of every frame.
		if (CBullet.bPause != this._bPause)
		{
			if (CBullet.bPause)
			{
				this._pause();
			}
			else
			{
				this._resume();
			}
		}
		// While paused, returning here freezes both timers and movement.
		if (this._bPause)
		{
			return;
		}
		this._fDuration -= Time.deltaTime;
		this._fCurrentTime += Time.deltaTime;
		// A hit recorded since the last Update restarts the time-since-last-damage clock.
		if (this._bCausedDamage)
		{
			this._fCurrentTime = 0f;
			this._bCausedDamage = false;
		}
		// Range is the straight-line distance from the spawn point. setState deactivates the
		// object, but the movement switch below still runs for this frame.
		if (Vector3.Distance(base.transform.position, this._vOrigen) > this._fRage || this._fDuration < 0f)
		{
			this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
		}
		switch (this.type)
		{
		case CBullet.BULLET_TYPE.TYPE_SHOOT1:
		{
			Vector3 a;
			// Wobbling shot: the _fSpeed part along X is scaled by cos(7t) and along Z by sin(7t),
			// then a steady 7 units per second along _vDir is added. With _vDir (1,0,0) and
			// _fSpeed 10, X speed is 17 at t=0 and -3 near t=0.45 s, so the shot surges and
			// briefly backs up.
			a.x = base.transform.position.x + this._vDir.x * this._fSpeed * Time.deltaTime * Mathf.Cos(this._fCurrentTime * 7f);
			a.y = base.transform.position.y;
			a.z = base.transform.position.z + this._vDir.z * this._fSpeed * Time.deltaTime * Mathf.Sin(this._fCurrentTime * 7f);
			a.x += this._vDir.x * 7f * Time.deltaTime;
			a.z += this._vDir.z * 7f * Time.deltaTime;
			base.transform.position = a;
			break;
		}
		case CBullet.BULLET_TYPE.TYPE_SHOOT6:
		case CBullet.BULLET_TYPE.TYPE_SHOOT9:
			base.transform.position = new Vector3(base.transform.position.x + this._vDir.x * this._fSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z + this._vDir.z * this._fSpeed * Time.deltaTime);
			// Spins about its own right axis at 200 degrees per second while travelling straight.
			base.transform.RotateAround(base.transform.position, base.transform.right, 200f * Time.deltaTime);
			break;
		case CBullet.BULLET_TYPE.TYPE_SHOOT7:
			base.transform.position = new Vector3(base.transform.position.x + this._vDir.x * this._fSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z + this._vDir.z * this._fSpeed * Time.deltaTime);
			break;
		// Update leaves these types where spawn put them.
		case CBullet.BULLET_TYPE.TYPE_SHOOT8:
		case CBullet.BULLET_TYPE.TYPE_SHOOT14:
			break;
		case CBullet.BULLET_TYPE.TYPE_SHOOT15:
		{
			Vector3 a;
			// Same wobble as TYPE_SHOOT1, except the oscillating part ignores _fSpeed and uses
			// only _vDir's length, and the steady forward speed is 20 units per second.
			a.x = base.transform.position.x + this._vDir.x * Time.deltaTime * Mathf.Cos(this._fCurrentTime * 7f);
			a.y = base.transform.position.y;
			a.z = base.transform.position.z + this._vDir.z * Time.deltaTime * Mathf.Sin(this._fCurrentTime * 7f);
			a.x += this._vDir.x * 20f * Time.deltaTime;
			a.z += this._vDir.z * 20f * Time.deltaTime;
			base.transform.position = a;
			break;
		}
		// Also left unmoved. Bombs, dynamite and meat are ignored by OnTriggerEnter too, so within
		// this class they explode only when _fDuration runs out.
		case CBullet.BULLET_TYPE.TYPE_TREE:
		case CBullet.BULLET_TYPE.TYPE_MEAT:
		case CBullet.BULLET_TYPE.TYPE_BOMB:
		case CBullet.BULLET_TYPE.TYPE_ENERGY1:
		case CBullet.BULLET_TYPE.TYPE_DYNAMITE:
		case CBullet.BULLET_TYPE.TYPE_DYNAMITE2:
			break;
		case CBullet.BULLET_TYPE.TYPE_BIGBONE:
			base.transform.position = new Vector3(base.transform.position.x + this._vDir.x * this._fSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z + this._vDir.z * this._fSpeed * Time.deltaTime);
			// Yaw is set absolutely from _fCurrentTime at 2 radians, about 114.6 degrees, per
			// second, so it starts again from zero after each hit.
			base.transform.rotation = Quaternion.Euler(0f, this._fCurrentTime * 2f * 57.29578f, 0f);
			break;
		default:
			// Straight line on the XZ plane at _fSpeed, with height unchanged.
			base.transform.position = new Vector3(base.transform.position.x + this._vDir.x * this._fSpeed * Time.deltaTime, base.transform.position.y, base.transform.position.z + this._vDir.z * this._fSpeed * Time.deltaTime);
			break;
		}
	}

	private void OnTriggerStay(Collider collider1)
	{
		// Piercing types hit repeatedly while overlapping, but only after _fCurrentTime exceeds
		// _fBetweenDamageTime. Any hit makes Update zero _fCurrentTime, so a value of 0.5 allows a
		// hit roughly every half second.
		if ((this.type == CBullet.BULLET_TYPE.TYPE_SHOOT6 || this.type == CBullet.BULLET_TYPE.TYPE_SHOOT9 || this.type == CBullet.BULLET_TYPE.TYPE_ENERGY1) && this._fCurrentTime > this._fBetweenDamageTime)
		{
			this._testCollision(collider1);
		}
	}

	private void OnTriggerEnter(Collider collider1)
	{
		// Single hits count only while moving. Types handled by OnTriggerStay are excluded so they
		// hit only through that timed path, and meat, bomb and dynamite never react to entering a
		// trigger.
		if (this._state != CBullet.BULLET_STATE.ST_MOVE || this.type == CBullet.BULLET_TYPE.TYPE_MEAT || this.type == CBullet.BULLET_TYPE.TYPE_SHOOT6 || this.type == CBullet.BULLET_TYPE.TYPE_SHOOT9 || this.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 || this.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE || this.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2 || this.type == CBullet.BULLET_TYPE.TYPE_BOMB)
		{
			return;
		}
		this._testCollision(collider1);
	}

	/// <summary>
	/// Checks targets in a fixed order (enemy, decoration, ghost tree, hero when _bHurtHeroes,
	/// Sarkon) and handles only the first match. onDamage receives damage as a negative number,
	/// while events carry it positive. Every handled branch sets _bCausedDamage, even when
	/// _bCauseDamage is false.
	/// </summary>
	private void _testCollision(Collider collider1)
	{
		CEnemy enemy = collider1.GetComponent<CEnemy>();
		CDecoration decoration = collider1.GetComponent<CDecoration>();
		CHero hero = collider1.GetComponent<CHero>();
		CEnemyGhostTreeNew ghostTree = collider1.GetComponent<CEnemyGhostTreeNew>();
		CEnemySarkon sarkon = collider1.GetComponent<CEnemySarkon>();
		if (enemy != null)
		{
			this._hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
			if (this._bCauseDamage)
			{
				int iDamage = this._iDamage;
				// Critical roll, for example with _iDamage 10, chance 0.25 and range 0.5 to 1.0: a
				// roll of 0.1 with multiplier 0.8 adds (int)8, giving 18. A chance of 0 never
				// crits.
				if (UnityEngine.Random.Range(0f, 1f) < this._fCriticalChance)
				{
					iDamage += (int)((float)this._iDamage * UnityEngine.Random.Range(this._fCriticalDamageMin, this._fCriticalDamageMax));
					this._hEventEnemyReceiveDamage.bCriticalDamage = true;
				}
				else
				{
					this._hEventEnemyReceiveDamage.bCriticalDamage = false;
				}
				// A true result counts as a kill and is credited to the owner's hero if it has
				// one, so _goOwner must not be null here. The status effect is applied only to a
				// target that survived.
				if (enemy.onDamage(-iDamage, this._goOwner))
				{
					hero = this._goOwner.GetComponent<CHero>();
					if (hero)
					{
						hero.addEnemyKilled(1, enemy.transform, enemy.iMaxLife);
					}
				}
				else if (this._statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_NULL)
				{
					this._hEventStatusEffect.statusEffect = this._statusEffect;
					this._hEventStatusEffect.fDuration = this._fStatusEffectDuration;
					this._hEventStatusEffect.goTarget = enemy.gameObject;
					this._eventManager.newEvent(this._hEventStatusEffect, true);
				}
				this._hEventEnemyReceiveDamage.iDamage = iDamage;
				this._eventManager.newEvent(this._hEventEnemyReceiveDamage, true);
			}
			// Piercing enemies keeps the bullet alive; otherwise it ends now.
			if (!this._bThroughEnemies)
			{
				this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
			}
			this._bCausedDamage = true;
		}
		else if (decoration != null)
		{
			if (!decoration.isDestroyed())
			{
				if (this._bCauseDamage)
				{
					// Decorations take flat damage, with no critical roll and no status effect.
					decoration.onDamage(-this._iDamage, this._goOwner);
					this._hEventDecorationReceiveDamage.goDecoration = collider1.gameObject;
					this._hEventDecorationReceiveDamage.iDamage = this._iDamage;
					this._eventManager.newEvent(this._hEventDecorationReceiveDamage, true);
				}
				// Any big decoration stops the bullet; _bThroughBigDecorations only lets it pass
				// smaller ones. TYPE_SHOOT13 never stops on a standing decoration.
				if (!this._bThroughBigDecorations || decoration.bBigDecoration)
				{
					if (this.type != CBullet.BULLET_TYPE.TYPE_SHOOT13)
					{
						this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
					}
				}
			}
			else if (!decoration.bIgnoreCollisionDestroyed && (!this._bThroughBigDecorations || decoration.bBigDecoration))
			{
				// A destroyed decoration still blocks by the same big-decoration rule unless
				// flagged to be ignored; TYPE_SHOOT13 is not exempt here.
				this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
			}
			this._bCausedDamage = true;
		}
		else if (ghostTree != null)
		{
			// Ghost trees take flat damage, with no critical, kill credit or status effect, and
			// the bullet can still stop on a dead one.
			if (!ghostTree.isDead() && this._bCauseDamage)
			{
				ghostTree.onDamage(-this._iDamage, this._goOwner);
				this._hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
				this._hEventEnemyReceiveDamage.iDamage = this._iDamage;
				this._hEventEnemyReceiveDamage.bCriticalDamage = false;
				this._eventManager.newEvent(this._hEventEnemyReceiveDamage, true);
			}
			if (!this._bThroughEnemies)
			{
				this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
			}
			this._bCausedDamage = true;
		}
		else if (this._bHurtHeroes && hero != null)
		{
			// Same critical and status rules as enemies, but a kill credits addHeroKilled and
			// _bThroughHeroes decides whether the bullet stops.
			this._hEventHeroReceiveDamage.goHero = collider1.gameObject;
			if (this._bCauseDamage)
			{
				int iDamage = this._iDamage;
				if (UnityEngine.Random.Range(0f, 1f) < this._fCriticalChance)
				{
					iDamage += (int)((float)this._iDamage * UnityEngine.Random.Range(this._fCriticalDamageMin, this._fCriticalDamageMax));
					this._hEventHeroReceiveDamage.bCriticalDamage = true;
				}
				else
				{
					this._hEventHeroReceiveDamage.bCriticalDamage = false;
				}
				if (hero.onDamage(-iDamage, this._goOwner))
				{
					CHero ownerHero = this._goOwner.GetComponent<CHero>();
					if (ownerHero)
					{
						ownerHero.addHeroKilled(1);
					}
				}
				else if (this._statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_NULL)
				{
					this._hEventStatusEffect.statusEffect = this._statusEffect;
					this._hEventStatusEffect.fDuration = this._fStatusEffectDuration;
					this._hEventStatusEffect.goTarget = hero.gameObject;
					this._eventManager.newEvent(this._hEventStatusEffect, true);
				}
				this._hEventHeroReceiveDamage.iDamage = iDamage;
				this._eventManager.newEvent(this._hEventHeroReceiveDamage, true);
			}
			if (!this._bThroughHeroes)
			{
				this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
			}
			this._bCausedDamage = true;
		}
		else if (sarkon != null)
		{
			this._hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
			if (this._bCauseDamage)
			{
				int iDamage = this._iDamage;
				if (UnityEngine.Random.Range(0f, 1f) < this._fCriticalChance)
				{
					iDamage += (int)((float)this._iDamage * UnityEngine.Random.Range(this._fCriticalDamageMin, this._fCriticalDamageMax));
					this._hEventEnemyReceiveDamage.bCriticalDamage = true;
				}
				else
				{
					this._hEventEnemyReceiveDamage.bCriticalDamage = false;
				}
				// The result of onDamage is not read, so this branch gives no kill credit and no
				// status effect.
				sarkon.onDamage(-iDamage, this._goOwner);
				this._hEventEnemyReceiveDamage.iDamage = iDamage;
				this._eventManager.newEvent(this._hEventEnemyReceiveDamage, true);
			}
			if (!this._bThroughEnemies)
			{
				this.setState(CBullet.BULLET_STATE.ST_EXPLODE);
			}
			this._bCausedDamage = true;
		}
	}

	/// <summary>
	/// ST_EXPLODE is transient: after the optional blast it recurses into ST_NULL, so _state ends
	/// as ST_NULL and getState never reports ST_EXPLODE afterwards.
	/// </summary>
	private void setState(CBullet.BULLET_STATE state)
	{
		this._state = state;
		switch (state)
		{
		case CBullet.BULLET_STATE.ST_NULL:
			base.gameObject.SetActive(false);
			break;
		case CBullet.BULLET_STATE.ST_MOVE:
			base.gameObject.SetActive(true);
			break;
		case CBullet.BULLET_STATE.ST_EXPLODE:
			if (this.type == CBullet.BULLET_TYPE.TYPE_BOMB || this.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE || this.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
			{
				this._hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION;
				this._hEventBlast.goOwner = this._goOwner;
				// The blast sits at ground height (Y 0) under the bullet and reuses _fRage as its
				// radius along with the bullet's critical settings.
				this._hEventBlast.vPos = new Vector3(base.transform.position.x, 0f, base.transform.position.z);
				this._hEventBlast.vDir = Vector3.zero;
				this._hEventBlast.iDamage = this._iDamage;
				this._hEventBlast.fDamageRadius = this._fRage;
				this._hEventBlast.fDuration = 2f;
				this._hEventBlast.fCriticalDamageMin = this._fCriticalDamageMin;
				this._hEventBlast.fCriticalDamageMax = this._fCriticalDamageMax;
				this._hEventBlast.fCriticalChance = this._fCriticalChance;
				this._hEventBlast.bCauseDamage = false;
				this._eventManager.newEvent(this._hEventBlast, true);
				this._soundManager.playSound(CSoundManager.SOUND.SND_BOMB_EXPLOSION, base.transform.position, this._hProfile.getSoundVol());
			}
			this.setState(CBullet.BULLET_STATE.ST_NULL);
			break;
		}
	}

	public CBullet.BULLET_STATE getState()
	{
		return this._state;
	}

	/// <summary>
	/// Copies tuning from a template; type, owner, position and state are left to spawn.
	/// </summary>
	public void setConfig(CBullet hBullet)
	{
		this._fDuration = hBullet._fDuration;
		this._fSpeed = hBullet._fSpeed;
		this._fRage = hBullet._fRage;
		this._bThroughHeroes = hBullet._bThroughHeroes;
		this._bThroughEnemies = hBullet._bThroughEnemies;
		this._bThroughBigDecorations = hBullet._bThroughBigDecorations;
		this._iDamage = hBullet._iDamage;
		this._fCriticalDamageMin = hBullet._fCriticalDamageMin;
		this._fCriticalDamageMax = hBullet._fCriticalDamageMax;
		this._fCriticalChance = hBullet._fCriticalChance;
		this._fStatusEffectDuration = hBullet._fStatusEffectDuration;
		this._statusEffect = hBullet._statusEffect;
		this._fBetweenDamageTime = hBullet._fBetweenDamageTime;
		this._bHurtHeroes = hBullet._bHurtHeroes;
		this.goTarget = hBullet.goTarget;
	}

	/// <summary>
	/// Sets the same fields as the template overload from explicit values and leaves type, owner
	/// and state alone.
	/// </summary>
	public void setConfig(int iDamage, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, float fRage, float fBulletDuration, float fBulletSpeed, bool bThroughHeroes, bool bThroughEnemies, bool bThroughBigDecorations, CStatusEfectManager.STATUS_EFFECT statusEffect, float fStatusEffectDuration, float fBetweenDamageTime, bool bHurtHeroes, GameObject goTarget)
	{
		this._fDuration = fBulletDuration;
		this._fSpeed = fBulletSpeed;
		this._fRage = fRage;
		this._bThroughHeroes = bThroughHeroes;
		this._bThroughEnemies = bThroughEnemies;
		this._bThroughBigDecorations = bThroughBigDecorations;
		this._iDamage = iDamage;
		this._fCriticalDamageMin = fCriticalDamageMin;
		this._fCriticalDamageMax = fCriticalDamageMax;
		this._fCriticalChance = fCriticalChance;
		this._fStatusEffectDuration = fStatusEffectDuration;
		this._statusEffect = statusEffect;
		this._fBetweenDamageTime = fBetweenDamageTime;
		this._bHurtHeroes = bHurtHeroes;
		this.goTarget = goTarget;
	}

	public float getRage()
	{
		return this._fRage;
	}

	/// <summary>
	/// After Update has run, this is the remaining life, not the configured duration.
	/// </summary>
	public float getDuration()
	{
		return this._fDuration;
	}

	private void _pause()
	{
		CUtil.pauseParticles(base.gameObject);
		this._bPause = true;
	}

	private void _resume()
	{
		CUtil.resumeParticles(base.gameObject);
		this._bPause = false;
	}

	public enum BULLET_STATE
	{
		ST_NULL,
		ST_MOVE,
		ST_EXPLODE
	}

	public enum BULLET_TYPE
	{
		TYPE_SHOOT0,
		TYPE_SHOOT1,
		TYPE_SHOOT2,
		TYPE_SHOOT3,
		TYPE_SHOOT4,
		TYPE_SHOOT5,
		TYPE_SHOOT6,
		TYPE_SHOOT7,
		TYPE_SHOOT8,
		TYPE_SHOOT9,
		TYPE_SHOOT10,
		TYPE_SHOOT11,
		TYPE_SHOOT12,
		TYPE_SHOOT13,
		TYPE_SHOOT14,
		TYPE_SHOOT15,
		TYPE_BOMB,
		TYPE_MEAT,
		TYPE_ENERGY1,
		TYPE_DYNAMITE,
		TYPE_DYNAMITE2,
		TYPE_TREE,
		TYPE_CARD,
		TYPE_BONE,
		TYPE_PLANT,
		TYPE_FIREBALL,
		TYPE_FIREBALL_BIG,
		TYPE_OPTION1,
		TYPE_BIGBONE,
		TYPE_MUTANT_SPIDER,
		TYPE_ROCK,
		TYPE_MAX
	}
}
