/*
 * A repeating trap that bites a hero standing in its trigger, at most once every
 * fBetweenDamageTime seconds. Update counts the cooldown down, and OnTriggerStay attacks once it
 * reaches zero. Each attack rolls critical damage, posts the reused damage event and starts a
 * coroutine. The coroutine snaps "Close" forward at double speed, then plays it backward to
 * reopen. A static flag shared by all jaws drives pausing. Pausing only blocks the countdown and
 * attacks, and resuming replays the current clip from its start.
 */
using UnityEngine;
using System.Collections;

public class CTrapJaw : MonoBehaviour 
{
    #region DEBUG
    /// <summary>
    /// Shared by all jaw traps; each instance reacts on its next Update.
    /// </summary>
    [SerializeField]
    public static bool bPause;
    #endregion

    #region Inspector Variables
    public int iDamage;
    public float fBetweenDamageTime;
    public float fCriticalChance;
    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    #endregion

    #region Private Control Variables
    /// <summary>
    /// Starts at 0, so the first frame a hero is inside the trigger triggers an attack.
    /// </summary>
    private float _fNextAttackTime;
    private bool _bPause;
    private string _sCurrentAnimation;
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
        _sCurrentAnimation = "Close";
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

        // Only counts down while armed and unpaused, so pausing freezes the cooldown. Example:
        // fBetweenDamageTime 1.5 means a hero standing still is bitten about every 1.5 s.
        _fNextAttackTime -= Time.deltaTime;        
    }
    #endregion

    #region TRIGGERS
    void OnTriggerStay(Collider collider1)
    {
        if (false == _bActive || _bPause)
        {
            return;
        }

        // Unity's implicit Component-to-bool check: true only when the collider carries a CHero.
        if (_fNextAttackTime <= 0 && collider1.GetComponent<CHero>())
        {
            _attack(collider1.gameObject);
        }
    }
    #endregion

    #region ATTACKS
    void _attack(GameObject target)
    {
        int iDamageFinal = iDamage;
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
        // Restart the cooldown so OnTriggerStay, which fires every physics step, cannot bite again
        // immediately.
        _fNextAttackTime = fBetweenDamageTime;
		StartCoroutine(animationAttack());
    }
	IEnumerator animationAttack()
	{
		// Close at double speed, wait half a second, then run the clip backward at half speed from
		// its end to reopen.
		_playAnimation("Close", 0f, 2f);
		yield return new WaitForSeconds(0.5f);
		// _sCurrentAnimation is "Close" here, so this starts from the end of that clip.
		_playAnimation("Close", _animation[_sCurrentAnimation].length, -0.5f);
		yield return new WaitForSeconds(0f);
	}

    #endregion

    #region ANIMATIONS
    void _playAnimation(string anim, float fAnimationTime = 0f, float speed = 1f)
    {
        _animation.CrossFade(anim, 0.2f);
        _animation[anim].time = fAnimationTime;
		// Speed is stored per clip state, so a negative value persists until the next
		// _playAnimation call overwrites it.
		_animation[anim].speed = speed;
        _sCurrentAnimation = anim;
		_animation.Play(anim);
    }
	#endregion

    #region ACTIVE
    public void setActive(bool bActive)
    {
        _bActive = bActive;
    }
	#endregion

    #region PAUSE/RESUME
    /// <summary>
    /// The clip keeps playing; only the countdown and trigger attacks stop.
    /// </summary>
    void _pause()
    {
        _bPause = true;
    }

    void _resume()
    {
        _bPause = false;
        // Restarts the current clip from time 0 at normal speed.
        _playAnimation(_sCurrentAnimation, 0, 1f);
    }        
    #endregion
}
