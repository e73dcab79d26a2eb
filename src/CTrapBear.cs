/*
 * A one-shot trap. When a hero enters its trigger, it deals damage once and may roll a critical
 * bonus. It posts a hero-damage event, plays "Attack", and stays disarmed until the hero leaves;
 * leaving re-arms it and plays "Open". Pausing is driven by a static flag shared by every bear
 * trap. Each instance compares that flag with its own copy every frame. On pause it stops the clip
 * and remembers its time, and on resume it restarts the clip from that time.
 */
using UnityEngine;

public class CTrapBear : MonoBehaviour
{
    #region DEBUG
    /// <summary>
    /// Shared by all bear traps: setting it pauses or resumes every instance on its next Update.
    /// </summary>
    [SerializeField]
    public static bool bPause;
    #endregion

    #region Inspector Variables
    public int iDamage;
    public float fCriticalChance;
    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    #endregion

    #region Private Control Variables
    /// <summary>
    /// Per-instance copy of the shared flag; a mismatch makes Update call _pause or _resume exactly
    /// once per change.
    /// </summary>
    private bool _bPause;
    private string _sCurrentAnimation;
    /// <summary>
    /// Clip time captured at pause so _resume can continue from the same frame.
    /// </summary>
    private float _fAnimationTime;
    /// <summary>
    /// Cleared after a hit so one step into the trap hurts only once.
    /// </summary>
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
        // A single event object is reused for every attack; all its fields are overwritten before
        // each newEvent call.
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

        if (false == _bActive || _bPause)
        {
            return;
        }
    }
    #endregion

    #region TRIGGERS
    void OnTriggerEnter(Collider collider1)
    {
        if (false == _bActive || _bPause)
        {
            return;
        }

        CHero target = collider1.GetComponent<CHero>();

        if (null != target)
        {
            _attack(collider1.gameObject);
            // Disarm until OnTriggerExit, so a hero lingering in the trigger is not hit again.
            _bActive = false;
        }
    }	
    #endregion

    #region COLLISIONS
    void OnTriggerExit(Collider collider1)
    {
        CHero target = collider1.GetComponent<CHero>();

        if (null != target)
        {
            // Re-arms on every hero exit, even after an earlier setActive(false).
            _bActive = true;
            _playAnimation("Open");
        }
    }
    #endregion

    #region ATTACKS
    void _attack(GameObject target)
    {
        int iDamageFinal = iDamage;
        // Critical roll. Example: iDamage 10, fCriticalChance 0.25, range 0.5 to 1.5. A roll of
        // 0.1 passes, and a multiplier of 1.2 adds (int)12, so the event reports 22. The cast
        // truncates any fraction.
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
        _playAnimation("Attack");
    }
    #endregion

    #region ANIMATIONS
    void _playAnimation(string anim, float fAnimationTime = 0)
    {
        // Blends in over 0.2 s; setting time afterwards starts the clip at the requested point
        // instead of its beginning.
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
        // Read the time before Stop, because stopping an Animation rewinds its clips.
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
