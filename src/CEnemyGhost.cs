/*
 * Runs a ghost enemy as a state machine. It circles in random arcs (walk), steers toward a target
 * (chase), passes through it to strike (hit, with one-frame attack states), and returns to
 * circling when its attack time runs out. Each frame, Update ticks status timers in _preUpdate,
 * syncs with the shared static pause flag, applies burn damage, re-acquires a target and then
 * dispatches on _state. setState is the only place _state changes, and it starts the matching
 * animations, sounds and effects. Damage goes through onDamage and addLife to die, ST_EXPLODE and
 * finally ST_RELEASE, where the object deactivates itself. setConfig supplies the speeds, radii
 * and damage the AI reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class CEnemyGhost : CEnemy
{
    /// <summary>
    /// Each member takes the numeric value of the same-named CEnemyManager.ENEMY_STATE member, so
    /// the casts between the two enums in setState and getState keep the same state.
    /// </summary>
    public enum GHOST_STATE
    {
        ST_BORN_TO_KILL = (int)CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL,
        ST_WALK         = (int)CEnemyManager.ENEMY_STATE.ST_WALK,
        ST_CHASE        = (int)CEnemyManager.ENEMY_STATE.ST_CHASE,
        ST_HIT          = (int)CEnemyManager.ENEMY_STATE.ST_HIT,
        ST_ATTACK1      = (int)CEnemyManager.ENEMY_STATE.ST_ATTACK1,
        ST_ATTACK2      = (int)CEnemyManager.ENEMY_STATE.ST_ATTACK2,
        ST_EXPLODE      = (int)CEnemyManager.ENEMY_STATE.ST_EXPLODE,
        ST_RELEASE      = (int)CEnemyManager.ENEMY_STATE.ST_RELEASE,
    }

    public  bool                    bFindTarget;
    public  GameObject              goRedDeathParticles;
    public  GameObject              goGreenDeathParticles;
    /// <summary>
    /// The one death-particle instance created in Awake from the red or green prefab, kept inactive
    /// until played on death.
    /// </summary>
    GameObject              goSelectedDeathParticles;
    public  Material[]              mSkinMaterials;
    int                     randMaterial;

    public  float                   fMass;
    public  float                   fIADistance;

    /// <summary>
    /// Current state; written only by setState, which first copies the old value into
    /// _previousState so _updateAttack can return to it.
    /// </summary>
    GHOST_STATE                     _state;
    GHOST_STATE                     _previousState;

    /// <summary>
    /// Shared by every ghost. Update compares it with each instance's _bPause and calls pause or
    /// resume when they differ.
    /// </summary>
    static public bool              bPause = false;

    /// <summary>
    /// One countdown slot per status effect, indexed by the STATUS_EFFECT value cast to int; an
    /// effect counts as active while its time is above zero.
    /// </summary>
    private CStatusEfectManager.STRSTATUSEFFECT[]        _statusEffect;
    bool                            _bPause;
    float                           _fAlpha;

    int                             _iCurrentLife;
    int                             _iMaxLife;

    /// <summary>
    /// Set when a freeze stops the animation, so _preUpdate replays _sCurrentAnimation from
    /// _fAnimationTime once the ghost thaws.
    /// </summary>
    bool                            _bAnimStopped;

    private CGameManager            _gameManager;
    private CEnemyManager           _hEnemyManager;
    private CLevelManager           _hLevelManager;
    private CHeroManager            _hHeroManager;
    private CEventManager           _hEventManager;
    private CSoundManager           _hSoundManager;
    private CProfile                _hProfile;

    private float                   _fMaxChaseSpeed;
    private float                   _fMaxChaseAceleration;
    private float                   _fMaxWalkSpeed;
    private float                   _fMaxWalkAceleration;
    private float                   _fScaleIndex;
    private float                   _fScaleIndexB;
    private float                   _fBeginAttackRadius;
    private float                   _fWalkingTime;
    private float                   _fWalkingRadius;
    private float                   _fRealWalkingRadius;
    private float                   _fCurrentWalkingTime;
    /// <summary>
    /// Half-width of the random walk radius: with walkingRadius 20 each arc radius is drawn from 15
    /// to 25.
    /// </summary>
    private float                   _fRandomRadiusFactor    = 5.0f;

    /// <summary>
    /// In chase, the target position the ghost turns and accelerates toward.
    /// </summary>
    private Vector3                 _vPointToReach;
    private Vector3                 _vDirToAttack;

    /// <summary>
    /// Centre of the current walking arc; _vDiameterPoint is the point on the far side of that
    /// circle, two radii from where the arc began.
    /// </summary>
    private Vector3                 _vRotationPoint;
    private Vector3                 _vDiameterPoint;
    /// <summary>
    /// Point on the circle where the current arc ends; _updateWalk picks a new arc once the ghost
    /// is within 0.5 of it.
    /// </summary>
    private Vector3                 _vFinalRotationPoint;
    private Vector3                 _vDir;

    private float                   _fCurrentMoveSpeed;
    private float                   _fRotationSpeed;
    /// <summary>
    /// Cooldown before OnTriggerEnter may deal contact damage again; counts down in _initUpdate.
    /// </summary>
    private float                   _fNextAttackTime;
    private bool                    _bHasSpecialAttack;

    private string                  _sCurrentAnimation;
    private float                   _fAnimationTime;
    private Animation               _animation;

    private CLevelManager.STRENEMYCONFIG        _strEnemyConfig;
    private CEventHeroReceiveDamage _hEventHeroReceiveDamage;

    /// <summary>
    /// Either 1 or -1. It sets the sign of the orbit angle and which side of the ghost the next
    /// circle centre is placed on, and flips after every arc.
    /// </summary>
    private int                     _iAngularCorrection     = 1;
    private bool                    _bChangeZone;
    private bool                    _bDebug;

    private CSpawnZone              _hZone;
    private float                   _fRotateAuraSpawn;

    private bool                    _bAttacking;
    private float                   _fAttackingTime;
    private float                   _fCurrentAttackingTime;
    /// <summary>
    /// Position where the current hit pass began; _updateHit ends the pass once the ghost is
    /// _fAttackDistance away from it.
    /// </summary>
    private Vector3                 _vGhostInitialPosition;

    private float                   _fAttackDistance;
    /// <summary>
    /// Position where the last hit pass ended. A new pass backs off instead of attacking while this
    /// point is still inside the attack radius of the target.
    /// </summary>
    private Vector3                 _vAtackPosEnd;
    /// <summary>
    /// Local scale captured in Awake. setState ST_BORN_TO_KILL adds to the scale, so reset restores
    /// this value to keep growth from piling up across respawns.
    /// </summary>
    private Vector3                 _initialTransform;

    private GameObject              goTarget;

    private bool _bFrozen;

    private Renderer ghostRenderer;
    /// <summary>
    /// Material colour read at Awake, used by damager to restore the tint after the white hit
    /// flash.
    /// </summary>
    private Color32 _colorShine;

    // Use this for initialization
    void Awake()
    {

        // Awake caches managers, the profile and the main renderer, and sets up per-instance data
        // that does not depend on the level config. The burn timer starts at ratioSecsBurn, and
        // the inspector value of fIADistance is replaced by 150.
        timeBurn = ratioSecsBurn;
        fIADistance = 150.0f;

        _hLevelManager = CGameManager.instanceLevelManager();
        _hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();
        _hSoundManager = CGameManager.instanceSoundManager();
        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

        this.rigidbody.mass = fMass;

        AssignMaterials();

        _fAlpha = 0.0f;

        // Twelve slots, so every STATUS_EFFECT value used as an index here must be below 12.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[12];
        _bAnimStopped = false;

        _animation = this.gameObject.transform.GetComponent<Animation>();

        // The profile's blood-colour setting picks which death-particle prefab is instantiated.
        if (_hProfile.getBloodColor())
        {
            goSelectedDeathParticles = (GameObject)Instantiate(goRedDeathParticles);
        }
        else
        {
            goSelectedDeathParticles = (GameObject)Instantiate(goGreenDeathParticles);
        }

        goSelectedDeathParticles.SetActive(false);


        _initialTransform = transform.localScale;

        // The renderer of the child named CH_Ghost_Wii carries every tint and shader value this
        // class changes.
        ghostRenderer = transform.FindChild("CH_Ghost_Wii").renderer;
        _colorShine = (Color32)ghostRenderer.material.color;

        // Al principio siempre busca un target.
        bFindTarget = true;
    }

    void Start()
    {
        // Spawns a separate life bar object and binds it to this ghost when a prefab is assigned.
        if (lifeBarManagerPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(lifeBarManagerPrefab.gameObject);
            lifeBarManager = go.GetComponent<LifeBarManager>();
            if (lifeBarManager != null)
            {
                lifeBarManager.Init(gameObject);
            }
        }
    }

    public override void reset()
    {
        // Restores scale, collider, pause, orbit side and skin for reuse; life, timers and state
        // are left for setConfig and setState.
        transform.localScale = _initialTransform;
        collider.enabled = true;
        _bAnimStopped = false;

        _fAlpha = 0.0f;
        _bPause = false;

        _iAngularCorrection = 1;

        AssignMaterials();

        bFindTarget = true;
    }

    /// <summary>
    /// Runs at the start of every Update. A return here only ends this method; Update then makes
    /// its own pause and freeze checks.
    /// </summary>
    protected void _preUpdate()
    {
        if (_bPause)
        {
            return;
        }

        // While dying, effect timers are frozen and the ghost waits for the Dead clip to finish
        // before releasing itself.
        if (_state == GHOST_STATE.ST_EXPLODE)
        {
            if (!animation.IsPlaying("Dead"))
            {
                setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
            }
            return;
        }

        for (int i = 0; i < 12; i++)
        {
            _statusEffect[i].fCurrentTime -= Time.deltaTime;
        }

        // Timers go negative once expired; the flame and freeze effects are undone on the first
        // frame their slot reaches zero.
        if (_binFlames && _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0.0f)
        {
            deflame();
        }

        if (_bFrozen)
        {
            // While frozen with time left, the early return skips the animation restore; Update's
            // own _bFrozen check stops the AI.
            if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
            {
                defreeze();
            }
            else
            {
                return;
            }
        }

        if (_bAnimStopped)
        {
            // Replays the clip that the freeze stopped, from its saved time.
            _playAnimation(_sCurrentAnimation, 1.0f, false, _fAnimationTime);
            _bAnimStopped = false;
        }

    }


    void Update()
    {

        // Runs before the pause sync, so status timers still tick on the frame pause takes effect.
        _preUpdate();

        if (bPause != _bPause)
        {
            if (bPause)
            {
                pause();
            }
            else
            {
                resume();
            }
        }
        if ( _bPause || _bFrozen)
            return;

        // Si esta quemándose
        if (_binFlames)
        {
            Debug.LogError(timeBurn);
            // Burn damage ticks about once a second: when timeBurn falls below zero it deals
            // damageBurn and restarts from 1. A ghost that is not burning keeps the timer at 1, so
            // the first tick comes a second after ignition.
            if (timeBurn < 0.0f)
            {
                timeBurn = 1.0f;
                onDamage(-damageBurn);
            }
            else
            {
                Debug.LogError(timeBurn + " DAMAGE");
                timeBurn -= Time.deltaTime;
            }
        }
        else
        {
            timeBurn = 1;
        }

        // A new target is fetched when there is none, when changeTarget requested one, or when the
        // current one has gone inactive.
        if (goTarget == null || bFindTarget || (goTarget != null) && !goTarget.activeInHierarchy)
        {
            goTarget = _hLevelManager.getTarget(false, false, gameObject.transform.position);
            bFindTarget = false;

        }

        // The AI and every state timer pause while the target is farther than fIADistance.
        if (goTarget && Vector3.Distance(goTarget.transform.position , transform.position) <= fIADistance)
        {
            _initUpdate();

            switch (_state)
            {
                case GHOST_STATE.ST_BORN_TO_KILL:
                    _updateBornToKill();
                    break;
                case GHOST_STATE.ST_WALK:
                    _updateWalk();
                    break;    
                case GHOST_STATE.ST_CHASE:
                    // _fCurrentAttackingTime runs only in the chase, hit and attack states; when
                    // it expires, _updateHit sends the ghost back to walking.
                    _fCurrentAttackingTime -= Time.deltaTime;
                    _updateChase();
                    break;
                case GHOST_STATE.ST_HIT:
                    _fCurrentAttackingTime -= Time.deltaTime;
                    _updateHit();
                    break;
                case GHOST_STATE.ST_ATTACK1:
                case GHOST_STATE.ST_ATTACK2:
                    _fCurrentAttackingTime -= Time.deltaTime;
                    _updateAttack();
                    break;
            }
        }

    }

    /// <summary>
    /// Reads the level's enemy config and its behaviour XML node. Later code depends on these
    /// values: Update uses the speeds, radii and timers, and OnTriggerEnter uses damage and
    /// critical values. It also places the first walking circle at the ghost's current position and
    /// facing.
    /// </summary>
    public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        _strEnemyConfig = strConf;

        // Survival scales base life by the profile factor. Campaign scales it by difficulty 0, 1
        // or 2 to x1, x1.4 or x2, truncated: iLife 75 at difficulty 1 gives (int)105.0 = 105. Any
        // other mode or difficulty leaves both life fields unchanged.
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            _iMaxLife = _iCurrentLife = (int)(_strEnemyConfig.iLife * _hProfile.getFactor());
        }
        else
        {
            if (_gameManager.getMode() ==CGameManager.MODES.MODE_CAMPAIGN)
            {
                if (_hProfile.getDifficulty() == 0)
                {
                    _iMaxLife = _iCurrentLife = (int)_strEnemyConfig.iLife;
                }
                else if (_hProfile.getDifficulty() == 1)
                {
                    _iMaxLife = _iCurrentLife = (int)(_strEnemyConfig.iLife * 1.4f);
                }
                else if (_hProfile.getDifficulty() == 2)
                {
                    _iMaxLife = _iCurrentLife = (int)(_strEnemyConfig.iLife * 2.0f);
                }
            }
        }

        // Copies max life into the inherited field.
        iMaxLife = _iMaxLife;

        _fRotationSpeed = _strEnemyConfig.fRotationSpeed;
        _fScaleIndex = _strEnemyConfig.fScaleIndex;
        _fScaleIndexB = _strEnemyConfig.fScaleIndexB;

        if (_strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
        {
            _bChangeZone = true;
        }
        else
        {
            _bChangeZone = false;
        }


        // The capsule stays a trigger so hero contact arrives in OnTriggerEnter; only freeze turns
        // it solid.
        GetComponent<CapsuleCollider>().isTrigger = true;

        if (_strEnemyConfig.behaviorNode.Attributes.GetNamedItem("debug") != null)
        {
            // Debug mode is on only when the behaviour node has a debug attribute equal to 1.
            _bDebug = (System.Convert.ToInt16(_strEnemyConfig.behaviorNode.Attributes.GetNamedItem("debug").Value) == 1);
        }

        // Every value below must be present in the behaviour node, or SelectSingleNode returns
        // null and reading InnerText throws. Invariant culture makes "1.5" parse the same on any
        // system locale.
        _fMaxChaseSpeed = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxChaseSpeed").InnerText, CultureInfo.InvariantCulture);
        _fMaxChaseAceleration = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxChaseAceleration").InnerText, CultureInfo.InvariantCulture);

        _fMaxWalkSpeed = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxWalkSpeed").InnerText, CultureInfo.InvariantCulture);
        _fMaxWalkAceleration = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxWalkAceleration").InnerText, CultureInfo.InvariantCulture);

        _fBeginAttackRadius = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("beginAttackRadius").InnerText, CultureInfo.InvariantCulture);

        _fWalkingRadius = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("walkingRadius").InnerText, CultureInfo.InvariantCulture);
        _fWalkingTime = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("walkingTime").InnerText, CultureInfo.InvariantCulture);
        // Each ghost gets its own walk duration within 3 seconds of the configured one:
        // walkingTime 10 gives a value from 7 to 13.
        _fWalkingTime = UnityEngine.Random.Range(_fWalkingTime - 3.0f,_fWalkingTime + 3.0f);

        _fAttackingTime = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("attackingTime").InnerText, CultureInfo.InvariantCulture);
        _fAttackDistance = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("attackDistance").InnerText, CultureInfo.InvariantCulture);

        GameObject goTarget = _hLevelManager.getTarget(false, false, transform.position);

        _fRealWalkingRadius = Random.Range(_fWalkingRadius - _fRandomRadiusFactor , _fWalkingRadius + _fRandomRadiusFactor);

        // With the ghost at the origin facing +z and radius 10, the centre is (10,0,0) and the far
        // point (20,0,0). The first arc is a half circle to the opposite side.
        if (_iAngularCorrection == 1)
        {
            _vRotationPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * _fRealWalkingRadius));
            _vDiameterPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));

        }
        else
        {
            _vRotationPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * _fRealWalkingRadius));
            _vDiameterPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));

        }

        // The first arc always ends at the far point; only later arcs may stop after a quarter
        // turn.
        _vFinalRotationPoint = _vDiameterPoint;
        _fCurrentWalkingTime = _fWalkingTime;
        _fCurrentAttackingTime = _fAttackingTime;

    }

    /// <summary>
    /// Runs each AI frame before the state dispatch, whatever the state.
    /// </summary>
    private void _initUpdate()
    {

        _fNextAttackTime -= Time.deltaTime;
        _fCurrentWalkingTime -= Time.deltaTime;
    }

    /// <summary>
    /// Spawning immediately hands over to walking on the next AI frame.
    /// </summary>
    private void _updateBornToKill()
    {
        setState(CEnemyManager.ENEMY_STATE.ST_WALK);
    }
    private void _updateWalk()
    {
        // When the walk time ends, the timer is reloaded and the ghost starts chasing.
        if (_fCurrentWalkingTime <= 0.0f)
        {
            _fCurrentWalkingTime = _fWalkingTime;

            setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
        }
        else
        {
            if (Vector3.Distance(transform.position, _vFinalRotationPoint) >= 0.5f)
            {
                // Orbits the centre point around the world up axis by _iAngularCorrection *
                // maxWalkSpeed * 1.5 degrees per second.
                transform.RotateAround(_vRotationPoint, Vector3.up, _iAngularCorrection * _fMaxWalkSpeed * 1.50f * Time.deltaTime);
            }
            else
            {
                // Arc finished: a new radius is drawn and the next centre is placed on the
                // opposite side from the last one, since _iAngularCorrection flips at the end of
                // this block, which gives an S-shaped path.
                _fRealWalkingRadius = Random.Range(_fWalkingRadius - _fRandomRadiusFactor, _fWalkingRadius + _fRandomRadiusFactor);

                if (_iAngularCorrection == -1)
                {
                    _vRotationPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * _fRealWalkingRadius));
                    _vDiameterPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));
                }
                else
                {
                    _vRotationPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * _fRealWalkingRadius));
                    _vDiameterPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));

                }

                // Near the target (under 100 units) the ghost keeps circling on a random arc;
                // farther away it switches to chase.
                if (Vector3.Distance(transform.position, goTarget.transform.position) < 100.0f)
                {
                    int iRandomMove = 0;
                    // The integer overload excludes the upper bound, so this picks 1, 2 or 3.
                    iRandomMove = Random.Range(1, 4);

                    switch (iRandomMove)
                    {
                        case 1:

                            if (_iAngularCorrection == -1)
                            {
                                // The centre plus the radius vector turned 90 degrees lands a
                                // quarter turn along the circle. Cases 1 and 3 pick the two
                                // opposite quarter points, and case 2 the half-circle point.
                                _vFinalRotationPoint = getLeftPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            }
                            else
                            {
                                _vFinalRotationPoint = getRightPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            }
                            break;
                        case 2:
                            _vFinalRotationPoint = _vDiameterPoint;
                            break;
                        case 3:
                            if (_iAngularCorrection == 1)
                            {
                                _vFinalRotationPoint = getLeftPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            }
                            else
                            {
                                _vFinalRotationPoint = getRightPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            }
                            break;
                    }
                }
                else
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
                }

                _iAngularCorrection = -_iAngularCorrection;
            }
        }
    }

    private void _updateChase()
    {
        // Clears the attack flag so the next hit pass may strike once.
        _bAttacking = false;

        // Comprueba si está en radio para atacar
        if (goTarget && Vector3.Distance(goTarget.transform.position, transform.position) < _fBeginAttackRadius)
        {

            // Inside the attack radius, the ghost records where the pass starts, turns partly
            // toward the target and switches to hit.
            _vDirToAttack = goTarget.transform.position - transform.position;
            _vDirToAttack.Normalize();

            _vGhostInitialPosition = gameObject.transform.position;
            Quaternion q = Quaternion.LookRotation(goTarget.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * _fRotationSpeed);
            setState(CEnemyManager.ENEMY_STATE.ST_HIT);
        }
        else
        {
            // Gira el puntero de dirección del enemigo.
            _vPointToReach = goTarget.transform.position;
            Quaternion q = Quaternion.LookRotation(_vPointToReach - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * _fRotationSpeed);

            // Calcula la dirección que debe llevar.
            Vector3 desiredVelocity = _vPointToReach - transform.position;

            // Blends the current facing with the offset to the target scaled by rotationSpeed *
            // deltaTime, then flattens and normalises it, giving a horizontal unit steering
            // direction.
            desiredVelocity = transform.forward + desiredVelocity * (_fRotationSpeed * Time.deltaTime);
            desiredVelocity.y = 0.0f;
            desiredVelocity.Normalize();

            // Limita la velocidad máxima.
            float maxSpeed = Mathf.Clamp(rigidbody.velocity.magnitude, _fMaxChaseSpeed / 4.0f, _fMaxChaseSpeed);

            // Establece la nueva velocidad.
            Vector3 v = rigidbody.velocity + _fMaxChaseAceleration * desiredVelocity * Time.deltaTime;

            // Adds acceleration * deltaTime along the steering direction and passes the result
            // with the cap to CBehavior.truncateVelocity.
            rigidbody.velocity = CBehavior.truncateVelocity(v, maxSpeed);
        }
    }

    void _updateHit()
    {
        // One strike per pass: inside the radius and not yet attacking, the ghost either strikes
        // or backs off. Once _bAttacking is set it keeps moving through the target until it has
        // travelled _fAttackDistance from _vGhostInitialPosition.
        if (Vector3.Distance(goTarget.transform.position, transform.position) < _fBeginAttackRadius && !_bAttacking)
        {
            if (Vector3.Distance(_vAtackPosEnd, goTarget.transform.position) < _fBeginAttackRadius)
            {
                // The last pass ended inside the attack radius of where the target stands now, so
                // the ghost moves along the offset away from the target. Translate applies that
                // vector in local space.
                Vector3 s = gameObject.transform.position - goTarget.transform.position;
                transform.Translate(s * Time.deltaTime);
            }
            else
            {
                _bAttacking = true;
                // makeAttack switches to an attack state for one frame. _updateAttack then
                // restores ST_HIT, and setState leaves the attack clip playing.
                makeAttack(goTarget);
            }

        }
        // Si está lejos de la posición se va.
        else if (Vector3.Distance(_vGhostInitialPosition, gameObject.transform.position) >= _fAttackDistance)
        {
            _fCurrentWalkingTime = _fWalkingTime;
            _vAtackPosEnd = transform.position;

            // With attack time left, the ghost chases again for another pass. Otherwise it resets
            // the timer, stops, builds a fresh circle from its current position and facing, and
            // walks.
            if(_fCurrentAttackingTime > 0.0f)
            {
                setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
                _bAttacking = false;
            }
            else
            {
                _bAttacking = false;
                _fCurrentAttackingTime = _fAttackingTime;

                // Calcula 2 de los 3 puntos posibles y el primer punto rota en ambas direcciones

                if (_iAngularCorrection == 1)
                {
                    _vRotationPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * _fRealWalkingRadius));
                    _vDiameterPoint = (transform.position + (getRightPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));
                }
                else
                {
                    _vRotationPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * _fRealWalkingRadius));
                    _vDiameterPoint = (transform.position + (getLeftPerpendicularVector(transform.forward) * 2 * _fRealWalkingRadius));

                }
                _vFinalRotationPoint = _vDiameterPoint;

                rigidbody.velocity = Vector3.zero;

                setState(CEnemyManager.ENEMY_STATE.ST_WALK);
            }


        }
        // Si no persigue.
        else
        {
            // Same horizontal steering as in chase, but moved directly by Translate in local space
            // rather than through the rigidbody.
            Vector3 desiredVelocity = goTarget.transform.position - transform.position;

            desiredVelocity = transform.forward + desiredVelocity * (_fRotationSpeed * Time.deltaTime);
            desiredVelocity.y = 0.0f;
            desiredVelocity.Normalize();
            transform.Translate(desiredVelocity * Time.deltaTime);
        }
    }

    private void _updateAttack()
    {

        // Attack states last a single frame and return to the state that triggered them, normally
        // ST_HIT.
        setState((CEnemyManager.ENEMY_STATE)_previousState);
    }

    void makeAttack(GameObject goTarget)
    {
        // When an Attack2 clip exists, an even or odd roll from 0 to 99 picks ST_ATTACK1 or the
        // member one above it, which is ST_ATTACK2 only while its value is ST_ATTACK1 plus one.
        if (_animation["Attack2"])
        {
            int i = UnityEngine.Random.Range(0, 100);
            if (i % 2 == 0)
            {
                i = 0;
            }
            else
            {
                i = 1;
            }
            setState((CEnemyManager.ENEMY_STATE)((CEnemyManager.ENEMY_STATE)CEnemyManager.ENEMY_STATE.ST_ATTACK1 + i));
        }
        else
        {
            setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
        }
    }

    /// <summary>
    /// Handles any trigger contact. Only a collider tagged hero with a CHero component takes
    /// damage, but the cooldown restarts after any contact once it has expired.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        CHero heroScript = null;
        GameObject goHero = null;

        if (c.tag == "hero")
        {
            goHero = c.gameObject;
            heroScript = (CHero)c.gameObject.GetComponent("CHero");
        }
        
        if (_fNextAttackTime <= 0.0f)
        {
            if (heroScript)
            {
                
                int iDamage = _strEnemyConfig.iDamage;

                // A critical hit adds base damage times a random factor between the min and max,
                // truncated: base 10 with a factor of 0.5 deals 10 + 5 = 15.
                if (Random.Range(0.0f, 1.0f) < _strEnemyConfig.fCriticalChance)
                {
                    iDamage += (int)(_strEnemyConfig.iDamage * UnityEngine.Random.Range(_strEnemyConfig.fCriticalDamageMin, _strEnemyConfig.fCriticalDamageMax));
                    _hEventHeroReceiveDamage.bCriticalDamage = true;
                }
                else
                {
                    _hEventHeroReceiveDamage.bCriticalDamage = false;
                }

                heroScript.onDamage(-iDamage, gameObject);

                // This ghost reuses one event object, overwriting its fields before each send.
                _hEventHeroReceiveDamage.fTime = Time.time;
                _hEventHeroReceiveDamage.goOwner = this.gameObject;
                _hEventHeroReceiveDamage.goHero = goHero;
                _hEventHeroReceiveDamage.iDamage = iDamage;

                _hEventManager.newEvent(_hEventHeroReceiveDamage, true);
            }

            _fNextAttackTime = _strEnemyConfig.fBetweenAttackTime;
        }
    }

    /// <summary>
    /// Cross-fades over 0.2 s and sets speed and start time. Loop is only ever switched on here,
    /// never reset. The clip name is kept so pause and freeze can restart it.
    /// </summary>
    void _playAnimation(string anim, float speed = 1.0f, bool loop = false, float fAnimationTime = 0)
    {
        if (loop)
        {
            _animation[anim].wrapMode = WrapMode.Loop;
        }
        animation.CrossFade(anim, 0.2f);
        _animation[anim].speed = speed;
        animation[anim].time = fAnimationTime;
        _sCurrentAnimation = anim;

    }
    /// <summary>
    /// Plays the clip backwards from its end at speed -1; fAnimationTime is not read.
    /// </summary>
    void _playAnimationReverse(string anim, float fAnimationTime = 0)
    {
        animation.CrossFade(anim, 0.2f);
        animation[anim].speed = -1;
        animation[anim].time = animation[anim].length;
        _sCurrentAnimation = anim;
    }

    /// <summary>
    /// _previousState is updated on every call, including when a state switches to itself.
    /// </summary>
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        this._previousState = this._state;
        this._state = (GHOST_STATE)state;

        switch (_state)
        {
            case GHOST_STATE.ST_BORN_TO_KILL:
                float index = Random.Range(_fScaleIndex, _fScaleIndexB);
                // The random index is added to each axis, not multiplied: scale (1,1,1) with index
                // 0.3 becomes (1.3,1.3,1.3).
                transform.localScale = new Vector3(transform.localScale.x + index, transform.localScale.y + index, transform.localScale.z + index);
                StartCoroutine(spawnAlphaGhost());
                break;
            case GHOST_STATE.ST_WALK:
                _animation["Walk"].wrapMode = WrapMode.Loop;
                _playAnimation("Walk");
                break;
            case GHOST_STATE.ST_CHASE:
                _animation["Walk"].wrapMode = WrapMode.Loop;
                _playAnimation("Walk");
                break;
            case GHOST_STATE.ST_HIT:
                // Re-entering ST_HIT right after an attack leaves Attack1 or Attack2 playing
                // instead of cutting back to Walk.
                if (!_animation.IsPlaying("Attack1") && !_animation.IsPlaying("Attack2"))
                {
                    _animation["Walk"].wrapMode = WrapMode.Loop;
                    _playAnimation("Walk");
                }
                break;
            case GHOST_STATE.ST_ATTACK1:
                _playAnimation("Attack1");
                _hSoundManager.playSound( CSoundManager.SOUND.SND_GHOST , transform.position , _hProfile.getSoundVol());
                break;
            case GHOST_STATE.ST_ATTACK2:
                _playAnimation("Attack2");
                _hSoundManager.playSound(CSoundManager.SOUND.SND_GHOST , transform.position , _hProfile.getSoundVol());
                break;
            case GHOST_STATE.ST_EXPLODE:
                // The collider is disabled so no more contact damage or hits register while the
                // Dead clip plays; _preUpdate releases the ghost when the clip ends.
                collider.enabled = false;

                _hSoundManager.playSound(CSoundManager.SOUND.SND_GHOST_DEATH , transform.position , _hProfile.getSoundVol());
                CUtil.playParticles(goSelectedDeathParticles, this.gameObject.transform.position);

                _playAnimation("Dead");

                rigidbody.velocity = Vector3.zero;
                break;
            case GHOST_STATE.ST_RELEASE:
                // Effects are removed before deactivating so a reused ghost starts with normal
                // tint, physics and no fire effect.
                if (_bFrozen)
                {
                    defreeze();
                }

                if (_binFlames)
                {
                    deflame();
                }

                if (_hZone)
                {
                    _hZone.enemyDead(CEnemyManager.ENEMY_TYPE.TYPE_GHOST);
                }
                _fAlpha = 0.0f;
                gameObject.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Each child tagged matToChange gets its own random skin. A roll of 1 to 99 modulo the array
    /// length picks a slot: with three materials, 50 gives slot 2. Slots above 3 use material 0,
    /// and an empty array makes the modulo throw.
    /// </summary>
    void AssignMaterials()
    {
        int selMat = -1;

        for (int j = 0; j < transform.childCount; j++)
        {
            if (transform.GetChild(j).tag == "matToChange")
            {
                randMaterial = UnityEngine.Random.Range(1, 100);
                selMat = randMaterial % mSkinMaterials.Length;
                switch (selMat)
                {
                    case 0:
                        transform.GetChild(j).renderer.material = mSkinMaterials[0];
                        break;
                    case 1:
                        transform.GetChild(j).renderer.material = mSkinMaterials[1];
                        break;
                    case 2:
                        transform.GetChild(j).renderer.material = mSkinMaterials[2];
                        break;
                    case 3:
                        transform.GetChild(j).renderer.material = mSkinMaterials[3];
                        break;
                    default:
                        transform.GetChild(j).renderer.material = mSkinMaterials[0];
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Saves the clip time so resume can continue from the same frame, then stops motion and the
    /// death particles.
    /// </summary>
    public override void pause()
    {
        _bPause = true;

        _fAnimationTime = animation[_sCurrentAnimation].time;
        animation.Stop();

        rigidbody.velocity = Vector3.zero;

        CUtil.pauseParticles(goSelectedDeathParticles);
    }

    public override void resume()
    {
        
        _bPause = false;
        // Restarts the saved clip at normal speed from the saved time; a loop wrap mode set
        // earlier still applies.
        _playAnimation(_sCurrentAnimation, 1.0f, false, _fAnimationTime);
        _bAnimStopped = false;

        CUtil.resumeParticles(goSelectedDeathParticles);
    }

    /// <summary>
    /// Damage arrives as a negative number. While frozen, any hit removes all remaining life, so a
    /// frozen ghost at 80 life gets addLife(-80) and dies.
    /// </summary>
    public override bool onDamage(int iDamage, GameObject goOther = null)
    {
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
        {
            return addLife(-_iCurrentLife);
        }
        else
        {
            return addLife(iDamage);
        }
    }

    public override bool addLife(int iLife)
    {
        // Ignores further changes once life reached zero, so only the killing call returns true.
        if (_iCurrentLife <= 0)
        {
            return false;
        }

        _iCurrentLife += iLife;

        CalculateLife(_iMaxLife, _iCurrentLife);

        // Flashes the ghost white; damager restores the colour 0.1 s later.
        ghostRenderer.material.color = new Color32(255, 255, 255, 255); ;

        StartCoroutine(damager());

        // Reaching zero or below triggers die once; the caller sees true only on that hit.
        if (_iCurrentLife <= 0.0f)
        {
            die();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts a ghost as dead from the moment it explodes, even before release.
    /// </summary>
    public override bool isAlive()
    {
        return _iCurrentLife > 0 && _state != GHOST_STATE.ST_EXPLODE;
    }

    public override void die()
    {
        // Grey tint and intensity 0.7 are the same values deflame and defreeze restore, applied
        // before the explode state begins.
        ghostRenderer.material.color = new Color32(130, 130, 130, 255);
        ghostRenderer.material.SetFloat("_Intensity",0.7f);
        setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
        
    }
    public override CEnemyManager.ENEMY_STATE getState()
    {
        return (CEnemyManager.ENEMY_STATE)(_state);
    }

    public override CEnemyManager.ENEMY_TYPE getType()
    {
        return CEnemyManager.ENEMY_TYPE.TYPE_GHOST;
    }

    public override void setType(CEnemyManager.ENEMY_TYPE type)
    {
    }

    public void setMoveSpeed(float moveSpeed)
    {
        this._fCurrentMoveSpeed = moveSpeed;
    }

    public void setRotationSpeed(float rotationSpeed)
    {
        this._fRotationSpeed = rotationSpeed;
    }

    /// <summary>
    /// Reapplying an effect overwrites its remaining time instead of adding to it.
    /// </summary>
    public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect , float fTime)
    {
        _statusEffect[(int)statusEffect].fCurrentTime = fTime;

        switch (statusEffect)
        {
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
                // Stops the animation at its current frame; _preUpdate restarts it from here after
                // thawing.
                _fAnimationTime = animation[_sCurrentAnimation].time;
                animation.Stop();
                _bAnimStopped = true;
                freeze();
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
                flame();
                break;
        }
    }

    private void flame()
    {
        // Burn damage per tick comes from the bullet damage of weapon 12 in the weapon manager.
        damageBurn = CGameManager.instanceWeaponManager().getWeapon(12).getBulletDmg();
        ghostRenderer.material.color = new Color32(255, 0, 0, 255);
        ghostRenderer.material.SetFloat("_Intensity", 0.0f);
        fireEffect.gameObject.SetActive(true);
        _binFlames = true;
    }

    private void deflame()
    {
        ghostRenderer.material.color = new Color32(130, 130, 130, 255);
        ghostRenderer.material.SetFloat("_Intensity", 0.7f);
        fireEffect.gameObject.SetActive(false);
        // Clears the timer so isStatusEffectActivate reports the flame as gone at once.
        _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime = 0.0f;
        _binFlames = false;
    }



    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return _statusEffect[(int)statusEffect].fCurrentTime > 0.0f;
    }

    /// <summary>
    /// Turns a vector 90 degrees in the horizontal plane and drops its y: facing (0,0,1) gives
    /// (1,0,0) to the right, and getLeftPerpendicularVector gives (-1,0,0). The length is kept only
    /// when y is 0.
    /// </summary>
    public Vector3 getRightPerpendicularVector(Vector3 vector)
    {
        return new Vector3(vector.z, 0.0f, -vector.x);
    }

    public Vector3 getLeftPerpendicularVector(Vector3 vector)
    {
        return new Vector3(-vector.z, 0.0f, vector.x);
    }

    public override void setZone(CSpawnZone hZone)
    {
        this._hZone = hZone;
    }

    private void freeze()
    {
        // A frozen ghost is solid and fully locked in place, so hero contact arrives as a
        // collision in OnCollisionEnter instead of a trigger.
        collider.isTrigger = false;
        ghostRenderer.material.color = new Color32(55, 100, 255, 255);
        ghostRenderer.material.SetFloat("_Intensity", 0.0f);
        _bFrozen = true;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
        rigidbody.velocity = Vector3.zero;
        rigidbody.drag = 1000.0f;
        rigidbody.mass = 1000.0f;
    }

    private void defreeze()
    {
        collider.isTrigger = true;
        ghostRenderer.material.color = new Color32(130, 130, 130, 255);
        ghostRenderer.material.SetFloat("_Intensity", 0.7f);
        _bFrozen = false;

        // Thawing returns to the normal constraints that lock only rotation and height, and
        // restores mass and drag.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

        _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime = 0.0f;

        rigidbody.mass = fMass;
        rigidbody.drag = 0.0f;
    }

    IEnumerator spawnAlphaGhost()
    {
        float f = 0.0f;
        // Raises _Opacity by 0.1 every 0.1 s while it is below 1, fading the ghost in over about a
        // second.
        while (f < 1)
        {
            ghostRenderer.material.SetFloat("_Opacity", f);
            yield return new WaitForSeconds(0.1F);
            f += 0.1f;
        }
    }

    void OnCollisionEnter(Collision c)
    {
        // Fires only while the collider is solid, which happens during freeze. A hero within 2
        // units shatters the ghost and is credited with the kill; with several heroes the last one
        // found is credited.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 2.0f);
        int nSelected = -1;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.tag == "hero")
                nSelected = i;

        }


        if (nSelected != -1 && _bFrozen)
        {
            die();
            colliders[nSelected].gameObject.transform.GetComponent <CHero>().addEnemyKilled( 1, transform, _iMaxLife);
        }
    }

    /// <summary>
    /// Ends the hit flash after 0.1 s unless the ghost died meanwhile, going back to red while
    /// burning and to the original colour otherwise.
    /// </summary>
    public IEnumerator damager()
    {
        yield return new WaitForSeconds(0.1F);
        if (isAlive())
            ghostRenderer.material.color = _binFlames ? new Color32(255, 0, 0, 255) : _colorShine;
    }

    /// <summary>
    /// The new target is fetched on the next Update.
    /// </summary>
    public override void changeTarget()
    {
        bFindTarget = true;
    }
}
