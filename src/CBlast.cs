/*
 * Runs a timed area-damage effect as a component. spawn activates the object at a position and
 * sizes its sphere trigger to the damage radius, and every overlapping hero or enemy is then
 * damaged on trigger enter and on each stay. Update counts the duration down; at zero the state
 * becomes ST_EXPLODE. Bomb and energy types then start a coroutine that deactivates the object
 * through ST_NULL. The static bPause is mirrored into each instance and also pauses its particles.
 */
using UnityEngine;
using System.Collections;

public class CBlast : MonoBehaviour
{
    public enum BLAST_STATE
    {
        ST_NULL,
        ST_PLAY,
        ST_EXPLODE
    }

    public enum BLAST_TYPE
    {
        TYPE_BURST,
        TYPE_FATZOMBIE_EXPLOSION,
        TYPE_BOMB_EXPLOSION,
        TYPE_ENERGY_EXPLOSION,
        TYPE_MAX
    }

    /// <summary>
    /// One pause request shared by every blast. Each Update compares it with the instance's
    /// _bPause.
    /// </summary>
    public static bool bPause;

    public BLAST_TYPE type;

    GameObject _goOwner;

    int _iDamage;
    float _fDamageRadio;

    float _fDuration;
    private float _fCriticalDamageMin;
    private float _fCriticalDamageMax;
    private float _fCriticalChance;
    bool _bCauseDamage;

    BLAST_STATE _state;
    float _fCurrentTime;
    bool _bCausedDamage;
    bool _bPause;

    CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;

    CEventManager _eventManager;

    /// <summary>
    /// The event objects are created once here and refilled for each hit.
    /// </summary>
    void Awake()
    {
        _eventManager = CGameManager.instanceEventManager();

        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
    }

    /// <summary>
    /// The collider radius is read from _fDamageRadio, so it has to follow setConfig. _fCurrentTime
    /// is reset for the new life.
    /// </summary>
    public void spawn(BLAST_TYPE blastType, GameObject goOwner, Vector3 vPos, Vector3 vDir, int iDamage, float fDamageRadio, float fDuration, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
    {
        setState( BLAST_STATE.ST_PLAY );

        type = blastType;
        _goOwner = goOwner;

        setConfig(iDamage, fDamageRadio, fDuration, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, bCauseDamage);
        GetComponent<SphereCollider>().radius = _fDamageRadio;
        transform.position = vPos;
        _fCurrentTime = 0;

        _bPause = false;

        gameObject.SetActive(true);
    }

    public void setOwner( GameObject goOwner )
    {
        _goOwner = goOwner;
    }

    void Update()
    {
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

        if (_bPause)
        {
            return;
        }

        _fDuration -= Time.deltaTime;

        _fCurrentTime += Time.deltaTime;

        // A hit in the previous frame restarts _fCurrentTime. For bomb explosions, enemy hits
        // clear the flag, so only hero hits restart it for that type.
        if (_bCausedDamage)
        {
            _fCurrentTime = 0;
            _bCausedDamage = false;
        }

        // The ST_PLAY check lets the explosion start only once, even though _fDuration keeps
        // falling on later frames.
        if (_fDuration < 0 && _state == BLAST_STATE.ST_PLAY)
        {
            setState(BLAST_STATE.ST_EXPLODE);
        }
    }

	void OnTriggerEnter( Collider collider1 )
    {
        _testCollision(collider1);
    }

    /// <summary>
    /// Stay reports every physics step while a collider overlaps, and no interval is checked. The
    /// same target is therefore damaged again on each step for the blast's whole lifetime.
    /// </summary>
    void OnTriggerStay( Collider collider1 )
    {
        _testCollision(collider1);
    }

    /// <summary>
    /// Heroes are tested before enemies. Hero damage depends on _bCauseDamage, but enemy damage is
    /// applied regardless of it. Both use the critical roll: with probability _fCriticalChance the
    /// damage grows by _iDamage times a random factor between min and max, truncated to int.
    /// </summary>
    void _testCollision(Collider collider1)
    {
        CHero hero = collider1.GetComponent<CHero>();
        CEnemy enemy = collider1.GetComponent<CEnemy>();
        
        if(hero != null)
        {
            _hEventHeroReceiveDamage.goHero = collider1.gameObject;

            if (_bCauseDamage)
            {
                int iDamage = _iDamage;

                if (Random.Range(0.0f, 1.0f) < _fCriticalChance)
                {
                    iDamage += (int)((float)_iDamage * Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                    _hEventHeroReceiveDamage.bCriticalDamage = true;
                }
                else
                {
                    _hEventHeroReceiveDamage.bCriticalDamage = false;
                }
                
                hero.onDamage(-iDamage, _goOwner);

                _hEventHeroReceiveDamage.fTime = Time.time;
                _hEventHeroReceiveDamage.goOwner = _goOwner;
                _hEventHeroReceiveDamage.iDamage = iDamage;

                _eventManager.newEvent(_hEventHeroReceiveDamage, true);
            }

            _bCausedDamage = true;

        }
        else if(enemy != null)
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



            // A true result counts as a kill and is credited to the owner's CHero, so _goOwner
            // must be set.
            if (enemy.onDamage(-iDamage, _goOwner))
            { //if dies add the kill
                CHero ownerHero = _goOwner.GetComponent<CHero>();
                if (ownerHero)
                {
                    ownerHero.addEnemyKilled(1, enemy.transform, enemy.iMaxLife);
                }
            }


            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _hEventEnemyReceiveDamage.goEnemy = enemy.gameObject;
            _hEventEnemyReceiveDamage.goHero = _goOwner;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);

            if(type == BLAST_TYPE.TYPE_BOMB_EXPLOSION)
            {
                _bCausedDamage = false;
            }
            else
            {
                _bCausedDamage = true;
                _hEventEnemyReceiveDamage.goHero = _goOwner;
            }
        }
    }

    /// <summary>
    /// Plays the Smoke child's particles at the blast position, then waits for their duration plus
    /// 0.25 s before freeing the blast.
    /// </summary>
    private IEnumerator explodeBomb()
    {
        GameObject auxGO = transform.FindChild("Smoke").gameObject;
        if (auxGO != null)
        {
            CUtil.playParticles(auxGO, transform.position);
            yield return new WaitForSeconds(auxGO.GetComponent<ParticleSystem>().duration + 0.25f);
        }

        setState(BLAST_STATE.ST_NULL);
        yield return null;
    }

    /// <summary>
    /// Frees the blast after a fixed wait; setState passes 0.3 s.
    /// </summary>
    private IEnumerator explodeEnergy(float wait)
    {
        yield return new WaitForSeconds(wait);
        setState(BLAST_STATE.ST_NULL);
        yield return null;
    }

    /// <summary>
    /// ST_NULL deactivates the object, which in Unity also stops its running coroutines and trigger
    /// callbacks. ST_PLAY reactivates it.
    /// </summary>
    void setState(BLAST_STATE state)
    {
        _state = state;
		
		switch( state )
		{
        case BLAST_STATE.ST_EXPLODE:
            if (type == BLAST_TYPE.TYPE_BOMB_EXPLOSION)
            {
                StartCoroutine("explodeBomb");
            }
            else if (type == BLAST_TYPE.TYPE_ENERGY_EXPLOSION)
            {
                StartCoroutine(explodeEnergy(0.3f));
            }
            break;
        case BLAST_STATE.ST_NULL:
            gameObject.SetActive(false); 
            break;
        case BLAST_STATE.ST_PLAY:
            gameObject.SetActive(true);
            break;
        }
    }

    public BLAST_STATE getState( )
    {
        return _state;
    }

    public void setConfig( int iDamage, float fDamageRadio, float fDuration, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
    {
        _iDamage = iDamage;
        _fDamageRadio = fDamageRadio;
        _fDuration = fDuration;
        _fCriticalDamageMin = fCriticalDamageMin;
        _fCriticalDamageMax = fCriticalDamageMax;
        _fCriticalChance = fCriticalChance;
        _bCauseDamage = bCauseDamage;
    }

    public float getDuration( )
    {
        return _fDuration;
    }

    /// <summary>
    /// Particles are paused with the countdown so the visuals freeze at the same moment as the
    /// timer.
    /// </summary>
    private void _pause()
    {
        CUtil.pauseParticles(gameObject);

        _bPause = true;
    }

    private void _resume()
    {
        CUtil.resumeParticles(gameObject);

        _bPause = false;
    }
}
