/*
 * The player's hero. CHeroManager instantiates it from its prefab (tagged "hero", with a collider, a
 * rigidbody and an Animation) and calls start once the level's managers exist. Each frame it walks by the
 * input manager's direction, jumps and casts the Odin special while those status effects last, fires its
 * weapons from the weapon manager (timed weapons fall back to the default shot, and picked weapons spend
 * ammo), and keeps the HUD's life, blood and counters in step. Its counts of kills and crystals are what the
 * level managers read for the mission targets.
 */
using UnityEngine;
using System.Collections;

public class CHero : CCharacter
{
	/// <summary>
	/// Shared by every hero. Update compares it with _bPause to catch the frame it changes, and
	/// onDamage ignores blows while it is set.
	/// </summary>
	public static bool bPause;

	public float fSpeed = 6f;
	public float fJumpSpeed = 7f;
	public float fAutoshootRadius = 15f;
	public float fBloodTime = 0.3f;
	public GameObject goFlash;
	public GameObject goOdin;
	public GameObject[] goTriggers;
	public ExpNumberLog expNumberLogPrefab;
	public Color[] vFlashColors;

	private CHeroManager.HERO_STATE _state = CHeroManager.HERO_STATE.ST_NULL;
	private int _iCurrentLife;
	private int _iMaxLife;
	private bool _bSpawned;
	private bool _bBlocked;
	private bool _bGodMode;
	private bool _bInMud;
	/// <summary>
	/// This hero's copy of bPause, so the pause and resume work in Update runs once per change.
	/// </summary>
	private bool _bPause;
	/// <summary>
	/// Set by the air jump and cleared on touching ground, so DOUBLE_JUMP gives one extra jump per
	/// flight.
	/// </summary>
	private bool _bDoubleJumped;
	/// <summary>
	/// Seconds left of the Odin swing; while it is above zero no new swing can start.
	/// </summary>
	private float _fOdinTime;
	/// <summary>
	/// Where the current clip was when the pause began, written back on resume so the clip
	/// continues instead of restarting.
	/// </summary>
	private float _fAnimationTime;

	private int _iKilledEnemies;
	private int _iPickedCrystals;
	private int _iItemsPicked;
	private int _iWeaponsPicked;
	private int _iShieldsPicked;
	private int _iHeroesKilled;

	/// <summary>
	/// One timer per STATUS_EFFECT value, indexed by the enum; an effect counts as active while its
	/// time is above zero.
	/// </summary>
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_TOTAL];
	/// <summary>
	/// The scale before any BIG or SMALL effect, captured in start and restored by spawn and by the
	/// expiry of either effect.
	/// </summary>
	private Vector3 _vInitialScale;

	private CWeapon _primaryWeapon;
	private CWeapon _secundaryWeapon;
	private CTrigger[] _triggers;
	private CTrigger _activeTrigger;
	private CShield _shield;
	private CWeaponOdin _weaponOdin;

	private CInputManager _hInput;
	private CWeaponManager _hWeaponManager;
	private CLevelManager _hLevelManager;
	private CProfile _hProfile;
	private CHud _hHud;
	private Animation _animation;
	/// <summary>
	/// Name of the last clip played, used by the pause code to save and restore its time.
	/// </summary>
	private string _sCurrentAnimation = "";

	/// <summary>
	/// Order matters: the managers are fetched before setPrimaryWeapon, which takes its weapon from
	/// the weapon manager. Update does nothing while _hInput is null, so the hero stays idle until
	/// start runs.
	/// </summary>
	public void start()
	{
		_hInput = CGameManager.instanceInputManager();
		_hWeaponManager = CGameManager.instanceWeaponManager();
		_hLevelManager = CGameManager.instanceLevelManager();
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_hHud = GameObject.Find("Hud").GetComponent<CHud>();
		_animation = animation;
		_vInitialScale = transform.localScale;

		setPrimaryWeapon(CBullet.BULLET_TYPE.TYPE_SHOOT0);

		// One instance per trigger prefab, kept inactive; setTrigger indexes this array by
		// TRIGGER_TYPE, so goTriggers must be ordered as that enum.
		_triggers = new CTrigger[goTriggers.Length];
		for (int i = 0; i < goTriggers.Length; i++)
		{
			_triggers[i] = ((GameObject)Instantiate(goTriggers[i])).GetComponent<CTrigger>();
			_triggers[i].gameObject.SetActive(false);
		}

		if (goOdin != null)
		{
			_weaponOdin = goOdin.GetComponent<CWeaponOdin>();
			_weaponOdin.setHero(this);
			_weaponOdin.setActtack(false);
		}

		if (expNumberLogPrefab != null)
		{
			ExpNumberLog expNumber = ((GameObject)Instantiate(expNumberLogPrefab.gameObject)).GetComponent<ExpNumberLog>();
			expNumber.Init(gameObject);
			_hProfile.setNumberExp(expNumber);
		}
	}

	/// <summary>
	/// Resets the kill and crystal counts, every status timer and any BIG or SMALL scale, but
	/// leaves life as it is. The state passes through ST_SPAWN straight to ST_STANDBY, both playing
	/// the Standby loop.
	/// </summary>
	public void spawn()
	{
		_iKilledEnemies = 0;
		_iPickedCrystals = 0;
		for (int i = 0; i < _statusEffect.Length; i++) _statusEffect[i].fCurrentTime = 0f;
		transform.localScale = _vInitialScale;
		_bBlocked = false;
		// die disables the collider, so a respawn has to turn it back on.
		collider.enabled = true;
		setState(CHeroManager.HERO_STATE.ST_SPAWN);
		_bSpawned = true;
		setState(CHeroManager.HERO_STATE.ST_STANDBY);
	}

	public bool isSpawned()
	{
		return _bSpawned;
	}

	public void setActiveHero(bool bActive)
	{
		gameObject.SetActive(bActive);
	}

	public void setHeroRender(bool bRender)
	{
		// The true argument includes inactive children.
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = bRender;
		}
	}

	public void setBlocked(bool bBlocked)
	{
		_bBlocked = bBlocked;
		// A blocked hero skips move in Update, so the horizontal velocity is cleared here or it
		// would keep carrying the hero.
		if (bBlocked) stop();
	}

	public void setGodMode(bool bGodMode)
	{
		_bGodMode = bGodMode;
	}

	public void setIsInMud(bool bInMud)
	{
		_bInMud = bInMud;
	}

	/// <summary>
	/// Spawn, standby and release share the looping Standby clip, and the death clips clamp so
	/// their last frame holds. Any state without a case is stored with no clip change.
	/// </summary>
	public void setState(CHeroManager.HERO_STATE state)
	{
		_state = state;
		switch (state)
		{
			case CHeroManager.HERO_STATE.ST_SPAWN:
			case CHeroManager.HERO_STATE.ST_STANDBY:
			case CHeroManager.HERO_STATE.ST_RELEASE:
				playAnimation("Standby", WrapMode.Loop);
				break;
			case CHeroManager.HERO_STATE.ST_WALK:
				playAnimation("Walk", WrapMode.Loop);
				break;
			case CHeroManager.HERO_STATE.ST_VICTORY:
				stop();
				playAnimation("Victory", WrapMode.Once);
				break;
			case CHeroManager.HERO_STATE.ST_DEATH:
				stop();
				playAnimation("Death", WrapMode.ClampForever);
				break;
			case CHeroManager.HERO_STATE.ST_DEATH_FOREVER:
				stop();
				playAnimation("ContinueNo", WrapMode.ClampForever);
				break;
		}
	}

	public void die()
	{
		// Life goes to zero first, so isAlive turns false at once and both addLife and onDamage
		// ignore the hero from then on.
		_iCurrentLife = 0;
		deactivateTrigger();
		collider.enabled = false;
		setState(CHeroManager.HERO_STATE.ST_DEATH);
		if (_hHud != null) _hHud.showLife();
	}

	public bool isAlive()
	{
		// A hero in either death state counts as dead even with positive life.
		return _iCurrentLife > 0 && _state != CHeroManager.HERO_STATE.ST_DEATH && _state != CHeroManager.HERO_STATE.ST_DEATH_FOREVER;
	}

	// A level gained in play raises the hero's life as a level does at the start of a level.
	public void levelUp()
	{
		_iMaxLife += 200;
		addLife(200);
	}

	public Animation getHeroAnimation()
	{
		return _animation;
	}

	public CHeroManager.HERO_COLORS getColor()
	{
		return CProfile.Instance.getColor();
	}

	public CHeroManager.HERO_TYPES getType()
	{
		return CProfile.Instance.getType();
	}

	// ---- life and status ----

	public void setCurrentLife(int iLife)
	{
		_iCurrentLife = iLife;
	}

	public void setMaxLife(int iLife)
	{
		_iMaxLife = iLife;
	}

	public int getCurrentLife()
	{
		return _iCurrentLife;
	}

	public int getMaxLife()
	{
		return _iMaxLife;
	}

	/// <summary>
	/// Life is clamped to the range 0 to max. With 180 of 200, addLife(50) gives 200; a negative
	/// amount that reaches 0 kills the hero. A dead hero gains nothing.
	/// </summary>
	public void addLife(int iLife)
	{
		if (!isAlive()) return;
		_iCurrentLife = Mathf.Clamp(_iCurrentLife + iLife, 0, _iMaxLife);
		if (_hHud != null) _hHud.showLife();
		if (_iCurrentLife == 0) die();
	}

	// Takes a negative amount; returns true when the blow kills the hero.
	public override bool onDamage(int iDamage, GameObject goOther)
	{
		// God mode, the shared pause, death and the DEATH status each make the hero ignore the
		// blow and report no kill.
		if (_bGodMode || bPause || !isAlive() || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
			return false;

		// iDamage is negative, so this subtracts. With life 30, a blow of -50 gives 0, the hero
		// dies and the call returns true.
		_iCurrentLife = Mathf.Max(0, _iCurrentLife + iDamage);
		if (_hHud != null)
		{
			_hHud.randomColorBlood();
			_hHud.bloodOn();
			_hHud.showLife();
			// bloodOff turns the HUD blood off fBloodTime seconds after this blow.
			StartCoroutine(bloodOff());
		}
		if (_iCurrentLife == 0)
		{
			die();
			return true;
		}
		return false;
	}

	IEnumerator bloodOff()
	{
		yield return new WaitForSeconds(fBloodTime);
		_hHud.bloodOff();
	}

	/// <summary>
	/// The timer is overwritten, not added to, so taking an effect again restarts its time. BIG and
	/// SMALL cancel each other, so only one scale applies at a time. FREEZE clears motion at once,
	/// since Update skips move while it lasts.
	/// </summary>
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;
		switch (statusEffect)
		{
			case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG:
				_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL].fCurrentTime = 0f;
				transform.localScale = _vInitialScale * 1.5f;
				break;
			case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL:
				_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG].fCurrentTime = 0f;
				transform.localScale = _vInitialScale * 0.6f;
				break;
			case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
				stop();
				break;
		}
	}

	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return _statusEffect[(int)statusEffect].fCurrentTime > 0f;
	}

	private void updateStatusEffects()
	{
		for (int i = 0; i < _statusEffect.Length; i++)
		{
			// An expiring timer is set to exactly 0: with 0.05 s left and a 0.1 s frame it reaches
			// -0.05, then 0, and a BIG or SMALL expiry restores the initial scale.
			if (_statusEffect[i].fCurrentTime <= 0f) continue;
			_statusEffect[i].fCurrentTime -= Time.deltaTime;
			if (_statusEffect[i].fCurrentTime > 0f) continue;
			_statusEffect[i].fCurrentTime = 0f;
			switch ((CStatusEfectManager.STATUS_EFFECT)i)
			{
				case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG:
				case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL:
					transform.localScale = _vInitialScale;
					break;
			}
		}
	}

	// ---- frame ----

	void Update()
	{
		// This runs on the frame bPause changes, even while paused, so the clip time is saved on
		// pause and restored on resume.
		if (bPause != _bPause)
		{
			_bPause = bPause;
			if (_bPause)
			{
				stop();
				if (_animation != null && _animation[_sCurrentAnimation] != null) _fAnimationTime = _animation[_sCurrentAnimation].time;
				if (_animation != null) _animation.Stop();
			}
			else if (_animation != null && _animation[_sCurrentAnimation] != null)
			{
				_animation.Play(_sCurrentAnimation);
				_animation[_sCurrentAnimation].time = _fAnimationTime;
			}
		}
		if (_bPause || !isAlive() || _hInput == null) return;

		// Timers, the Odin swing and weapon timeouts keep running while the hero is blocked or
		// frozen, so they still expire; only moving, jumping and shooting stop.
		updateStatusEffects();
		updateOdin();
		updateWeapons();

		if (_bBlocked || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) return;

		move();
		jump();
		shoot();
	}

	private void move()
	{
		Vector3 vDir = _hInput.getDirWalk();
		// DRUNK reverses the controls.
		if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK)) vDir = -vDir;

		// The multipliers stack: with SPEED and mud, 6 × 1.5 × 0.5 = 4.5.
		float fCurrentSpeed = fSpeed;
		if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SPEED)) fCurrentSpeed *= 1.5f;
		if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG)) fCurrentSpeed *= 0.8f;
		if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL)) fCurrentSpeed *= 1.2f;
		if (_bInMud) fCurrentSpeed *= 0.5f;

		// The vertical velocity is kept, so gravity and jumps are not overwritten.
		rigidbody.velocity = new Vector3(vDir.x * fCurrentSpeed, rigidbody.velocity.y, vDir.z * fCurrentSpeed);

		// The hero faces where it shoots, otherwise where it walks, and keeps its facing when both
		// are zero.
		Vector3 vLook = _hInput.getDirShoot() != Vector3.zero ? _hInput.getDirShoot() : vDir;
		if (vLook != Vector3.zero) transform.rotation = Quaternion.LookRotation(new Vector3(vLook.x, 0f, vLook.z));

		// The state changes only on a switch between moving and still, so the Walk crossfade is
		// not restarted every frame.
		if (vDir != Vector3.zero && _state != CHeroManager.HERO_STATE.ST_WALK) setState(CHeroManager.HERO_STATE.ST_WALK);
		else if (vDir == Vector3.zero && _state == CHeroManager.HERO_STATE.ST_WALK) setState(CHeroManager.HERO_STATE.ST_STANDBY);
	}

	// One jump from the ground with JUMP, and one more in the air with DOUBLE_JUMP.
	private void jump()
	{
		// Ground is taken as a height of 0.01 or less; touching it allows the air jump again.
		bool bGrounded = transform.position.y <= 0.01f;
		if (bGrounded) _bDoubleJumped = false;
		if (!_hInput.getJump()) return;

		bool bJump = isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_JUMP);
		bool bDoubleJump = isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DOUBLE_JUMP);
		// Either effect allows the jump from the ground.
		if (bGrounded && (bJump || bDoubleJump))
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, fJumpSpeed, rigidbody.velocity.z);
		}
		else if (!bGrounded && bDoubleJump && !_bDoubleJumped && rigidbody.velocity.y < 0f)
		{
			// The air jump needs DOUBLE_JUMP, an unused air jump and a falling hero, that is a
			// negative vertical velocity.
			_bDoubleJumped = true;
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, fJumpSpeed, rigidbody.velocity.z);
		}
	}

	// The Odin special swings the hammer for the length of its clip; the hammer hurts while it swings.
	private void updateOdin()
	{
		if (_weaponOdin == null) return;
		// While a swing lasts, this counts down and returns early. At zero the hammer stops
		// hurting and the hero goes back to standby.
		if (_fOdinTime > 0f)
		{
			_fOdinTime -= Time.deltaTime;
			if (_fOdinTime <= 0f)
			{
				_weaponOdin.setActtack(false);
				_weaponOdin.setCauseDamage(false);
				setState(CHeroManager.HERO_STATE.ST_STANDBY);
			}
			return;
		}
		if (!_bBlocked && _hInput.getOdin() && isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_ODIN))
		{
			AnimationClip clip = _animation != null ? _animation.GetClip("Odin") : null;
			// The swing lasts the length of the Odin clip, or 1 s when there is no such clip.
			_fOdinTime = clip != null ? clip.length : 1f;
			playAnimation("Odin", WrapMode.Once);
			_weaponOdin.setActtack(true);
			_weaponOdin.setCauseDamage(true);
		}
	}

	private void stop()
	{
		// Only horizontal velocity is cleared, so a hero in the air still falls.
		if (rigidbody != null) rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);
	}

	private void playAnimation(string sAnimation, WrapMode wrapMode)
	{
		// A missing clip is skipped and leaves _sCurrentAnimation as it was.
		if (_animation == null || _animation[sAnimation] == null) return;
		_animation[sAnimation].wrapMode = wrapMode;
		_animation.CrossFade(sAnimation, 0.2f);
		_sCurrentAnimation = sAnimation;
	}

	// ---- weapons ----

	private void updateWeapons()
	{
		// A weapon whose update returns zero or less has run out: the primary falls back to the
		// default shot and the secondary is dropped.
		if (_primaryWeapon.update() <= 0f)
		{
			deactivateTrigger();
			setPrimaryWeapon(CBullet.BULLET_TYPE.TYPE_SHOOT0);
		}
		if (_secundaryWeapon != null && _secundaryWeapon.update() <= 0f)
		{
			_secundaryWeapon = null;
		}
	}

	private void shoot()
	{
		if (!_hInput.getShootingState()) return;

		Vector3 vDir = _hInput.getDirShoot();
		GameObject goTarget = getTarget();
		// Autoshoot aims only when the player gives no shoot direction, autoshoot is on in the
		// profile, and the level manager's target lies within the radius. The aim is flattened
		// onto the ground plane.
		if (vDir == Vector3.zero && getAutoshoot() && goTarget != null &&
			Vector3.Distance(goTarget.transform.position, transform.position) <= getAutoshootRadius())
		{
			vDir = goTarget.transform.position - transform.position;
			vDir.y = 0f;
			vDir.Normalize();
		}
		// With no direction, nothing fires.
		if (vDir == Vector3.zero) return;
		transform.rotation = Quaternion.LookRotation(vDir);

		// A stream weapon fires through its trigger, which reads the same input.
		if (_activeTrigger == null && _primaryWeapon.shoot(transform.position, vDir) && _primaryWeapon.getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT0)
		{
			spendAmmo();
		}
		if (_secundaryWeapon != null)
		{
			_secundaryWeapon.shoot(transform.position, vDir);
		}
	}

	// Picked weapons spend ammo; with none left the hero is back to the default shot.
	private void spendAmmo()
	{
		// A count of -1 is never decremented. A count that reaches 0 or below is pinned to 0, and
		// any trigger is turned off.
		if (CProfile.getAmmo() == -1) return;
		CProfile.addAmmo(-1);
		if (_hHud != null) _hHud.refreshAmmoLabel(false);
		if (CProfile.getAmmo() <= 0)
		{
			CProfile.setAmmo(0);
			deactivateTrigger();
			setPrimaryWeapon(CBullet.BULLET_TYPE.TYPE_SHOOT0);
		}
	}

	private CWeapon takeWeapon(CBullet.BULLET_TYPE type)
	{
		// The weapon is looked up by BULLET_TYPE, then reset and given this hero as owner each
		// time it is taken.
		CWeapon weapon = _hWeaponManager.getWeapon((int)type);
		weapon.reset();
		weapon.setOwner(gameObject);
		return weapon;
	}

	public void setPrimaryWeapon(CBullet.BULLET_TYPE type)
	{
		_primaryWeapon = takeWeapon(type);
	}

	public void setSecundaryWeapon(CBullet.BULLET_TYPE type)
	{
		_secundaryWeapon = takeWeapon(type);
	}

	public void SelectWeaponFlashColor(int i)
	{
		// Only an index below the colour count recolours; the true argument reaches inactive
		// renderers too.
		if (goFlash != null && vFlashColors != null && i < vFlashColors.Length)
		{
			foreach (Renderer r in goFlash.GetComponentsInChildren<Renderer>(true))
			{
				r.material.color = vFlashColors[i];
			}
		}
	}

	public void setTrigger(CTrigger.TRIGGER_TYPE type)
	{
		// Any previous trigger is deactivated first, so at most one is active. While one is
		// active, shots of the primary weapon spend no ammo.
		deactivateTrigger();
		_activeTrigger = _triggers[(int)type];
		_activeTrigger.setOwner(gameObject);
		_activeTrigger.reset();
	}

	public void deactivateTrigger()
	{
		if (_activeTrigger == null) return;
		_activeTrigger.setState(CTrigger.TRIGGER_STATE.ST_DESACTIVE);
		_activeTrigger = null;
	}

	public void setShield(CShield.SHIELD_TYPE type)
	{
		// goShields is indexed by SHIELD_TYPE.
		_shield = _hWeaponManager.goShields[(int)type].GetComponent<CShield>();
		_shield.setOwner(gameObject);
		_shield.reset();
	}

	public void pauseHeroShield(bool bPauseShield)
	{
		// The flag is static, so it pauses every shield, not only this hero's.
		CShield.bPause = bPauseShield;
	}

	public bool getAutoshoot()
	{
		return _hProfile.getAutoShoot();
	}

	public GameObject getTarget()
	{
		return _hLevelManager.getTargetEnemy(transform.position);
	}

	public float getAutoshootRadius()
	{
		return fAutoshootRadius;
	}

	// ---- counts ----

	public void addEnemyKilled(int n, Transform enemy, int iEnemyMaxLife)
	{
		_iKilledEnemies += n;
		int iHero = (int)_hProfile.getType();
		// Survival kills go to a separate profile tally and HUD counter.
		if (_hProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
		{
			_hProfile.addKillSurvival(iHero, n, iEnemyMaxLife);
			if (_hHud != null) _hHud.showEnemiesKilledSurvival(enemy);
		}
		else
		{
			_hProfile.addKill(iHero, n, iEnemyMaxLife);
			if (_hHud != null) _hHud.showEnemiesKilled(enemy);
		}
	}

	public void addCrystalPicked(int n)
	{
		_iPickedCrystals += n;
		// The profile keeps the crystal tally per hero type.
		_hProfile.addCrystals((int)_hProfile.getType(), n);
		if (_hHud != null) _hHud.showPickedCrystals(transform);
	}

	public void addItemPicked(int n)
	{
		_iItemsPicked += n;
	}

	public void addWeaponPicked(int n)
	{
		_iWeaponsPicked += n;
	}

	public void addShieldPicked(int n)
	{
		_iShieldsPicked += n;
	}

	public void addHeroKilled(int n)
	{
		_iHeroesKilled += n;
	}

	public int getKilledEnemies()
	{
		return _iKilledEnemies;
	}

	/// <summary>
	/// Overwrites the count directly, with no profile or HUD update.
	/// </summary>
	public void setKilledEnemies(int n)
	{
		_iKilledEnemies = n;
	}

	public int getPickedCrystals()
	{
		return _iPickedCrystals;
	}

	public void setPickedCrystals(int n)
	{
		_iPickedCrystals = n;
	}
}
