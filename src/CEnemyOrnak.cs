/*
 * Runs a boss enemy as two layered state machines: a main state picked from the fraction of life
 * left, and an action state that each frame either chases the target, swings melee attacks, or
 * plays one of four timed special moves. Each frame Update counts down the cooldown timers, then
 * lets preMainStates move between the three tiers, then lets preStates trigger a special move
 * whose cooldown has run out, and then runs the handler for the current action state. Special
 * moves do their entry work once behind a flag and hand timing to chained coroutines, which reset
 * the move's cooldown and return to standby. Changing tier resets every cooldown, recolours the
 * smoke and picks which entry of the melee damage array is used.
 */
using System;
using System.Collections;
using UnityEngine;

public class CEnemyOrnak : MonoBehaviour
{
    /// <summary>
    /// Boss tiers in rising order; setMainState stores the tier's ordinal (0, 1 or 2) in
    /// _iCurrentAngry as the melee damage index.
    /// </summary>
    public enum ORNAK_MAINSTATE
    {
        MAINSTATE1 = 0,
        MAINSTATE2,
        MAINSTATE3


    }
    public enum ORNAK_STATE
    {
        STATE_INTRO = 0,
        STATE_CHASE,
        STATE_STANDBY,
        STATE_MELEE_ATTACK,
        STATE_STUN_ATTACK,
        STATE_ANGRY,
        STATE_VULCAN,
        STATE_CLUELESS,
        STATE_EXTASY,
        STATE_DEATH,
        STATE_MAX
    };
    public ParticleSystem smokeBack;
    private float sizeSmoke;

    /// <summary>
    /// Seconds after Start before the first scripted life change, and then seconds until the second
    /// one; both are awaited by the coroutines started in Start.
    /// </summary>
    public float timeBehavior1to2;
    public float timeBehavior2to3;

    private const int NUM_TROLLS_MINIONS = 15;

    /// <summary>
    /// Starts at its default, MAINSTATE1, before the intro has finished, so preStates already uses
    /// the tier-one rules during the intro.
    /// </summary>
    private ORNAK_MAINSTATE _mainState;


    protected AnimationController animationController;
    protected NavigationAgentComponent _hNavigationAgentComponent;
    protected SteeringAgentComponent _hSteeringAgentComponent;
    protected PathAgentComponent _hPathAgentComponent;
    /// <summary>
    /// Read by _updateChase before it issues a navigation request; the two navigation callbacks at
    /// the end of the class set it back to true.
    /// </summary>
    protected bool _bNavRequestCompleted;
    protected float _fReplanInterval = 0.5f;


    public float timeStuned;

    public GameObject hitGroundEffect;
    private GameObject _hitGroundEffect;

    public Transform hitLeft;
    public Transform hitRight;


    //ATTACKS
    //clueless
    public float timeNormalStun;
    /// <summary>
    /// The underscored timers are live countdowns. initUpdate lowers them every frame, a value at
    /// or below zero lets preStates start that move, and each move's end coroutine or any tier
    /// change reloads them from the public values.
    /// </summary>
    private float _timeNormalStun;
    public float timeNormalClueless;
    private float _timeNormalClueless;
    /// <summary>
    /// Seconds a special move stays in its looping phase once started (clueless, extasy, vulcan
    /// respectively).
    /// </summary>
    public float timeInClueless;
    //extasy
    public float timeNormalExtasy;
    private float _timeNormalExtasy;
    public float timeInExtasy;
    //vulcan
    public float timeNormalVulcan;
    private float _timeNormalVulcan;
    public float timeInVulcan;

    public float fRotationSpeed;
    private Vector3 _vDir;
    public float _fAttackRadius;
    public CEventHeroReceiveDamage hEventHeroReceiveDamage;
    private GameObject cam;
    public int iMaxLife;
    CLevelManager.STRENEMYCONFIG strMinionConfig;
    /// <summary>
    /// Shared by every instance. Update compares it to the per-instance _bPause so pauseBoss or
    /// resumeBoss runs only once per change rather than every frame.
    /// </summary>
    public static bool bPause = false;
    bool _bPause;
    int _iCurrentLife;
    float _fStateTime;
    float _fWaitTime;
    int _iStatePhase;
    string _sCurrentAnimation;
    float _fAnimationTime;
    int _iCurrentAngry;
    /// <summary>
    /// Melee cooldown in seconds, set to the length of the clip just started and counted down in
    /// initUpdate; a swing can start only once it is below zero.
    /// </summary>
    float _fNextMeleeAttackTime;
    float _fNextStunAttackTime;
    float _fNextVulcan;
    float _fNextVulcanTime;
    float _fNextRegenerateMinionsTime;
    /// <summary>
    /// One-shot latches: a special move's entry work runs only while its flag is true, the entry
    /// clears it, and the end coroutine sets it again.
    /// </summary>
    bool bClueless = true;
    bool bExtasy = true;
    bool bVulcan = true;
    bool bStunAttack = true;
    bool normal = true;
    /// <summary>
    /// Indexed by _iCurrentAngry (0 to 2), so it needs three entries, one per tier; groundEffect
    /// passes the value negated to onDamage.
    /// </summary>
    public int[] viDamageMeleeAttack = new int[3];
    public float areaGroundMeleeRadius = 4.5f;
    GameObject _goTarget;
    ORNAK_STATE _state;
    CEventBlast _hEventBlast;
    CLevelManager _hLevelManager;
    CHeroManager _hHeroManager;
    CEventManager _hEventManager;
    CInputManager _hInputManager;
    Animation _animation;
    CHud _hHud;
    CHero _hHero;
    /// <summary>
    /// Alternates the melee swing: true plays Attack1 with the right-hand hit point, false plays
    /// Attack2 with the left.
    /// </summary>
    bool _bAttack = true;
    bool _bAnimStopped;

    private UISprite heart1, heart2, heart3, heart4, heart5;
    private UISprite heartH1, heartH2, heartH3, heartH4, heartH5;

    Renderer _currentRenderer;
	CProfile _hProfile;
    public AudioClip acOrnakGroundHit;
    public AudioClip acOrnakGroundScream;
    public AudioClip acOrnakStunHit;
    public AudioClip acOrnakStunScream;
    public AudioClip acOrnakClueless;
    public AudioClip acOrnakVulcan;

    /// <summary>
    /// Caches managers and components. The child "CH_Ornak_Wii" and the objects "Profile" and "Hud"
    /// must exist in the scene, since the lookups here are dereferenced at once.
    /// </summary>
    private void Awake()
    {

        _currentRenderer = transform.FindChild("CH_Ornak_Wii").renderer;
        _hInputManager = CGameManager.instanceInputManager();
        _hLevelManager = CGameManager.instanceLevelManager();
        _hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();
        // The base smoke size is captured before any tier change, so MAINSTATE3 doubles the base
        // size and MAINSTATE2 can restore it.
        sizeSmoke = smokeBack.startSize;
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        _bNavRequestCompleted = true;
        _hNavigationAgentComponent = GetComponent<NavigationAgentComponent>();
        _hSteeringAgentComponent = GetComponent<SteeringAgentComponent>();
        _hPathAgentComponent = GetComponent<PathAgentComponent>();
        _iCurrentAngry = 0;
        _animation = GetComponent<Animation>();
        _bAnimStopped = false;
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _hHud = GameObject.Find("Hud").GetComponent<CHud>();
        animationController = GetComponent<AnimationController>();
    }

    /// <summary>
    /// Picks a target if none is set, fetches the hero that matches the profile's type, fills life,
    /// loads the four cooldowns and enters the intro. It also starts the timed life-change chain.
    /// </summary>
    void Start()
    {
        if (!_goTarget)
        {
            _goTarget = _hLevelManager.getTarget(true, false, transform.position);
        }
        _hHero = _hHeroManager.getHero((int)_hProfile.getType()).GetComponent<CHero>();
        _iCurrentLife = iMaxLife;

        
        _timeNormalClueless = timeNormalClueless;
        _timeNormalExtasy = timeNormalExtasy;
        _timeNormalVulcan = timeNormalVulcan;
        _timeNormalStun = timeNormalStun;
        setState(ORNAK_STATE.STATE_INTRO);

        StartCoroutine(test());
        
    }

    /// <summary>
    /// After timeBehavior1to2 seconds it overwrites life with a fixed value, then starts the second
    /// step. preMainStates compares the new value with iMaxLife on the next frame; for example,
    /// with iMaxLife at 5000, 2500 is 50%, which selects MAINSTATE2.
    /// </summary>
    IEnumerator test()
    {
        yield return new WaitForSeconds(timeBehavior1to2);
        _iCurrentLife = 2500;
        StartCoroutine(test1());

    }
    /// <summary>
    /// After a further timeBehavior2to3 seconds it overwrites life again; with iMaxLife at 5000,
    /// 500 is 10%, below 30%, which selects MAINSTATE3.
    /// </summary>
    IEnumerator test1()
    {
        yield return new WaitForSeconds(timeBehavior2to3);
        _iCurrentLife = 500;

    }
    /// <summary>
    /// Saves the playhead of the current clip before stopping all animation, so resumeBoss can
    /// cross-fade back into it at the same time.
    /// </summary>
    public void pauseBoss()
    {
        _bPause = true;
        _fAnimationTime = animation[_sCurrentAnimation].time;
        animation.Stop();
    }
    public void resumeBoss()
    {
        _bPause = false;
        _playAnimation(_sCurrentAnimation, _fAnimationTime);
        _bAnimStopped = false;
    }

    /// <summary>
    /// The order matters: cooldowns drop first so preStates sees this frame's values, and the tier
    /// is settled before preStates picks a move for it. While paused, nothing past the early return
    /// runs, so no timer advances.
    /// </summary>
    void Update()
    {
        if (bPause != _bPause)
        {
            if (bPause)
            {
                pauseBoss();
            }
            else
            {
                resumeBoss();
            }
        }
        if (bPause)
            return;
        initUpdate();

        preMainStates();
        preStates();

        switch (_state)
        {
            case ORNAK_STATE.STATE_INTRO:
                if (!_bPause)
                {
                    
                }
                break;
            case ORNAK_STATE.STATE_STANDBY:
                if (!_bPause)
                {
                    _updateStandby();
                }
                break;
            case ORNAK_STATE.STATE_MELEE_ATTACK:
                if (!_bPause)
                {
                    _updateMeleeAttack();
                }
                break;
            case ORNAK_STATE.STATE_STUN_ATTACK:
                if (!_bPause)
                {
                    _updateStunAttack();
                }
                break;
            case ORNAK_STATE.STATE_ANGRY:
                if (!_bPause)
                {
                }
                break;
            case ORNAK_STATE.STATE_VULCAN:
                if (!_bPause)
                {
                    _updateVulcan();
                }
                break;
            case ORNAK_STATE.STATE_CHASE:
                if (!_bPause)
                {
                    _updateChase();
                }
                break;
            case ORNAK_STATE.STATE_CLUELESS:
                if (!_bPause)
                {
                    _updateClueless();
                }
                break;
            case ORNAK_STATE.STATE_EXTASY:
                if (!_bPause)
                {
                    _updateExtasy();
                }
                break;

            case ORNAK_STATE.STATE_DEATH:
                if (!_bPause)
                {
                }
                break;
        }
         
    }

    /// <summary>
    /// Every tier uses the same test: farther than _fAttackRadius from the target means chase,
    /// otherwise melee. Standby therefore lasts only one frame.
    /// </summary>
    void _updateStandby()
    {
        switch (_mainState)
        {
            case ORNAK_MAINSTATE.MAINSTATE1:
                if (Vector3.Distance(_goTarget.transform.position, transform.position) > _fAttackRadius)
                {
                    setState(ORNAK_STATE.STATE_CHASE);
                    
                }else{
                    setState(ORNAK_STATE.STATE_MELEE_ATTACK);
                }
                break;
            case ORNAK_MAINSTATE.MAINSTATE2:
                if (Vector3.Distance(_goTarget.transform.position, transform.position) > _fAttackRadius)
                {
                    setState(ORNAK_STATE.STATE_CHASE);
                    
                }else{
                    setState(ORNAK_STATE.STATE_MELEE_ATTACK);
                }
               
                break;
            case ORNAK_MAINSTATE.MAINSTATE3:
                if (Vector3.Distance(_goTarget.transform.position, transform.position) > _fAttackRadius)
                {
                    setState(ORNAK_STATE.STATE_CHASE);
                    
                }else{
                    setState(ORNAK_STATE.STATE_MELEE_ATTACK);
                }
                break;
        }

    }

    /// <summary>
    /// Life is compared as a fraction of iMaxLife. For example, with iMaxLife 1000, a life of 650
    /// (below 700, at least 300) selects MAINSTATE2 and a life of 250 selects MAINSTATE3. The !=
    /// checks stop setMainState from running again every frame. Nothing here returns to MAINSTATE1.
    /// </summary>
    void preMainStates()
    {
        if(_iCurrentLife<0.7*iMaxLife && _iCurrentLife>=0.3*iMaxLife && _mainState!= ORNAK_MAINSTATE.MAINSTATE2)
            setMainState(ORNAK_MAINSTATE.MAINSTATE2);
        else if(_iCurrentLife<0.3*iMaxLife && _mainState != ORNAK_MAINSTATE.MAINSTATE3)
            setMainState(ORNAK_MAINSTATE.MAINSTATE3);
    }

    /// <summary>
    /// Does nothing while one of the four timed moves is running, so a move can't be cut off by
    /// another. The intro and melee states are not excluded. Within a tier the first expired
    /// cooldown in the order written wins, so in MAINSTATE3 vulcan beats extasy, which beats stun,
    /// which beats clueless.
    /// </summary>
    void preStates()
    {
        if (_state != ORNAK_STATE.STATE_EXTASY && _state != ORNAK_STATE.STATE_CLUELESS && _state != ORNAK_STATE.STATE_STUN_ATTACK && _state != ORNAK_STATE.STATE_VULCAN)
        {
            switch (_mainState)
            {
                case ORNAK_MAINSTATE.MAINSTATE1:
                    if (_timeNormalClueless <= 0)
                    {
                        setState(ORNAK_STATE.STATE_CLUELESS);
                    }
                    break;
                case ORNAK_MAINSTATE.MAINSTATE2:
                    if (_timeNormalExtasy <= 0)
                    {
                        setState(ORNAK_STATE.STATE_EXTASY);
                    }
                    else if (_timeNormalStun <= 0)
                    {
                        setState(ORNAK_STATE.STATE_STUN_ATTACK);
                    }
                    else if (_timeNormalClueless <= 0)
                    {
                        setState(ORNAK_STATE.STATE_CLUELESS);
                    }

                    break;
                case ORNAK_MAINSTATE.MAINSTATE3:
                    if (_timeNormalVulcan <= 0)
                    {
                        setState(ORNAK_STATE.STATE_VULCAN);
                    }
                    else if (_timeNormalExtasy <= 0)
                    {
                        setState(ORNAK_STATE.STATE_EXTASY);
                    }
                    else if (_timeNormalStun <= 0)
                    {
                        setState(ORNAK_STATE.STATE_STUN_ATTACK);
                    }
                    else if (_timeNormalClueless <= 0)
                    {
                        setState(ORNAK_STATE.STATE_CLUELESS);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Entry runs once: it cancels pathing, plays the roar in a loop and schedules the exit after
    /// timeInClueless seconds.
    /// </summary>
    void _updateClueless()
    {
        if (bClueless)
        {
            _hNavigationAgentComponent.CancelActiveRequest();
            AudioSource.PlayClipAtPoint(acOrnakClueless, this.transform.position, _hProfile.getSoundVol());
            _animation["Groar"].wrapMode = WrapMode.Loop;
            _playAnimation("Groar");
            StartCoroutine(endClueless(timeInClueless));
            bClueless = false;
        }
    }

    /// <summary>
    /// Reloads only this move's cooldown before returning to standby. Re-arming the latch last
    /// means the next clueless visit runs its entry again.
    /// </summary>
    IEnumerator endClueless(float wait)
    {
        yield return new WaitForSeconds(wait);
        _timeNormalClueless = timeNormalClueless;
        setState(ORNAK_STATE.STATE_STANDBY);
        bClueless = true;

    }

    /// <summary>
    /// Vulcan has three steps. This entry plays the intro clip and waits for its length, iniVulcan
    /// loops the cycle clip for timeInVulcan, and endVulcan reloads the cooldown and returns to
    /// standby.
    /// </summary>
    void _updateVulcan()
    {
        if (bVulcan)
        {
            _hNavigationAgentComponent.CancelActiveRequest();
            AudioSource.PlayClipAtPoint(acOrnakVulcan, this.transform.position, _hProfile.getSoundVol());

            _playAnimation("AttackVolcanoIn");
            StartCoroutine(iniVulcan(animation.GetClip("AttackVolcanoIn").length));
            bVulcan = false;
        }
    }

    IEnumerator iniVulcan(float wait)
    {
        yield return new WaitForSeconds(wait);
        _animation["AttackVolcanoCycle"].wrapMode = WrapMode.Loop;
        _playAnimation("AttackVolcanoCycle");
        StartCoroutine(endVulcan(timeInVulcan));
	}

    IEnumerator endVulcan(float wait)
    {
        yield return new WaitForSeconds(wait);
	
        _timeNormalVulcan = timeNormalVulcan;
        setState(ORNAK_STATE.STATE_STANDBY);
        bVulcan = true;

    }

    /// <summary>
    /// Same three-step chain as vulcan, using the EcstasyIn clip, then EcstasyHappening looped for
    /// timeInExtasy.
    /// </summary>
    void _updateExtasy()
    {
        if (bExtasy)
        {
            _hNavigationAgentComponent.CancelActiveRequest();
            _playAnimation("EcstasyIn");
            StartCoroutine(iniExtasy(animation.GetClip("EcstasyIn").length));
            bExtasy = false;
        }
    }

    IEnumerator iniExtasy(float wait)
    {
        yield return new WaitForSeconds(wait);
        _animation["EcstasyHappening"].wrapMode = WrapMode.Loop;
        _playAnimation("EcstasyHappening");
        StartCoroutine(endExtasy(timeInExtasy));
    }

    IEnumerator endExtasy(float wait)
    {
        yield return new WaitForSeconds(wait);
       
        _timeNormalExtasy = timeNormalExtasy;
        setState(ORNAK_STATE.STATE_STANDBY);
        bExtasy = true;

    }

    /// <summary>
    /// Entry plays the scream and Shock1, starts a slow-motion burst and schedules the impact. The
    /// slowdown begins 0.3 s in and holds timeScale at 0.3 for one real second.
    /// </summary>
    void _updateStunAttack()
    {
        if (bStunAttack)
        {
            AudioSource.PlayClipAtPoint(acOrnakStunScream, this.transform.position, _hProfile.getSoundVol());
            _hNavigationAgentComponent.CancelActiveRequest();
            _playAnimation("Shock1");
            StartCoroutine(ralentize(0.3f,1,0.3f));
            StartCoroutine(endStunAttack(animation.GetClip("Shock1").length));
            bStunAttack = false;
        }
    }

    /// <summary>
    /// Splits the clip in two. At the midpoint it shakes the camera, blocks the hero for
    /// timeStuned, zeroes the hero's velocity and speeds up this boss for two seconds. At the end
    /// it reloads the stun cooldown and returns to standby. WaitForSeconds runs on scaled time, so
    /// during the 0.3 timeScale burst these waits last longer in real seconds.
    /// </summary>
    IEnumerator endStunAttack(float wait)
    {
        yield return new WaitForSeconds(wait/2);
        iTween.ShakeRotation(cam, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 2.0f));
        AudioSource.PlayClipAtPoint(acOrnakStunHit, this.transform.position, _hProfile.getSoundVol());
        StartCoroutine(unblockStun(timeStuned));
        _hHero.rigidbody.velocity = Vector3.zero;
        StartCoroutine(acceleration(2));
        yield return new WaitForSeconds(wait / 2);
        _timeNormalStun = timeNormalStun;
        setState(ORNAK_STATE.STATE_STANDBY);
        bStunAttack = true;

    }

    /// <summary>
    /// Saves the steering speed and acceleration, raises them for time seconds, then writes the
    /// saved values back.
    /// </summary>
    IEnumerator acceleration(float time)
    {
        float aux2 = _hSteeringAgentComponent.m_accelerationRate;
        float aux = _hSteeringAgentComponent.m_maxSpeed;

        _hSteeringAgentComponent.m_maxSpeed = 15.0f;
        _hSteeringAgentComponent.m_accelerationRate = 50.0f; 
        yield return new WaitForSeconds(time);
        _hSteeringAgentComponent.m_maxSpeed = aux;
        _hSteeringAgentComponent.m_accelerationRate = aux2;

    }
    /// <summary>
    /// Uses realtimeSinceStartup because the lowered timeScale would also stretch a scaled wait.
    /// For example, with scale 0.3 and time 1, the loop yields every frame until one real second
    /// has passed, then restores timeScale to 1.
    /// </summary>
    IEnumerator ralentize(float wait, float time, float scale)
    {
        yield return new WaitForSeconds(wait);
        Time.timeScale = scale;
        float pauseEndTime = Time.realtimeSinceStartup + time;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// Blocks the hero for the whole wait and then unblocks it.
    /// </summary>
    IEnumerator unblockStun(float wait)
    {
        _hHero.setBlocked(true);
        yield return new WaitForSeconds(wait);
        _hHero.setBlocked(false);
    }

    /// <summary>
    /// Cancels pathing every frame and turns to face the target, keeping its own height so it only
    /// yaws. It leaves for chase only when the target is out of range and no clip is playing, so a
    /// swing already under way finishes first.
    /// </summary>
    void _updateMeleeAttack()
    {
        _hNavigationAgentComponent.CancelActiveRequest();
        if (_goTarget)
        {
            transform.LookAt(new Vector3(_goTarget.transform.position.x, transform.position.y, _goTarget.transform.position.z));
            if ((Vector3.Distance(_goTarget.transform.position, transform.position) > _fAttackRadius) && !animation.isPlaying)
            {
                setState(ORNAK_STATE.STATE_CHASE);
            }
            else
            {
                // Each swing sets the cooldown to its own clip length, so swings follow back to
                // back. The ground hit is scheduled at half the clip length from the matching
                // hand's transform.
                if (_fNextMeleeAttackTime < 0)
                {
                    if (_bAttack)
                    {
                        _playAnimation("Attack1");
                        AudioSource.PlayClipAtPoint(acOrnakGroundScream, this.transform.position, _hProfile.getSoundVol());
                        _fNextMeleeAttackTime = animation.GetClip("Attack1").length;
                        _bAttack = !_bAttack;
                        StartCoroutine(groundEffect(animation.GetClip("Attack1").length / 2, hitRight));
                    }
                    else
                    {
                        _playAnimation("Attack2");
                        _fNextMeleeAttackTime = animation.GetClip("Attack2").length;
                        _bAttack = !_bAttack;
                        StartCoroutine(groundEffect(animation.GetClip("Attack2").length / 2, hitLeft));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the impact effect, then damages every collider within areaGroundMeleeRadius of the
    /// hand that carries a CHero, using the current tier's damage. One event object is created per
    /// hit and refilled and raised for each hero found.
    /// </summary>
    IEnumerator groundEffect(float wait, Transform pos)
    {
        yield return new WaitForSeconds(wait);
        _hitGroundEffect = (GameObject)Instantiate(hitGroundEffect, pos.position, pos.rotation);

        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        float minRadius = areaGroundMeleeRadius;
        Collider[] colliders = Physics.OverlapSphere(pos.position, minRadius);
        AudioSource.PlayClipAtPoint(acOrnakGroundHit, this.transform.position, _hProfile.getSoundVol());
        for (int i = 0; i < colliders.Length; i++)
        {

            CHero hChar = colliders[i].GetComponent<CHero>();
            if (hChar != null)
            {

                hChar.onDamage(-viDamageMeleeAttack[_iCurrentAngry], gameObject);

                hEventHeroReceiveDamage.fTime = Time.time;
                hEventHeroReceiveDamage.goOwner = this.gameObject;
                hEventHeroReceiveDamage.goHero = hChar.gameObject;
                hEventHeroReceiveDamage.iDamage = viDamageMeleeAttack[_iCurrentAngry];
                _hEventManager.newEvent(hEventHeroReceiveDamage, true);

            }
        }
    }

    /// <summary>
    /// Builds a burst blast event at the boss's position flattened to y = 0, with tier damage,
    /// _fAttackRadius as its radius and a 0.5 s duration, and hands it to the event manager.
    /// </summary>
    void makeEffect()
    {
        _hEventBlast = new CEventBlast();
        _hEventBlast.type = CEventManager.EVENT_TYPE.TYPE_BLAST;
        _hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BURST;
        _hEventBlast.goOwner = this.gameObject;
        _hEventBlast.vPos = new Vector3(transform.position.x,0,transform.position.z);
        _hEventBlast.vDir = Vector3.zero;
        _hEventBlast.iDamage = viDamageMeleeAttack[_iCurrentAngry];
        _hEventBlast.fDamageRadius = _fAttackRadius;
        _hEventBlast.fDuration = 0.5f;
        _hEventBlast.bCauseDamage = true;
        _hEventManager.newEvent(_hEventBlast, false);
    }

    /// <summary>
    /// Switches to melee once within _fAttackRadius, otherwise steers by Move. Separately, it asks
    /// the navigation agent to path to the target with _fReplanInterval, but only while
    /// _bNavRequestCompleted is true.
    /// </summary>
    void _updateChase()
    {
        if (_goTarget)
        {
            if (Vector3.Distance(_goTarget.transform.position, transform.position) <= _fAttackRadius)
            {
                setState(ORNAK_STATE.STATE_MELEE_ATTACK);
            }
            else
            {
                Move();
            }

            if (_bNavRequestCompleted)
            {
                if (_hNavigationAgentComponent.MoveToGameObject(_goTarget, _fReplanInterval))
                {
                    _bNavRequestCompleted = true;
                }
            }
        }

    }

    /// <summary>
    /// _vDir blends the current forward with the offset to the target, scaled by fRotationSpeed and
    /// the frame time, flattened and normalized. When out of range, the yaw follows the rigidbody's
    /// velocity; -57.29578 turns radians into negated degrees so the angle from +x becomes a Unity
    /// yaw from +z. For example, velocity (0,0,1) gives atan2 = 90°, so -90 + 90 = 0, facing +z.
    /// </summary>
    void Move()
    {
        Vector3 vDirAux;

        vDirAux = _goTarget.transform.position - transform.position;
        vDirAux = transform.forward + vDirAux * fRotationSpeed * Time.deltaTime;
        vDirAux.y = 0;
        vDirAux.Normalize();
        _vDir = vDirAux;
        if (Vector3.Distance(_goTarget.transform.position, transform.position) > _fAttackRadius)
            transform.rotation = Quaternion.Euler(0.0f, Mathf.Atan2(rigidbody.velocity.z, rigidbody.velocity.x) * -57.29578f + 90, 0.0f);
        else
            transform.LookAt(new Vector3(_goTarget.transform.position.x, transform.position.y, _goTarget.transform.position.z));

    }


    /// <summary>
    /// Every clip change goes through here, so _sCurrentAnimation always names the clip pauseBoss
    /// will save. The 0.2 s cross-fade blends from whatever was playing, and the time argument lets
    /// resumeBoss restart mid-clip.
    /// </summary>
    void _playAnimation(string anim ,float fAnimationTime = 0, float speed = 1)
    {
       
        _animation.CrossFade(anim, 0.2f);
        _animation[anim].speed = speed;
        _animation[anim].time = fAnimationTime;
        _sCurrentAnimation = anim;
       
    }

    /// <summary>
    /// Plays the roar, then polls each frame until the intro clip stops. After that it enables the
    /// hero, puts the level into game state and enters MAINSTATE1, which reloads the cooldowns and
    /// goes to standby.
    /// </summary>
    IEnumerator finishIntroAnimation()
    {
        AudioSource.PlayClipAtPoint(acOrnakClueless, this.transform.position, _hProfile.getSoundVol());
        while (_animation.IsPlaying("SitUpGroarIntro"))
        {
            yield return null;

        }
        _hHero.setActiveHero(true);
        _hHero.setHeroRender(true);
        _hLevelManager.setState(CLevelManager.STATES.STATE_GAME);
        setMainState(ORNAK_MAINSTATE.MAINSTATE1);
    }

    #region Methods


    /// <summary>
    /// Each tier sets the smoke look and the damage index, reloads all four cooldowns so no special
    /// move fires the instant a tier begins, and drops to standby. MAINSTATE2 restores the base
    /// smoke size, and MAINSTATE3 doubles it.
    /// </summary>
    public void setMainState(ORNAK_MAINSTATE mainState)
     {
        _mainState = mainState;
        switch (mainState)
        {
            case ORNAK_MAINSTATE.MAINSTATE1:
				smokeBack.enableEmission = true;
				smokeBack.startColor = Color.white;
                _iCurrentAngry = 0;
                _timeNormalClueless = timeNormalClueless;
                _timeNormalStun = timeNormalStun;
                _timeNormalExtasy = timeNormalExtasy;
                _timeNormalVulcan = timeNormalVulcan;
                
                setState(ORNAK_STATE.STATE_STANDBY);
                break;
            case ORNAK_MAINSTATE.MAINSTATE2:
				smokeBack.enableEmission = true;
				smokeBack.startColor = Color.grey;
                smokeBack.startSize = sizeSmoke;
                _iCurrentAngry = 1;
                _timeNormalClueless = timeNormalClueless;
                _timeNormalStun = timeNormalStun;
                _timeNormalExtasy = timeNormalExtasy;
                _timeNormalVulcan = timeNormalVulcan;
               
                setState(ORNAK_STATE.STATE_STANDBY);
                break;
            case ORNAK_MAINSTATE.MAINSTATE3:
                smokeBack.startSize = sizeSmoke*2;
				smokeBack.startColor = Color.black;
                _iCurrentAngry = 2;
                _timeNormalClueless = timeNormalClueless;
                _timeNormalStun = timeNormalStun;
                _timeNormalExtasy = timeNormalExtasy;
                _timeNormalVulcan = timeNormalVulcan;
                
                setState(ORNAK_STATE.STATE_STANDBY);
                break;
            
        }
    }

    /// <summary>
    /// Resets the per-state phase and timer, then does entry work only for intro (clip plus
    /// completion coroutine), chase (looping walk) and standby. Chase and standby ask the level
    /// manager for a new target if the current one is gone.
    /// </summary>
    public void setState(ORNAK_STATE state)
    {
        _iStatePhase = 0;
        _fStateTime = 0.0f;

        _state = state;
        switch (state)
        {
            case ORNAK_STATE.STATE_INTRO:
                _playAnimation("SitUpGroarIntro");
                StartCoroutine(finishIntroAnimation());
                break;

            case ORNAK_STATE.STATE_CHASE:
                if (!_goTarget)
                {
                    _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                }
                _animation["Walk"].wrapMode = WrapMode.Loop;
                _playAnimation("Walk");
                break;

            case ORNAK_STATE.STATE_STANDBY:
                if (!_goTarget)
                {
                    _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                }

                break;

            case ORNAK_STATE.STATE_MELEE_ATTACK:
                break;

            case ORNAK_STATE.STATE_STUN_ATTACK:

                break;

            case ORNAK_STATE.STATE_ANGRY:

                break;

            case ORNAK_STATE.STATE_VULCAN:



                break;


        }
    }
    #endregion

    /// <summary>
    /// Timers are allowed to go negative. The melee cooldown and the special-move cooldowns keep
    /// falling in every state, including during the moves themselves, until their owner reloads
    /// them.
    /// </summary>
    public void initUpdate()
    {
        _fNextMeleeAttackTime -= Time.deltaTime;
        _timeNormalClueless -= Time.deltaTime;
        _timeNormalExtasy -= Time.deltaTime;
        _timeNormalVulcan -= Time.deltaTime;
        _timeNormalStun -= Time.deltaTime;
    }

    /// <summary>
    /// Halts movement at once: it zeroes the velocity, drops the pending path request and stops
    /// steering.
    /// </summary>
    public void stopNavigation()
    {
        rigidbody.velocity = Vector3.zero;
        _hNavigationAgentComponent.CancelActiveRequest();

        _hSteeringAgentComponent.StopSteering();
    }

    

    /// <summary>
    /// Both outcomes re-enable path requests in _updateChase, so a failed request is simply
    /// retried.
    /// </summary>
    void OnNavigationRequestSucceeded()
    {
        _bNavRequestCompleted = true;
    }

    void OnNavigationRequestFailed()
    {
        _bNavRequestCompleted = true;
    }
}
