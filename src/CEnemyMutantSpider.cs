/*
 * Runs the spider boss as a timed state machine that Update drives once per frame. Each state
 * handler waits until the shared countdown _fWaitTime drops below zero, then runs the step for the
 * current _iStatePhase. That step either advances the phase, sets a new wait, or calls setState,
 * which resets the phase and the state clock. Standby and range attack also turn the spider toward
 * the target from getTarget every frame, while melee and move drive the CharacterController.
 * Damage goes through onDamage and addLife, which switch to the death state on the killing hit.
 */
using UnityEngine;

public class CEnemyMutantSpider : CCharacter
{
    //------------------------------------------------------------------
    #region ...
    public int iMaxLife;                                                    // Life
    public int iDamageMeleeAttack;                                          // Damage when the melee attack
    public float fDistanceAfterMeleeAttack;                                 // Defines a distanca to do the blow melee happened from the object, but objective is to reach a position behind the hero
    public float fMoveSpeedMeleeAttack;                                     // Speed to move when the melee attack
    public float iDamageRangeAttack;                                        // Damage when the range attack
    public float fTimeBetweenRageAttack;                                    // Time between range attacks
    public float fDurationRageAttack;                                       // Duration of attack range
    public float fHeroMinDistance;
    public float fHeroMaxDistance;
    public float fStandbyTime;                                              // Time the object is in idle
    public float fRotationSpeed;                                            // Rotation speed the object is
    public float fMoveSpeed;
    #endregion
    //------------------------------------------------------------------
    #region ...
    public enum MUTANT_SPIDER_STATE
    {
        STATE_INTRO = 0,
        STATE_STANDBY,
        STATE_MELEE_ATTACK,
        STATE_RANGE_ATTACK,
        STATE_MOVE,
        STATE_DEATH,
        STATE_MAX,
    }
    #endregion
    //------------------------------------------------------------------
    #region ...
    private bool _bPause;
    #endregion
    //------------------------------------------------------------------
    #region ...
    private int _iCurrentLife;
    /// <summary>
    /// Seconds since the last setState; range attack compares it with fDurationRageAttack to end
    /// the volley.
    /// </summary>
    private float _fStateTime;
    /// <summary>
    /// Countdown shared by all states; a handler acts only once it is below zero, so setting it to
    /// 0 means acting on the next frame.
    /// </summary>
    private float _fWaitTime;
    /// <summary>
    /// Step inside the current state, reset to 0 by setState and advanced by the handlers.
    /// </summary>
    private int _iStatePhase;
    private string _sCurrentAnimation;
    private float _fNextAttackTime;
    private float _fNextChangeHole;
    private float _fNextCrawl;
    private float _fNextRegenerateBarrierTime;                              // Regenerate time the monster has skeleton
    private GameObject _goTarget;
    private Vector3 _vTarget;
    private MUTANT_SPIDER_STATE _state;
    #endregion
    //------------------------------------------------------------------
    #region ...
    public GameObject goSkeletonBarrier;
    private GameObject[] _vgoSkeletonBarrier;
    #endregion
    //------------------------------------------------------------------
    #region ...
    public GameObject goBullet;
    private CBullet _hBullet;
    /// <summary>
    /// One event object is built once and reused for every shot, with its owner position and
    /// direction overwritten before each newEvent call.
    /// </summary>
    private CEventCreateBullet _hEventCreateBullet;
    private CLevelManager _hLevelManager;
    private CHeroManager _hHeroManager;
    private CEventManager _hEventManager;
    #endregion
    //------------------------------------------------------------------
    #region ...
    /* Awake
     */
    private void Awake()
    {
        _hLevelManager = CGameManager.instanceLevelManager();
        _hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();

        // goBullet must carry a CBullet, because its component is attached to the shared
        // create-bullet event marked to cause damage.
        _hBullet = goBullet.GetComponent<CBullet>();
        _hEventCreateBullet = new CEventCreateBullet();
        _hEventCreateBullet.hBullet = _hBullet;
        _hEventCreateBullet.bCauseDamage = true;
    }


    /* Start
     */
    void Start()
    {
        // Life scales with difficulty and is truncated to int; a multiplier of 0.75 with iMaxLife
        // 33 gives 24.75, stored as 24.
        _iCurrentLife = (int)(CEnemyManager.vfMaxLife[CProfile.config.difficulty] * iMaxLife);
        setState(MUTANT_SPIDER_STATE.STATE_INTRO);
    }


    /* restart
     */
    public void restart()
    {
        // Unlike Start, this skips the intro and goes straight to standby, and it leaves
        // _fWaitTime as it was.
        _iCurrentLife = (int)(CEnemyManager.vfMaxLife[CProfile.config.difficulty] * iMaxLife);
        setState(MUTANT_SPIDER_STATE.STATE_STANDBY);
    }

    /* Update
     */
    void Update()
    {
        {
            // The countdown runs down before the handler is called, so a wait of 0 set in one
            // frame is negative in the next.
            _fStateTime += Time.deltaTime;
            _fWaitTime -= Time.deltaTime;

            _fNextAttackTime -= Time.deltaTime;

            /* Choose state */
            switch (_state)
            {
            case MUTANT_SPIDER_STATE.STATE_INTRO: _updateIntro(); break;
            case MUTANT_SPIDER_STATE.STATE_STANDBY: _updateStandby(); break;
            case MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK: _updateMeleeAttack(); break;
            case MUTANT_SPIDER_STATE.STATE_RANGE_ATTACK: _updateRangeAttack(); break;
            case MUTANT_SPIDER_STATE.STATE_MOVE: _updateMove(); break;
            case MUTANT_SPIDER_STATE.STATE_DEATH: _updateDeath(); break;
            }
        }
    }


    /* _updateIntro
     */
    private void _updateIntro()
    {
        if (_fWaitTime < 0)
        {
            // Phase 0 blocks all four arena sides and waits 2 s, after the 0.5 s delay that
            // setState gave the intro. Case 1 lifts the block and enters standby.
            switch (_iStatePhase)
            {
            /* 0 */ case 0: _playAnimation(string.Empty); _iStatePhase++; _hLevelManager.setBlockedAll(true, true, true, true); _fWaitTime = 2; break;
            /* 1 */ case 1: setState(MUTANT_SPIDER_STATE.STATE_STANDBY); _hLevelManager.setBlockedAll(false, false, false, false);
                CHero hero = _hHeroManager.getHero(0).GetComponent<CHero>(); hero.setActiveHero(true); hero.setHeroRender(true);
                _hLevelManager.setState(CLevelManager.STATES.STATE_GAME); break;
            }
        }
    }

    /* _updateStandby
     */
    private void _updateStandby()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
            /* 0 */ case 0: _playAnimation(string.Empty); _iStatePhase++; _fWaitTime = fStandbyTime; break;
            /* 1 */ case 1:
                {
                    // Range(0, 99) with ints yields 0 to 98, so each branch covers 33 values: 66
                    // to 98 move, 33 to 65 melee, 0 to 32 range.
                    int random = Random.Range(0, 99);
                    if (random > 65) setState(MUTANT_SPIDER_STATE.STATE_MOVE);
                    else if (random > 32) setState(MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK);
                    else setState(MUTANT_SPIDER_STATE.STATE_RANGE_ATTACK);

                    break;
                }
            }
        }

        GameObject go = _hLevelManager.getTarget(true, false, gameObject.transform.position);
        Vector3 vPos = new Vector3();
        _goTarget = go;
        if (go == null) return;                                             // No living hero to turn to
        vPos = go.transform.position;
        Vector3 vDir = vPos - gameObject.transform.position;
        // The unnormalized offset to the target is added to the current forward, so a farther
        // target turns the spider faster. Flattening and normalizing keep only the horizontal
        // heading.
        vDir = gameObject.transform.forward + vDir *(fRotationSpeed * Time.deltaTime);
        vDir.y = 0;
        vDir.Normalize();
        // Converts the heading to a yaw whose forward matches it: for a heading of (1, 0, 0),
        // Atan2 gives 0 and the yaw is 90 degrees, facing +X.
        gameObject.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(vDir.z, vDir.x) * -Mathf.Rad2Deg + 90, 0);
    }

    /* _updateMeleeAttack
     */
    private void _updateMeleeAttack()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
            /* 0 */ case 0: 
                _playAnimation(string.Empty);
                _iStatePhase++ ;

                GameObject go = _hLevelManager.getTarget(true, false, gameObject.transform.position); // Go caminar detrás del objetivo N unidades
                if (go == null) { setState(MUTANT_SPIDER_STATE.STATE_STANDBY); break; }
                Vector3 vPos = go.transform.position;
                Vector3 vDir = vPos - gameObject.transform.position;
                vDir.Normalize();
                // The goal lies past the hero on the line from the spider, at the spider's height.
                // With the spider at the origin, the hero at (4, 0, 0) and fDistanceAfterMeleeAttack
                // 3, the goal is (7, 0, 0).
                _vTarget = vPos + vDir * fDistanceAfterMeleeAttack;
                _vTarget.y = gameObject.transform.position.y;
                // Lets phase 1 start on the next frame; phase 1 sets no wait, so it runs every
                // frame until the goal is reached.
                _fWaitTime = 0;
                break;

            /* 1 */ case 1: 
                Vector3 vMoveDir = _vTarget - gameObject.transform.position;
                vMoveDir.Normalize();
                CollisionFlags flags = gameObject.GetComponent<CharacterController>().Move(vMoveDir * Mathf.Min(fMoveSpeedMeleeAttack * Time.deltaTime, Vector3.Distance(_vTarget, gameObject.transform.position)));

                // The last step stops on the goal; the charge ends within 0.02 units of it, or
                // when a wall blocks the way.
                if (Vector3.Distance(_vTarget, gameObject.transform.position) < 0.02f || (flags & CollisionFlags.Sides) != 0)
                {
                    _iStatePhase++;
                }

                break;

            /* 2 */ case 2: 
                _vTarget = Vector3.zero;

                // Range(0, 100) yields 0 to 99, of which 50 values are even, so standby and move
                // are equally likely.
                if (Random.Range(0, 100) % 2 == 0) setState(MUTANT_SPIDER_STATE.STATE_STANDBY);
                else setState(MUTANT_SPIDER_STATE.STATE_MOVE);

                break;
            }
        }
    }

    /* _updateRangeAttack
     */
    private void _updateRangeAttack()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
            /* 0 */ case 0: _playAnimation(string.Empty); _iStatePhase++; _fWaitTime = 1; break;                
            /* 1 */ case 1: 
                // _fStateTime counts from entry into the state, including the 1 s wait of phase 0.
                // With a duration of 5 and an interval of 1, shots fall at about 1, 2, 3 and 4 s,
                // plus one near 5 depending on frame timing.
                if (_fStateTime > fDurationRageAttack)
                {
                    _fWaitTime = 0;
                    _iStatePhase++;
                }
                else
                {
                    _fWaitTime = fTimeBetweenRageAttack;

                    // Bullets start 5 units ahead of the spider along its current facing, which
                    // the rotation below keeps turning toward the target.
                    Vector3 pos = gameObject.transform.position + gameObject.transform.forward * 5;
                    _hEventCreateBullet.vDirOwner = gameObject.transform.forward;
                    _hEventCreateBullet.vPosOwner = pos;
                    _hEventManager.newEvent(_hEventCreateBullet, true);
                }
                break;
            /* 2 */ case 2: 
                if (Random.Range(0, 100) % 2 == 0) setState(MUTANT_SPIDER_STATE.STATE_STANDBY);
                else setState(MUTANT_SPIDER_STATE.STATE_MOVE);

                break;
            }
        }

        GameObject go = _hLevelManager.getTarget(true, false, gameObject.transform.position);
        Vector3 vPos = new Vector3();
        _goTarget = go;
        if (go == null) return;                                             // No living hero to turn to
        vPos = go.transform.position;
        Vector3 vDir = vPos - gameObject.transform.position;
        vDir = gameObject.transform.forward + vDir * (fRotationSpeed * Time.deltaTime);
        vDir.y = 0;
        vDir.Normalize();
        gameObject.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(vDir.z, vDir.x) * -Mathf.Rad2Deg + 90, 0);
    }

    /* _updateMove
     */
    private void _updateMove()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
            /* 0 */ case 0: _playAnimation(string.Empty); _iStatePhase++; _fWaitTime = 1; break;
            /* 1 */ case 1:
                GameObject go = _hLevelManager.getTarget(true, false, gameObject.transform.position);     // Select the position of the object who should move
                if (go == null) { setState(MUTANT_SPIDER_STATE.STATE_STANDBY); break; }
                Vector3 vPos = go.transform.position;
                Vector3 vDir = vPos - gameObject.transform.position;
                float fDistance = Vector3.Distance(vPos, gameObject.transform.position);

                // Closer than fHeroMinDistance, the spider skips the move step.
                if (fDistance < fHeroMinDistance)                                                           // DISTANCE LESS THAN ...
                {
                    _iStatePhase++;
                    _fWaitTime = 0;
                }
                else                                                                                        // DISTANCE MORE THAN...
                {
                    float fAngle = Mathf.Atan2(vDir.z, vDir.x);
                    // Unit horizontal direction toward the hero, taken from the angle of the
                    // offset so its height is dropped.
                    Vector3 vTargetDir = new Vector3(Mathf.Cos(fAngle), 0, Mathf.Sin(fAngle));

                    // The scaled vector is then treated as a world point, and the spider heads
                    // from its own position toward it.
                    vTargetDir *= fHeroMaxDistance;                                                         // Give direction and distance in increments
                    vDir = vTargetDir - gameObject.transform.position;
                    vDir.Normalize();
                    // Adding the right vector bends the path sideways by up to 45 degrees, and the
                    // spider faces the blended direction before moving along it.
                    vDir += gameObject.transform.right;
                    vDir.Normalize();
                    gameObject.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(vDir.z, vDir.x) * -Mathf.Rad2Deg + 90, 0);
                    gameObject.GetComponent<CharacterController>().Move(vDir * fMoveSpeed * Time.deltaTime); // Go in the direction of ...
                }

                // Both branches move on to phase 2 with a wait of 0, so the movement above covers
                // only a single frame's step.
                _iStatePhase = 2;
                _fWaitTime = 0;

                break;
            /* 2 */ case 2:
                {
                    // Same one-in-three split as standby, with standby taking the place of move
                    // for the top range.
                    int random = Random.Range(0, 99);
                    if (random > 65) setState(MUTANT_SPIDER_STATE.STATE_STANDBY);
                    else if (random > 32) setState(MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK);
                    else setState(MUTANT_SPIDER_STATE.STATE_RANGE_ATTACK);

                    break;
                }
            }
        }
    }


    /* _updateDeath
     */
    private void _updateDeath()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
            /* 0 */ case 0: 
                _playAnimation(string.Empty);
                _iStatePhase++;
                _fWaitTime = 1;

                // Runs once as death begins: the level removes everything and the heroes enter
                // their victory state, then a 1 s wait follows.
                _hLevelManager.dissapearAndKillAll();
                _hLevelManager.setHeroesState(CHeroManager.HERO_STATE.ST_VICTORY);

                break;
            
            /* 1 */
            case 1:
                _iStatePhase++;
                // Adds one second to the current negative wait, for example -0.01 becomes 0.99; no
                // case follows phase 2, so the spider stays in death.
                _fWaitTime++;
                break;
            }
        }
    }



    /* _playAnimation
     */
    private void _playAnimation(string anim, float fAnimationTime = 0)
    {
    }

    public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
    {
    }

    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        // Every status effect reports as inactive, and addStatusEffect stores nothing.
        return false;
    }

    /* setState
     */
    public void setState(MUTANT_SPIDER_STATE state)
    {
        // Only the intro sets a wait here. Other states keep the current _fWaitTime, so a switch
        // made by a handler usually runs phase 0 on the next frame. A death started during a
        // standby wait first lets that wait run out.
        _fStateTime = 0;
        _iStatePhase = 0;
        _state = state;

        switch (state)
        {
        case MUTANT_SPIDER_STATE.STATE_INTRO: _fWaitTime = 0.5f; break;
        case MUTANT_SPIDER_STATE.STATE_STANDBY: break;
        case MUTANT_SPIDER_STATE.STATE_MELEE_ATTACK: break;
        case MUTANT_SPIDER_STATE.STATE_RANGE_ATTACK: break;
        case MUTANT_SPIDER_STATE.STATE_MOVE: break;
        }
    }


    /* onDamage
     */
    public override bool onDamage(int iDamage, GameObject goOther = null)
    {
        // The value is added to life unchanged, so only a negative amount lowers it.
        return addLife(iDamage);
    }

    /* addLife
     */
    public bool addLife(int iLife)
    {
        // A dead spider ignores further changes and never reports a second kill.
        if (_iCurrentLife <= 0)
        {
            return false;
        }

        // Returns true only for the change that brings life from above zero to zero or less; with
        // 10 life, adding -15 gives -5 and starts the death state.
        _iCurrentLife += iLife;
        if (_iCurrentLife <= 0)
        {
            setState(MUTANT_SPIDER_STATE.STATE_DEATH);
            return true;
        }

        return false;
    }
    #endregion
}
