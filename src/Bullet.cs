/*
 * Models one pooled-style projectile as a plain object with no transform, with its position kept
 * in a field. spawn copies a CBullet template's type, owner and tuning into it through setConfig.
 * update then moves it each frame by a movement rule chosen by type, and the collideWith methods
 * apply damage and post damage events through the shared event manager. A bullet is live in
 * ST_MOVE and reports free through isFree once it reaches ST_NULL. ST_EXPLODE is passed through at
 * once by setState. Pausing follows the static bPause flag, which each instance compares with its
 * own _bPause on every update.
 */
using UnityEngine;

public class Bullet {

    /// <summary>
    /// Selects the movement rule in update and the collision and explosion special cases. spawn
    /// casts it from the template's integer type, so the member order must match the numbers the
    /// templates store.
    /// </summary>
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
	
	
	public BULLET_TYPE type;

	public static int MAX_INSTANCES = 256;
	
	/// <summary>
	/// A single pause request shared by every bullet. Each instance notices a change on its next
	/// update and mirrors it into _bPause.
	/// </summary>
	public static bool bPause;
	
	public enum BULLET_STATE
	{
		ST_NULL,
		ST_MOVE,
		ST_EXPLODE
	};

	private BULLET_STATE _state;
	
	private GameObject _goOwner;
	
	/// <summary>
	/// Maximum distance from _vOrigen before update forces an explosion. For TYPE_BOMB it is also
	/// handed on as the blast's damage radius.
	/// </summary>
	private float _fRage;
	
	/// <summary>
	/// Remaining lifetime in seconds, counted down in update. The bullet explodes once it drops
	/// below zero.
	/// </summary>
	private float _fDuration;
	
	/// <summary>
	/// Seconds since spawn or since the last hit. It sets the phase of the cos/sin wobble and is
	/// compared with _fBetweenDamageTime for repeat-hit types.
	/// </summary>
	private float _fCurrentTime;
	
	private int _iDamage;
    private float _fCriticalDamageMin;
    private float _fCriticalDamageMax;
    private float _fCriticalChance;
    private bool _bCauseDamage;
    private bool _bThroughHeroes;
    private bool _bThroughEnemies;
    private bool _bThroughBigDecorations;
	
	private Vector3 _vOrigen;
	
	private Vector3 _vDir;
		
	private float _fSpeed;
		
	private CStatusEfectManager.STATUS_EFFECT _statusEffect;
	
	private float _fBetweenDamageTime;

	/// <summary>
	/// Set by every hit. The next update clears it and resets _fCurrentTime to zero, which restarts
	/// both the wobble phase and the between-damage timer.
	/// </summary>
	bool _bCausedDamage;

    /// <summary>
    /// Only when this is true can _testCollision damage a CHero.
    /// </summary>
    bool _bHurtHeroes;

    bool _bPause;
    /// <summary>
    /// Homing target for TYPE_SHOOT8 and TYPE_SHOOT14, overwritten from the template in setConfig.
    /// update sets it to null once the enemy is exploding or released.
    /// </summary>
    [System.NonSerialized]
    public GameObject goTarget;



    //Events
    CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
    CEventDecorationReceiveDamage _hEventDecorationReceiveDamage;

    float _fRotation;


    CEventBlast _hEventBlast;

    /// <summary>
    /// Fetches the event manager and creates one event object of each kind. Every hit only refills
    /// fields on these before posting them, so nothing is allocated per hit.
    /// </summary>
    public Bullet()
	{
        _eventManager = CGameManager.instanceEventManager();

        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
        _hEventDecorationReceiveDamage = new CEventDecorationReceiveDamage();

        _hEventBlast = new CEventBlast();
    }

    CEventManager _eventManager;


    /// <summary>
    /// Current world position, since this class has no transform of its own. getPosition returns
    /// it, and update only ever changes x and z.
    /// </summary>
    Vector3 position = new Vector3();

    /// <summary>
    /// Homing bookkeeping. startTime marks when the chase began, journeyLength is the
    /// origin-to-target distance measured at spawn, and first/firstTime cover the 0.5 s of wobble
    /// flight before the chase starts.
    /// </summary>
    float startTime;
    float journeyLength;
    bool first;
    float firstTime;
    /// <summary>
    /// Resets a reused bullet for a new flight. setConfig must run before journeyLength is
    /// measured, because setConfig is what replaces goTarget with the template's target. With no
    /// target, journeyLength is 0.
    /// </summary>
    public void spawn (CBullet hBullet, bool bCauseDamage, Vector3 vOrigen, Vector3 vDir)
	{		
		setState( BULLET_STATE.ST_MOVE );
        _bCauseDamage = bCauseDamage;
		type = (BULLET_TYPE)hBullet.type;

        
        position = vOrigen;
        float angle = Mathf.Atan2( vDir.z, vDir.x);
	
		_vOrigen = vOrigen;
		
		_vDir = vDir;


        _fRotation = 0.0f;
		_fCurrentTime = 0;

        _goOwner = hBullet._goOwner;
        _hEventHeroReceiveDamage.goOwner = _goOwner;

        _hEventEnemyReceiveDamage.goHero = _goOwner;

        _hEventDecorationReceiveDamage.goHero = _goOwner;
        // collideWithDecoration never changes this flag, so every decoration hit is reported as
        // non-critical.
        _hEventDecorationReceiveDamage.bCriticalDamage = false;

        _bPause = false;
        setConfig(hBullet);

        startTime = Time.time;

        firstTime = 0.5f;
        first = true;
        if(goTarget != null)
        {
            journeyLength = Vector3.Distance(_vOrigen, goTarget.transform.position);
        }
        else
        {
            journeyLength = 0.0f;
        }
       
	}

	public void setOwner( GameObject goOwner )
	{
		_goOwner = goOwner;
	}

    public Vector3 getPosition()
    {
        return position;
    }

    public Vector3 getDirection()
    {
        return _vDir;
    }

	/// <summary>
	/// Returns at once for a free bullet. Otherwise it syncs pause, ages the bullet and checks its
	/// range and lifetime. The explosion check does not return, so the movement below still runs
	/// once in the frame the bullet is freed.
	/// </summary>
	public void update()
	{
		if( isFree() )
		{
			return;
		}

		if(bPause != _bPause)
		{
			if(bPause)
			{
				_pause();
			}
			else
			{
				_resume();
			}
		}
		
		if(_bPause)
		{
			return;	
		}
		
		_fDuration -= Time.deltaTime;
		
		_fCurrentTime += Time.deltaTime;
		
		// A hit in the previous frame restarts the timer, so OnTriggerStay's _fBetweenDamageTime
		// gate measures time since the last hit rather than since spawn.
		if( _bCausedDamage )
		{
			_fCurrentTime = 0;
			_bCausedDamage = false;	
		}
		
		// Example: with _fRage 10, a bullet 10.2 units from its origin explodes even if lifetime
		// remains. The distance is 3D, but only x and z ever move.
		if( Vector3.Distance(position , _vOrigen ) > _fRage || _fDuration < 0 )
		{
			setState( BULLET_STATE.ST_EXPLODE );
		}

        // _fRotation accumulates one unit per second only for TYPE_SHOOT7, so getRotation returns
        // zero for every other type.
        if(type == BULLET_TYPE.TYPE_SHOOT7)
        {
            _fRotation += Time.deltaTime;
        }

        switch(type)
        {
            // Wobbling flight. The per-frame step along _vDir is scaled by cos(7t) on x and
            // sin(7t) on z, then a steady drift of 7 units per second along _vDir is added.
            // Example: at t = 0 the wobble moves fully on x and not at all on z.
            case BULLET_TYPE.TYPE_SHOOT1:
                
                Vector3 v3TEMP;
                v3TEMP.x = position.x + (_vDir.x * _fSpeed * Time.deltaTime) * Mathf.Cos(_fCurrentTime * 7);
                v3TEMP.y = position.y;
                v3TEMP.z = position.z + (_vDir.z * _fSpeed * Time.deltaTime) * Mathf.Sin(_fCurrentTime*7);

                v3TEMP.x += _vDir.x * 7.0f * Time.deltaTime;
                v3TEMP.z += _vDir.z * 7.0f * Time.deltaTime;
                
                position = v3TEMP;

            break;

            // Same pattern without _fSpeed: the wobble uses the raw direction and the drift is 20
            // units per second. The template's speed has no effect on this type.
            case BULLET_TYPE.TYPE_SHOOT7:


                v3TEMP.x = position.x + (_vDir.x * Time.deltaTime) * Mathf.Cos(_fCurrentTime * 7);
                v3TEMP.y = position.y;
                v3TEMP.z = position.z + (_vDir.z * Time.deltaTime) * Mathf.Sin(_fCurrentTime * 7);

                v3TEMP.x += _vDir.x * 20.0f * Time.deltaTime;
                v3TEMP.z += _vDir.z * 20.0f * Time.deltaTime;
                
                position = v3TEMP;
            break;

            case BULLET_TYPE.TYPE_SHOOT8:
            case BULLET_TYPE.TYPE_SHOOT14:

                // For the first 0.5 seconds the homing types fly exactly like TYPE_SHOOT1. When
                // firstTime drops below zero, startTime is reset so the chase is timed from that
                // moment.
                if (first)
                {
                    v3TEMP.x = position.x + (_vDir.x * _fSpeed * Time.deltaTime) * Mathf.Cos(_fCurrentTime * 7);
                    v3TEMP.y = position.y;
                    v3TEMP.z = position.z + (_vDir.z * _fSpeed * Time.deltaTime) * Mathf.Sin(_fCurrentTime * 7);

                    v3TEMP.x += _vDir.x * 7.0f * Time.deltaTime;
                    v3TEMP.z += _vDir.z * 7.0f * Time.deltaTime;
                    firstTime -= Time.deltaTime;
                    if(firstTime < 0)
                    {
                        startTime = Time.time;
                        first = false;
                    }
                }
                else
                {
                    if (goTarget != null)
                    {
                        // The target must carry a CEnemy. Once it is exploding or released the
                        // bullet drops it and falls back to wobble flight for the rest of its
                        // life.
                        if (goTarget.GetComponent<CEnemy>().getState() == CEnemyManager.ENEMY_STATE.ST_EXPLODE || goTarget.GetComponent<CEnemy>().getState() == CEnemyManager.ENEMY_STATE.ST_RELEASE)
                        {
                            goTarget = null;
                        }
                    }

                    if (goTarget != null)
                    {
                        // distCovered grows by 0.1 × _fSpeed per second and is divided by
                        // journeyLength. Lerp starts from the current position each frame, so the
                        // bullet closes in ever faster. Example: _fSpeed 20, journeyLength 10
                        // gives a fraction of 0.2 after 1 s and 1.0 by 5 s, where Vector3.Lerp
                        // clamps and lands on the target.
                        float distCovered = (Time.time - startTime) * _fSpeed * 0.1f;
                        float fracJourney = distCovered / journeyLength;
                        v3TEMP = Vector3.Lerp(position, goTarget.transform.position, fracJourney);

                        float angle = Mathf.Atan2(v3TEMP.z, v3TEMP.x);
                    }
                    else
                    {
                        v3TEMP.x = position.x + (_vDir.x * _fSpeed * Time.deltaTime) * Mathf.Cos(_fCurrentTime * 7);
                        v3TEMP.y = position.y;
                        v3TEMP.z = position.z + (_vDir.z * _fSpeed * Time.deltaTime) * Mathf.Sin(_fCurrentTime*7);

                        v3TEMP.x += _vDir.x * 7.0f * Time.deltaTime;
                        v3TEMP.z += _vDir.z * 7.0f * Time.deltaTime;
                    }
                }

                position = v3TEMP;
            break;

            case BULLET_TYPE.TYPE_SHOOT15:

                v3TEMP.x = position.x + (_vDir.x * Time.deltaTime) * Mathf.Cos(_fCurrentTime * 7);
                v3TEMP.y = position.y;
                v3TEMP.z = position.z + (_vDir.z * Time.deltaTime) * Mathf.Sin(_fCurrentTime * 7);

                v3TEMP.x += _vDir.x * 20.0f * Time.deltaTime;
                v3TEMP.z += _vDir.z * 20.0f * Time.deltaTime;

                position = v3TEMP;
            break;

            // These types do not move after spawning. They end by lifetime, by a hit, or, for
            // TYPE_BOMB, by a blast posted when lifetime runs out.
            case BULLET_TYPE.TYPE_TREE:
            break;

            case BULLET_TYPE.TYPE_MEAT:
            break;

            case BULLET_TYPE.TYPE_BOMB:
            break;

            case BULLET_TYPE.TYPE_ENERGY1:
            break;

            case BULLET_TYPE.TYPE_DYNAMITE:
            break;

            case BULLET_TYPE.TYPE_DYNAMITE2:
            break;

            // Straight flight at _fSpeed along _vDir on the x-z plane, with y kept.
            case BULLET_TYPE.TYPE_BIGBONE:
            position = new Vector3( position.x + (_vDir.x * _fSpeed * Time.deltaTime) , position.y , position.z + (_vDir.z * _fSpeed * Time.deltaTime));
            break;

            default:
            position = new Vector3( position.x + (_vDir.x * _fSpeed * Time.deltaTime) , position.y , position.z + (_vDir.z * _fSpeed * Time.deltaTime));
        break;
        }

	}


    /// <summary>
    /// Square test on x and z only: true when both offsets are under 2.5. A point 2 away on each
    /// axis (about 2.83 in a straight line) still counts, and height is ignored.
    /// </summary>
    public bool checkCollision(Vector3 pos2)
    {
        Vector3 pos1 = position;

        if (Mathf.Abs(pos1.x - pos2.x) < 2.5f && Mathf.Abs(pos1.z - pos2.z) < 2.5f)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Tests the collider only for TYPE_SHOOT6 and TYPE_SHOOT9, and only once _fCurrentTime exceeds
    /// _fBetweenDamageTime. Since each hit resets that timer, repeat hits are spaced by at least
    /// that interval.
    /// </summary>
    void OnTriggerStay(Collider collider1)
	{
        if (type == BULLET_TYPE.TYPE_SHOOT6 || type == BULLET_TYPE.TYPE_SHOOT9)
        {
            if (_fCurrentTime > _fBetweenDamageTime)
            {
                _testCollision(collider1);
            }
        }
	}

	void OnTriggerEnter(Collider collider1)
	{
		// Skips entry tests when the bullet is not moving. It also skips types that either hit
		// repeatedly through OnTriggerStay or do no contact damage.
		if( _state != BULLET_STATE.ST_MOVE || type == BULLET_TYPE.TYPE_MEAT  || type == BULLET_TYPE.TYPE_SHOOT6  || type == BULLET_TYPE.TYPE_SHOOT9  || type == BULLET_TYPE.TYPE_ENERGY1
            || type == BULLET_TYPE.TYPE_DYNAMITE || type == BULLET_TYPE.TYPE_DYNAMITE2 || type == BULLET_TYPE.TYPE_BOMB)
		{//only one collition throw in the same bullet, watcha!
			return;	
		}
		
		_testCollision(collider1);
		
	}

	/// <summary>
	/// Components are tested in a fixed order: enemy, decoration, ghost tree, hero, Sarkon. Only
	/// the hero branch acts here, and a collider that carries any of the earlier components is
	/// never treated as a hero.
	/// </summary>
	void _testCollision( Collider collider1 )
	{
		CEnemy enemy = collider1.GetComponent<CEnemy>();
		CDecoration decoration = collider1.GetComponent<CDecoration>();
		CHero hero = collider1.GetComponent<CHero>();
		CEnemyGhostTreeNew enemyTree = collider1.GetComponent<CEnemyGhostTreeNew>();
		CEnemySarkon enemySarkon = collider1.GetComponent<CEnemySarkon>();

		if( enemy != null )
		{
		}
		else if( decoration != null )
		{
		}
		else if( enemyTree != null )
		{
		}
		else if( _bHurtHeroes && hero != null )
		{
            _hEventHeroReceiveDamage.goHero = collider1.gameObject;

            if (_bCauseDamage)
            {
                int iDamage = _iDamage;

                // Critical roll: with probability _fCriticalChance, the damage grows by _iDamage
                // times a random factor between the min and max, truncated to int. Example: 10
                // damage with factor 0.5 becomes 15.
                if(Random.Range(0.0f, 1.0f) < _fCriticalChance)
                {
                    iDamage += (int)((float)_iDamage * Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                    _hEventHeroReceiveDamage.bCriticalDamage = true;
                }
                else
                {
                    _hEventHeroReceiveDamage.bCriticalDamage = false; 
                }

                // Damage is passed as a negative amount. A true result is treated as a kill and
                // credited to the owner if the owner has a CHero, so _goOwner must be set.
                if (hero.onDamage(-iDamage, _goOwner))
			    { //if dies add the kill
				    CHero ownerHero = _goOwner.GetComponent<CHero>();
				    if(ownerHero)
				    {
					    ownerHero.addHeroKilled(1);
				    }
			    }
			    else if(_statusEffect != 0)
			    {
			    }

                _hEventHeroReceiveDamage.iDamage = iDamage;

                _eventManager.newEvent(_hEventHeroReceiveDamage, true);
            }
			
			// The explosion check and the hit flag apply even when _bCauseDamage is false, so a
			// harmless bullet still stops on heroes unless it pierces them.
			if(!_bThroughHeroes)
			{
				setState( BULLET_STATE.ST_EXPLODE );
			}

            _bCausedDamage = true;

		}
		else if( enemySarkon != null )
		{

		}
	}
	
	/// <summary>
	/// Applies a hit to an enemy object, which must carry a CEnemy. It uses the same critical roll
	/// and event flow as the hero path. A kill is credited through addEnemyKilled with the enemy's
	/// transform and max life, and the bullet stops unless _bThroughEnemies is set, whether or not
	/// it dealt damage.
	/// </summary>
	public void collideWithEnemy( GameObject enemy )
	{
        _hEventEnemyReceiveDamage.goEnemy = enemy;

		CEnemy hEnemy = enemy.GetComponent<CEnemy>();

		if( _bCauseDamage )
	    {

            int iDamage = _iDamage;

            if(Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)((float)_iDamage * Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false; 
            }
			
			if(hEnemy.onDamage(-iDamage, _goOwner))
			{ //if dies add the kill
				CHero ownerHero = _goOwner.GetComponent<CHero>();
				if(ownerHero)
				{
					ownerHero.addEnemyKilled(1, enemy.transform, hEnemy.iMaxLife);
				}
			}
			else if(_statusEffect != 0)
			{
			}



            _hEventEnemyReceiveDamage.iDamage = iDamage;

            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);


	    }
		
		if(!_bThroughEnemies)
		{
			setState( BULLET_STATE.ST_EXPLODE );
		}

        _bCausedDamage = true;

	}

	/// <summary>
	/// Same as collideWithEnemy, except that a kill also removes the object through the enemy
	/// manager's deleteEnemyDecoration after the kill is credited.
	/// </summary>
	public void collideWithEnemySpawnDecoration( GameObject enemy )
	{
        _hEventEnemyReceiveDamage.goEnemy = enemy;

		CEnemy hEnemy = enemy.GetComponent<CEnemy>();

		if( _bCauseDamage )
	    {

            int iDamage = _iDamage;

            if(Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)((float)_iDamage * Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false; 
            }

			if(hEnemy.onDamage(-iDamage, _goOwner))
			{ //if dies add the kill
				CHero ownerHero = _goOwner.GetComponent<CHero>();
				if(ownerHero)
				{
					ownerHero.addEnemyKilled(1, enemy.transform, hEnemy.iMaxLife);
				}
				
				CGameManager.instanceEnemyManager().deleteEnemyDecoration(enemy);
			}
			else if(_statusEffect != 0)
			{
			}


            _hEventEnemyReceiveDamage.iDamage = iDamage;

            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);

	    }
		
		if(!_bThroughEnemies)
		{
			setState( BULLET_STATE.ST_EXPLODE );
		}
        _bCausedDamage = true;
	}

	/// <summary>
	/// Intact decorations take flat _iDamage with no critical roll. When _bThroughBigDecorations is
	/// set, only decorations with bBigDecoration stop the bullet; otherwise any decoration does.
	/// TYPE_SHOOT13 is exempt from stopping only on intact ones. A destroyed decoration stops it
	/// only if bIgnoreCollisionDestroyed is false.
	/// </summary>
	public void collideWithDecoration( CDecoration hDecoration )
	{
		if(!hDecoration.isDestroyed())
	    {
            
			
            if( _bCauseDamage)
            {
                hDecoration.onDamage(-_iDamage, _goOwner);

                _hEventDecorationReceiveDamage.goDecoration = hDecoration.gameObject;
                _hEventDecorationReceiveDamage.iDamage = _iDamage;
                _eventManager.newEvent(_hEventDecorationReceiveDamage, true);
            }

            if( !_bThroughBigDecorations || hDecoration.bBigDecoration == true)
		    {
                if (type != BULLET_TYPE.TYPE_SHOOT13)
                {
                    setState(BULLET_STATE.ST_EXPLODE);
                }
		    }
		}
        else if( hDecoration.bIgnoreCollisionDestroyed == false)
        {
            if( !_bThroughBigDecorations || hDecoration.bBigDecoration == true)
		    {
			    setState( BULLET_STATE.ST_EXPLODE );
		    }
        }

        _bCausedDamage = true;
	}

    /// <summary>
    /// Damages only a living tree, with flat damage reported as non-critical and no kill credit.
    /// The stop rule follows _bThroughEnemies.
    /// </summary>
    public void collideWithGhostTree(CEnemyGhostTreeNew hEnemyTree)
    {
        if (!hEnemyTree.isDead() && _bCauseDamage)
        {
            hEnemyTree.onDamage(-_iDamage, _goOwner);
            _hEventEnemyReceiveDamage.goEnemy = hEnemyTree.gameObject;
            _hEventEnemyReceiveDamage.iDamage = _iDamage;
            _hEventEnemyReceiveDamage.bCriticalDamage = false;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);
        }

        if (!_bThroughEnemies)
        {
            setState(BULLET_STATE.ST_EXPLODE);
        }

        _bCausedDamage = true;
    }

    /// <summary>
    /// Same critical roll and event as collideWithEnemy, but the result of onDamage is not used, so
    /// no kill is credited.
    /// </summary>
    public void collideWithSarkon(CEnemySarkon hSarkonEnemy)
    {
        _hEventEnemyReceiveDamage.goEnemy = hSarkonEnemy.gameObject;


        if (_bCauseDamage)
        {

            int iDamage = _iDamage;

            if (Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)((float)_iDamage * Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }

            if (hSarkonEnemy.onDamage(-iDamage, _goOwner))
            {
            }



            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);

        }

        if (!_bThroughEnemies)
        {
            setState(BULLET_STATE.ST_EXPLODE);
        }

        _bCausedDamage = true;
    }

	/// <summary>
	/// ST_EXPLODE makes a bomb post a blast at its current position, with _fRage as radius, 0.5 s
	/// duration and damage forced on. The method then recurses into ST_NULL, so the bullet is free
	/// when the call returns and getState never reports ST_EXPLODE afterwards.
	/// </summary>
	public void setState( BULLET_STATE state )
	{
		_state = state;
		
		switch( state )
		{
		case BULLET_STATE.ST_EXPLODE:
                if(type == BULLET_TYPE.TYPE_BOMB)
                {
                    _hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION;
                    _hEventBlast.goOwner = _goOwner;
                    _hEventBlast.vPos = position;
                    _hEventBlast.vDir = Vector3.zero;
                    _hEventBlast.iDamage = _iDamage;
                    _hEventBlast.fDamageRadius = _fRage;
                    _hEventBlast.fDuration = 0.5f;
                    _hEventBlast.fCriticalDamageMin = _fCriticalDamageMin;
                    _hEventBlast.fCriticalDamageMax = _fCriticalDamageMax;
                    _hEventBlast.fCriticalChance = _fCriticalChance;
                    _hEventBlast.bCauseDamage = true;

                    _eventManager.newEvent(_hEventBlast, true);
                }

			setState( BULLET_STATE.ST_NULL );
			break;
		case BULLET_STATE.ST_NULL:
			break;
		case BULLET_STATE.ST_MOVE:
			break;
		}
	}
	
	public bool isFree()
	{
		return _state == BULLET_STATE.ST_NULL;
	}
	
	public BULLET_STATE getState( )
	{
		return _state;
	}
	
	public void setConfig( CBullet hBullet )
	{
		_fDuration = hBullet._fDuration;
        _fSpeed = hBullet._fSpeed;
        _fRage = hBullet._fRage;
		_bThroughHeroes = hBullet._bThroughHeroes;
		_bThroughEnemies = hBullet._bThroughEnemies;
		_bThroughBigDecorations = hBullet._bThroughBigDecorations;
		_iDamage = hBullet._iDamage;
        _fCriticalDamageMin = hBullet._fCriticalDamageMin;
        _fCriticalDamageMax = hBullet._fCriticalDamageMax;
        _fCriticalChance = hBullet._fCriticalChance;
		_statusEffect = hBullet._statusEffect;
		_fBetweenDamageTime = hBullet._fBetweenDamageTime;
        _bHurtHeroes = hBullet._bHurtHeroes;
        goTarget = hBullet.goTarget;
        
	}

	/// <summary>
	/// Sets the same tuning from explicit values. Called alone it leaves state, type, position,
	/// owner and journeyLength unchanged.
	/// </summary>
	public void setConfig( int iDamage, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, float fRage, float fBulletDuration, float fBulletSpeed, bool bThroughHeroes, bool bThroughEnemies, bool bThroughBigDecorations, CStatusEfectManager.STATUS_EFFECT statusEffect, float fStatusEffectDuration, float fBetweenDamageTime, bool bHurtHeroes, GameObject goTarget)
	{
		_fDuration = fBulletDuration;
        _fSpeed = fBulletSpeed;
        _fRage = fRage;
		_bThroughHeroes = bThroughHeroes;
		_bThroughEnemies = bThroughEnemies;
		_bThroughBigDecorations = bThroughBigDecorations;
		_iDamage = iDamage;
        _fCriticalDamageMin = fCriticalDamageMin;
        _fCriticalDamageMax = fCriticalDamageMax;
        _fCriticalChance = fCriticalChance;
		_statusEffect = statusEffect;
		_fBetweenDamageTime = fBetweenDamageTime;
        _bHurtHeroes = bHurtHeroes;
        this.goTarget = goTarget;
	}
	
	public float getRage( )
	{
		return _fRage;	
	}
	
	public float getDuration( )
	{
		return _fDuration;	
	}
	
	private void _pause()
	{
		_bPause = true;
	}
	
	private void _resume()
	{
		_bPause = false;
	}

    public float getRotation()
    {
        return _fRotation;
    }

}
