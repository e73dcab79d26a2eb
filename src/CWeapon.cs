/*
 * Sets up a single bullet object and sends bullet-creation events in many spread, ring and spiral
 * patterns, with a shot cooldown and a separate sound cooldown. The owner calls start once, which
 * finds the event manager, profile and bullet, works out level-scaled damage and pushes it into
 * the bullet with the other tuning values. Then setOwner binds the hero's flash and gives the
 * owner to the bullet. Each frame update counts the timers down, hides the flash and, for every
 * type but SHOOT0, drains the timed duration. shoot checks the cooldown, picks a pattern method by
 * bullet type, and each pattern reuses one shared create-bullet event, changing its direction
 * between sends.
 */
using UnityEngine;

public class CWeapon : MonoBehaviour {

    // The weapon manager holds one weapon per bullet type the hero can fire, from SHOOT0 to TREE.
    public enum WEAPON_TYPE
    {
        WP_FLAMETHROWER = (int)CBullet.BULLET_TYPE.TYPE_SHOOT12,
        MAX = (int)CBullet.BULLET_TYPE.TYPE_TREE + 1
    }

    public AudioClip acWeapon;
	public int iDamage;
    public int damagePlusLevel;
    /// <summary>
    /// Damage worked out once in start and passed into the bullet config. A later change of hero or
    /// weapon level does not reach the bullet until start runs again.
    /// </summary>
    int realDmg;

    public int priceBase;
    /// <summary>
    /// Not read here beyond start, where it is handed to the bullet config unchanged.
    /// </summary>
    public float fBetweenDamageTime;
	/// <summary>
	/// Cooldown written into _fNextAttackTime after every successful shot. update also uses it to
	/// decide when the muzzle flash goes off.
	/// </summary>
	public float fBetweenShootTime;
    /// <summary>
    /// Minimum gap between weapon sounds, counted apart from the shot cooldown. If it is longer
    /// than fBetweenShootTime, several shots share one sound.
    /// </summary>
    public float fBetweenSoundTime;
	/// <summary>
	/// These four values are only forwarded to the bullet in start.
	/// </summary>
	public float fCriticalDamageMin,fCriticalDamageMax,fCriticalChance,fRage;

    //melee & bombs
    public float fDuration;
    
    //bullets
    public float fBulletDuration;
    /// <summary>
    /// Bullet lifetime, speed and the pass-through flags below are also only forwarded to the
    /// bullet config.
    /// </summary>
    public float fBulletSpeed;
    public bool bThroughHeroes,bThroughEnemies,bThroughBigDecorations;
    public bool bHurtHeroes;
    
    //magic
    float _fCurrentTime;

    /// <summary>
    /// Counts down every update. shoot refuses while it is above zero unless bOmitTime is set, and
    /// resets it to fBetweenShootTime after a shot.
    /// </summary>
    float _fNextAttackTime;
    /// <summary>
    /// Counts down every update. A sound plays only once it is below zero, so a shot at exactly
    /// zero is silent.
    /// </summary>
    float _fNextSoundTime;

    //status
    public CStatusEfectManager.STATUS_EFFECT statusEffect;
    public float fStatusEffectDuration;

    /// <summary>
    /// Kept so that _goFlash can be read from the owner's CHero. It is not used again after
    /// setOwner.
    /// </summary>
    GameObject _goOwner;
    public GameObject goBullet;
    /// <summary>
    /// The CBullet on goBullet itself. Config, owner and homing target are all written to this one
    /// object, and both events point at it.
    /// </summary>
    CBullet _hBullet;

    /// <summary>
    /// One instance shared by every pattern. Only vPosOwner and vDirOwner change between sends, so
    /// each newEvent call sees whatever was written just before it.
    /// </summary>
    CEventCreateBullet _hEventCreateBullet;
    /// <summary>
    /// Sent once per successful shot, after the pattern's bullets, with the raw firing position and
    /// direction.
    /// </summary>
    CEventShoot _hEventShoot;

    CEventManager _eventManager;

    CProfile _hProfile;

    /// <summary>
    /// Set only in setOwner. update and shoot call SetActive on it, so setOwner must run before
    /// either of them.
    /// </summary>
    GameObject _goFlash;

    /// <summary>
    /// When true, shoot returns false even if bOmitTime is passed.
    /// </summary>
    bool _bNoShoot;
                
	// Use this for initialization
	public void start () 
	{
        // Lowercase start is a plain public method, so the owner must call it before setOwner,
        // update or shoot.
        _eventManager = CGameManager.instanceEventManager();
                
        // goBullet must carry a CBullet. Everything below reads its type.
        _hBullet = goBullet.GetComponent<CBullet>();

        _fNextAttackTime = 0f;     
        _fCurrentTime = fDuration;
        
        // Must come before getBulletDmg, which reads the profile. The scene needs an object named
        // "Profile" with a CProfile.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

        // Example: iDamage 10, damagePlusLevel 2 and a weapon level of 3 give realDmg 16.
        realDmg = getBulletDmg();

        // The final null argument is passed through as is; the owner is set later through
        // setOwner.
        _hBullet.setConfig( realDmg,fCriticalDamageMin,fCriticalDamageMax,fCriticalChance,fRage,
                            fBulletDuration,fBulletSpeed,
                            bThroughHeroes,bThroughEnemies,bThroughBigDecorations,
                            statusEffect,fStatusEffectDuration,
                            fBetweenDamageTime, bHurtHeroes, null);

        _hEventCreateBullet = new CEventCreateBullet();
        _hEventCreateBullet.hBullet = _hBullet;
        // Every bullet created through this event is flagged to cause damage.
        _hEventCreateBullet.bCauseDamage = true;

        _hEventShoot = new CEventShoot();
        _hEventShoot.hBullet = _hBullet;

	}

    /// <summary>
    /// Base damage plus a per-level bonus. The level comes from the hero's level for SHOOT0, BOMB,
    /// MEAT, ENERGY1 and both DYNAMITE types, and from the profile's weapon level for that bullet
    /// type for all the others.
    /// </summary>
    public int getBulletDmg()
    {
        if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT0 || _hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT || _hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE || _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
        {
            // Hero levels count from 1, so level 1 adds nothing. Example: iDamage 10,
            // damagePlusLevel 2, hero level 3 gives 10 + 2*(3-1) = 14.
            return iDamage + damagePlusLevel * (_hProfile.getLevelHero((int)_hProfile.getType()) - 1);
        }
        else
        {
            // Weapon levels are used as they are. Example: iDamage 10, damagePlusLevel 2, weapon
            // level 3 gives 10 + 2*3 = 16.
            return iDamage + damagePlusLevel * (_hProfile.getWeaponLevel((int)_hBullet.type));
        }
    }

    /// <summary>
    /// Same formula as getBulletDmg, with level added to the weapon level. The hero-level branch
    /// ignores level.
    /// </summary>
    public int getBulletDmgNext(int level)
    {
        if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT0 || _hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT || _hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE || _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
        {
            return iDamage + damagePlusLevel * (_hProfile.getLevelHero((int)_hProfile.getType()) - 1);
        }
        else
        {
            // Example: iDamage 10, damagePlusLevel 2, weapon level 3, level 1 gives 10 + 2*4 = 18.
            return iDamage + damagePlusLevel * (_hProfile.getWeaponLevel((int)_hBullet.type) + level);
        }
    }

    public int getPriceBase()
    {
        return priceBase;
    }

    /// <summary>
    /// Requires start to have run, since _hBullet is set there.
    /// </summary>
    public void setOwner(GameObject goOwner)
    {
        _goOwner = goOwner;
        // The owner must have a CHero. Its flash object is the one toggled by shoot and update.
        _goFlash = _goOwner.GetComponent<CHero>().goFlash;

        _hBullet.setOwner(goOwner);
    }

    /// <summary>
    /// Restores the full duration and clears both cooldowns. _bNoShoot and the flash state are left
    /// as they are.
    /// </summary>
    public void reset()
    {
        _fCurrentTime = fDuration;
        _fNextAttackTime = 0f;
        _fNextSoundTime = 0f;
    }

	// retorna el tiempo restante de la duracion
	public float update () 
	{
        // Both timers keep going below zero while idle. Only their sign and the flash threshold
        // matter.
        _fNextAttackTime -= Time.deltaTime;
        _fNextSoundTime -= Time.deltaTime;

        // The flash stays on for the first 40% of the cooldown. Example: with fBetweenShootTime
        // 0.5, shoot sets 0.5 and the flash goes off once the timer drops below 0.3, after 0.2 s.
        if (_fNextAttackTime < fBetweenShootTime * 0.6f)
        {
            _goFlash.SetActive(false);
        }

		// si es magia actualizar duracion
		if ( _hBullet.type != CBullet.BULLET_TYPE.TYPE_SHOOT0) 
		{
            // Timed weapons lose their duration every frame, whether or not they fire. shoot7 and
            // shoot15 also use this value as their rotation phase.
            _fCurrentTime -= Time.deltaTime;

            if (_fCurrentTime <= 0f)
            {
                // Runs on every frame once the duration is used up, because the timer keeps going
                // further below zero.
                CUtil.stopParticles(gameObject, false);
            }

            // The remaining duration, possibly negative, lets the caller tell when a timed weapon
            // has run out.
            return _fCurrentTime;
        }

        // SHOOT0 never runs out, so a constant positive value is returned and _fCurrentTime is
        // left unchanged.
        return 1f;
	}
	
	/// <summary>
	/// Returns true only when bullets were sent. bOmitTime skips the cooldown check, but the
	/// cooldown is still restarted afterwards.
	/// </summary>
	public bool shoot(Vector3 vPosition,Vector3 vDir,bool bOmitTime = false)
	{
        // The check is "> 0", so a timer at exactly zero allows a shot.
        if (_bNoShoot || (!bOmitTime && _fNextAttackTime > 0f)) return false;

        // Turned on for every shot. update turns it off again once the cooldown has fallen below
        // 60%.
        _goFlash.SetActive(true);

        _hEventShoot.vPosOwner = vPosition;
        _hEventShoot.vDirOwner = vDir;

		// Types without a case here still light the flash, play the sound, send the shoot event
		// and restart the cooldown, but create no bullets.
		switch( _hBullet.type)
		{
		case CBullet.BULLET_TYPE.TYPE_SHOOT0:
            shoot0(vPosition, vDir);
			break;
		case CBullet.BULLET_TYPE.TYPE_SHOOT1:
			shoot1(vPosition, vDir);
			break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT2:
            shoot2(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT3:
            shoot3(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT4:
            shoot4(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT5:
            shoot5(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT6:
            shoot6(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT7:
            shoot7(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT8:
            shoot8(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT9:
            shoot9(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT10:
            shoot10(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT11:
            shoot11(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT12:
            shoot12(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT13:
            shoot13(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT14:
            shoot14(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_SHOOT15:
            shoot15(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_TREE:
            shootTree(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_BOMB:
            shootBomb(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_MEAT:
            shootMeat(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_ENERGY1:
            shootEnergy1(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_DYNAMITE:
            shootDynamite(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_DYNAMITE2:
            shootDynamite2(vPosition, vDir);
            break;
        case CBullet.BULLET_TYPE.TYPE_OPTION1:
            shootOption1(vPosition, vDir);
            break;
		}

        // Checked after the pattern. PlayClipAtPoint plays the clip at the firing point, at the
        // profile's sound volume.
        if(_fNextSoundTime < 0f)
        {
            AudioSource.PlayClipAtPoint(acWeapon, vPosition, _hProfile.getSoundVol());
            _fNextSoundTime = fBetweenSoundTime;
        }

        // Sent after all bullets of the pattern have been requested.
        _eventManager.newEvent(_hEventShoot, true);
		// Restarted even when bOmitTime let this shot skip the check.
		_fNextAttackTime = fBetweenShootTime;
        return true;
        
	}

	void shoot0(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        // Single bullet along vDir, which is passed on without being normalized.
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Three-way spread: vDir itself plus two unit directions 0.4 rad (about 23°) to each side in
	/// the XZ plane. Example: vDir (1,0,0) gives angle 0, so the side shots go to (cos 0.4, 0, ±sin
	/// 0.4), about (0.92, 0, ±0.39).
	/// </summary>
	void shoot1(Vector3 vPosition,Vector3 vDir)
	{	
        // Atan2(z, x) gives the heading in the ground plane. The y part of vDir is dropped for the
        // side shots.
        float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
	}

    /// <summary>
    /// Same three-way spread as shoot1.
    /// </summary>
    void shoot2(Vector3 vPosition,Vector3 vDir)
    {	
        float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
    }

    /// <summary>
    /// Six bullets: the three-way front spread plus one to each side at ±90° and one straight back.
    /// </summary>
    void shoot3(Vector3 vPosition,Vector3 vDir)
    {	
        float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - Mathf.PI/2 ), 0, Mathf.Sin( fAngle - Mathf.PI/2 ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI ), 0, Mathf.Sin( fAngle + Mathf.PI ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);
        
    }

	/// <summary>
	/// Eight-way ring at 45° steps, starting from the heading, with all directions of unit length.
	/// </summary>
	void shoot4(Vector3 vPosition,Vector3 vDir)
    {	
		float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        // Set once. All eight sends reuse this position.
        _hEventCreateBullet.vPosOwner = vPosition;

		// recti
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle ), 0, Mathf.Sin( fAngle ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 45
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*0.25f ), 0, Mathf.Sin( fAngle + Mathf.PI*0.25f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        // 90
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 135
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*0.75f ), 0, Mathf.Sin( fAngle + Mathf.PI*0.75f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 180
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI ), 0, Mathf.Sin( fAngle + Mathf.PI ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 225
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.25f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.25f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 270
       	_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.5f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.5f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 315
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.75f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.75f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
	
        
    }
	
	/// <summary>
	/// Single bullet along vDir.
	/// </summary>
	void shoot5(Vector3 vPosition,Vector3 vDir)
	{
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

	}

	/// <summary>
	/// Single bullet along vDir.
	/// </summary>
	void shoot6(Vector3 vPosition,Vector3 vDir)
	{
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Two opposite bullets whose axis turns as the duration drains, which makes a spiral over
	/// successive shots.
	/// </summary>
	void shoot7(Vector3 vPosition,Vector3 vDir)
	{
		// update lowers _fCurrentTime by deltaTime, so the axis turns by 6 rad per second of
		// duration. Example: 0.5 s later the pair is 3 rad away from its earlier heading for the
		// same vDir.
		float fAngle = Mathf.Atan2( vDir.z, vDir.x ) + _fCurrentTime * 6;

        _hEventCreateBullet.vPosOwner = vPosition;

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle ), 0, Mathf.Sin( fAngle ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI ), 0, Mathf.Sin( fAngle + Mathf.PI) );
       	_eventManager.newEvent(_hEventCreateBullet, false);
	}
		
	/// <summary>
	/// Picks a homing target, then fires the same three-way spread as shoot1.
	/// </summary>
	void shoot8(Vector3 vPosition, Vector3 vDir)
	{
		float fRange = 30f;
		// Looks at every collider within 30 units of the firing point, enemies or not.
		Collider[] collidersInSight = Physics.OverlapSphere (vPosition, fRange);
		foreach (Collider col in collidersInSight) 
		{
			CEnemy hEnemy = col.GetComponent<CEnemy>();
			
			if (hEnemy != null)
			{
				// Each enemy found overwrites the target, so the last one in the returned array
				// wins. If none is found, the previous target stays on the bullet.
				_hBullet.goTarget = col.gameObject;
			}
        }
        
        float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
		
	}

	/// <summary>
	/// Same three-way spread as shoot1.
	/// </summary>
	void shoot9(Vector3 vPosition, Vector3 vDir)
	{
		float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Same three-way spread as shoot1.
	/// </summary>
	void shoot10(Vector3 vPosition, Vector3 vDir)
	{
		float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Eight bullets: the three-way spread forward, the mirrored three-way spread backward and one
	/// to each side at ±90°.
	/// </summary>
	void shoot11(Vector3 vPosition, Vector3 vDir)
	{
		float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        // The back shots negate the forward ones, so the rear spread mirrors the front one through
        // the firing point.
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos( fAngle - 0.4f ), 0, -Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos( fAngle + 0.4f ), 0, -Mathf.Sin( fAngle + 0.4f ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - Mathf.PI/2 ), 0, Mathf.Sin( fAngle - Mathf.PI/2 ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);

	}

	/// <summary>
	/// Single bullet along vDir.
	/// </summary>
	void shoot12(Vector3 vPosition, Vector3 vDir)
	{
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Single bullet along vDir.
	/// </summary>
	void shoot13(Vector3 vPosition, Vector3 vDir)
	{
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	/// <summary>
	/// Same target pick as shoot8, followed by the eight-bullet front, back and sides pattern of
	/// shoot11.
	/// </summary>
	void shoot14(Vector3 vPosition, Vector3 vDir)
	{
		float fRange = 30f;
		Collider[] collidersInSight = Physics.OverlapSphere (vPosition, fRange);
		foreach (Collider col in collidersInSight) 
		{
			CEnemy hEnemy = col.GetComponent<CEnemy>();
			
			if (hEnemy != null)
			{
				_hBullet.goTarget = col.gameObject;
			}
        }
        
        float fAngle = Mathf.Atan2( vDir.z, vDir.x );

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - 0.4f ), 0, Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + 0.4f ), 0, Mathf.Sin( fAngle + 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos( fAngle - 0.4f ), 0, -Mathf.Sin( fAngle - 0.4f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos( fAngle + 0.4f ), 0, -Mathf.Sin( fAngle + 0.4f ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);
        
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle - Mathf.PI/2 ), 0, Mathf.Sin( fAngle - Mathf.PI/2 ) );
       	_eventManager.newEvent(_hEventCreateBullet, false);

	}

	/// <summary>
	/// Eight-way ring like shoot4 that turns with the remaining duration at 1.5 rad per second,
	/// slower than shoot7. Example: after 1 s of duration the whole ring is offset by 1.5 rad.
	/// </summary>
	void shoot15(Vector3 vPosition, Vector3 vDir)
	{
		// recti
		float fAngle = Mathf.Atan2( vDir.z, vDir.x ) + _fCurrentTime * 1.5f;

        _hEventCreateBullet.vPosOwner = vPosition;

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle ), 0, Mathf.Sin( fAngle ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 45
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*0.25f ), 0, Mathf.Sin( fAngle + Mathf.PI*0.25f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 90
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 135
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*0.75f ), 0, Mathf.Sin( fAngle + Mathf.PI*0.75f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 180
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI ), 0, Mathf.Sin( fAngle + Mathf.PI ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 225
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.25f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.25f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 270
       	_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.5f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.5f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		// 315
		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.75f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.75f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

	}

	/// <summary>
	/// Single bullet along vDir from the given position.
	/// </summary>
	void shootTree(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	void shootCard(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	void shootBone(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	void shootPlant(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

	void shootFireball(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);

	}

	void shootFireballBig(Vector3 vPosition, Vector3 vDir)
	{
        vPosition = new Vector3(vPosition.x,vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
	}

    /// <summary>
    /// Single bullet sent opposite to vDir, behind the owner.
    /// </summary>
    void shootBomb(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = -vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
    }

    void shootMeat(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
    }

    void shootEnergy1(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
    }

    void shootDynamite(Vector3 vPosition,Vector3 vDir)
    {
        float fAngle = Mathf.Atan2( vDir.z, vDir.x + 1.5f );

        _hEventCreateBullet.vPosOwner = vPosition;

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ));
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.5f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.5f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        
    }

    /// <summary>
    /// Four bullets at 90° steps around an angle worked out with 1.5 added to the x part. Example:
    /// vDir (0,0,1) gives Atan2(1, 1.5) ≈ 0.59 rad, not π/2.
    /// </summary>
    void shootDynamite2(Vector3 vPosition,Vector3 vDir)
    {
        float fAngle = Mathf.Atan2( vDir.z, vDir.x + 1.5f );

        _hEventCreateBullet.vPosOwner = vPosition;

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle ), 0, Mathf.Sin( fAngle ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI/2 ), 0, Mathf.Sin( fAngle + Mathf.PI/2 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1 ), 0, Mathf.Sin( fAngle + Mathf.PI*1 ) );
        _eventManager.newEvent(_hEventCreateBullet, false);

		_hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos( fAngle + Mathf.PI*1.5f ), 0, Mathf.Sin( fAngle + Mathf.PI*1.5f ) );
        _eventManager.newEvent(_hEventCreateBullet, false);
        
    }

    /// <summary>
    /// Single bullet along vDir.
    /// </summary>
    void shootOption1(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet, false);
    }

    public GameObject getBullet()
    {
        return goBullet;
    }

    /// <summary>
    /// The bullet type as its enum integer, the same cast used for the profile weapon-level lookup.
    /// </summary>
    public int getBulletType()
    {
        return (int)_hBullet.type;
    }

    /// <summary>
    /// Strictly below zero, so at exactly zero this returns false while shoot would still fire.
    /// </summary>
    public bool canShoot()
    {
        return _fNextAttackTime < 0f;
    }

    public float getShootTime()
    {
        return fBetweenShootTime;
    }

    /// <summary>
    /// True blocks every shot, including those with bOmitTime.
    /// </summary>
    public void setNoShoot(bool shoot)
    {
        _bNoShoot = shoot;
    }

    public bool getNoShoot()
    {
        return _bNoShoot;
    }

    /// <summary>
    /// Replaces the remaining duration that update returns. For shoot7 and shoot15 it also moves
    /// the rotation phase.
    /// </summary>
    public void setCurrentTime(float time)
    {
        _fCurrentTime = time;
    }
}
