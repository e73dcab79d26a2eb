/*
 * A spike trap with two modes. AUTO_TYPE fires its "Attack" clip on its own clock: after
 * fInitAttackTime runs out, then every fBetweenAttackTime. It hurts a living hero inside the
 * trigger only while that clip plays, at most once per fBetweenDamageTime. NORMAL_TYPE waits for a
 * hero: contact plays "Attack" and damages immediately, then the trap waits fBetweenAttackTime
 * before it can strike again. Damage rolls and events match the other traps. A static flag shared
 * by all spikes drives pausing, with the clip time saved across the pause.
 */
using UnityEngine;

public class CTrapSpike : MonoBehaviour
{
    #region DEBUG
    /// <summary>
    /// Shared by all spike traps; each instance reacts on its next Update.
    /// </summary>
    [SerializeField]
    public static bool bPause;
    #endregion

    // type tipo spike
    public enum TYPE
    {
        AUTO_TYPE,
        NORMAL_TYPE,
        MAX_TYPE,		// no se usa
    };

    #region Inspector Variables
    public CTrapSpike.TYPE type;
    public int iDamage;
    /// <summary>
    /// Used as a live countdown: Update subtracts frame time from this field. The Inspector value
    /// is therefore the delay before the first automatic attack.
    /// </summary>
    public float fInitAttackTime;
    public float fBetweenAttackTime;
    public float fBetweenDamageTime;
    public float fCriticalChance;
    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    #endregion

    #region Private Control Variables
    /// <summary>
    /// Both countdowns start at 0, so after one frame they are negative and ready.
    /// </summary>
    private float _fNextAttackTime;
    private float _fNextDamageTime;
    private bool _bPause;
    private string _sCurrentAnimation;
    private float _fAnimationTime;
    private bool _bActive;
	#endregion

    #region Accesors Variables
    private Animation _animation;
	#endregion

    #region EVENTS
    private CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    #endregion

    #region MANAGERS
    CEventManager _eventManager;
    #endregion

    #region INIT
    void Awake()
    {
        _eventManager = CGameManager.instanceEventManager();
        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		_animation = this.gameObject.transform.GetComponent<Animation>();
        _sCurrentAnimation = "Standby";
        _bActive = true;
        _bPause = false;
    }
	#endregion

    #region UPDATE
    void Update() 
    {
        // true => pausar | false => no pausar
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

        // Countdowns below only advance while the trap is armed and unpaused.
        if (false == _bActive || _bPause)
        {
            return;
        }

        fInitAttackTime -= Time.deltaTime;
        _fNextAttackTime -= Time.deltaTime;     // _fNextAttackTime = fBetweenAtackTime cada vez que ataca
        _fNextDamageTime -= Time.deltaTime;     // tiempo entre golpe a golpe 
		
        switch (type)
        {
            case CTrapSpike.TYPE.AUTO_TYPE:
                // Example: fInitAttackTime 2 and fBetweenAttackTime 3 give automatic attacks at
                // about 2 s, 5 s, 8 s.
                if (fInitAttackTime < 0 && _fNextAttackTime < 0)
                {
                    _playAnimation("Attack");                   // ataca 1 por cada animacion
                    _fNextAttackTime = fBetweenAttackTime;
                }
                break;
        }
    }
	#endregion

    #region TRIGGERS
    void OnTriggerStay(Collider collider1)
    {
        if (false == _bActive || _bPause)
        {
            return;
        }

        CHero hero = collider1.GetComponent<CHero>();

        switch (type)
        {
            case CTrapSpike.TYPE.AUTO_TYPE:
                // Damage only lands while the clip runs. Example: a 1.2 s clip with
                // fBetweenDamageTime 0.5 can hit a hero who stays inside up to three times per
                // swing.
                if (null != hero && hero.isAlive() && _fNextDamageTime < 0 && _animation.IsPlaying("Attack"))
                {
                    _fNextDamageTime = fBetweenDamageTime;	// tiempo entre el daño
                    _attack(collider1.gameObject);
                }
                break;
            case CTrapSpike.TYPE.NORMAL_TYPE:
                // Contact itself starts the attack, so the clip and the damage happen in the same
                // step.
                if (null != hero && _fNextAttackTime < 0)
                {
                    _playAnimation("Attack");
                    _fNextAttackTime = fBetweenAttackTime;
                    _fNextDamageTime = fBetweenDamageTime;
                    _attack(collider1.gameObject);
                }
                break;
        }

    }
    #endregion

    #region ATTACKS
    void _attack(GameObject target)
    {
        int iDamageFinal = iDamage;
        // Critical roll: the bonus is iDamage times a random factor in the min–max range,
        // truncated to int and added to the base.
        if (Random.Range(0f, 1f) < fCriticalChance)
        {
            iDamageFinal += (int)(iDamage * Random.Range(fCriticalDamageMin, fCriticalDamageMax));
            _hEventHeroReceiveDamage.bCriticalDamage = true;            
        }
        else 
        {
            _hEventHeroReceiveDamage.bCriticalDamage = false;
        }

        target.GetComponent<CHero>().onDamage(-iDamageFinal, gameObject);

        // damage to hero
        _hEventHeroReceiveDamage.fTime = Time.time;
        _hEventHeroReceiveDamage.goOwner = gameObject;
        _hEventHeroReceiveDamage.goHero = target;
        _hEventHeroReceiveDamage.iDamage = iDamageFinal;
        _eventManager.newEvent(_hEventHeroReceiveDamage, true);
    }
	#endregion

    #region ANIMATIONS
    void _playAnimation(string anim, float fAnimationTime = 0)
    {
        // CrossFade alone starts the clip; setting time afterwards positions it.
        _animation.CrossFade(anim, 0.2f);
        _animation[anim].time = fAnimationTime;
        _sCurrentAnimation = anim;
    }
	#endregion

    #region ACTIVE
    public void setActive(bool bActive)
    {
        _bActive = bActive;
    }
	#endregion

    #region PAUSE/RESUME
    void _pause()
    {
        _bPause = true;
        // Save the time before Stop, which rewinds clips.
        _fAnimationTime = _animation[_sCurrentAnimation].time;
        _animation.Stop();
    }

    void _resume()
    {
        _bPause = false;
        _playAnimation(_sCurrentAnimation, _fAnimationTime);
    }        
    #endregion
}
