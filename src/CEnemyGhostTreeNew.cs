/*
 * Runs a stationary enemy, either a tree or a carnivorous plant, that waits, shoots pooled bullets
 * at targets within range and in front of it, dies when its life runs out and then respawns after
 * a countdown. Update advances the timers and dispatches on the current state, while setState
 * switches the state and starts its animation. On death, setState swaps all child materials to a
 * transparent copy, and _updateDeath later restores the opaque one. A global static pause flag is
 * copied into each instance, and pause stores the animation time so resume can continue from it.
 */
using UnityEngine;
using System.Collections;

public class CEnemyGhostTreeNew : CCharacter
{
    public enum GHOST_TREE_TYPE
    {
		TYPE_PLANT,
        TYPE_TREE,
        TYPE_STATUE,
    }

    public enum GHOST_TREE_STATE
    {
        STATE_STANDBY = 0,
        STATE_SHOOT,
		STATE_DEATH,
		STATE_MAX,
    }

    /// <summary>
    /// Shared by all instances; each Update compares it with the instance's own _bPause and calls
    /// pause or resume when they differ.
    /// </summary>
    public static bool bPause;
	
	public LifeBarManager lifeBarManagerPrefab;
	
	protected LifeBarManager lifeBarManager;
    protected int damageBurn;
    
	public GHOST_TREE_TYPE type;
	public int iMaxLife;
	public int damageBurned = 1;

    private CSoundManager _hSoundManager;

	public GameObject goBullet;
	public GameObject bonePosition;
	public Material mAlphaTree;
	public Material mTree;
	/// <summary>
	/// Fixed pool of 20 bullets, created inactive in Start and reused by shoot.
	/// </summary>
	private GameObject[] _goBullets = new GameObject[20];
	private float fAlpha = 0;
	private float fTimeAlpha = 0;
	/// <summary>
	/// Seconds left before respawn; _updateDeath counts it down from 10 and resets it to 10 after
	/// respawning.
	/// </summary>
	private float fTimeToRespawn = 10;
	private bool bDead = false;
	private bool bShooting = false;
	
    public float fRadiusShootAttack;
    public float fBetweenShootAttackTime;
    public float fBetweenDamageTime;

    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    public float fCriticalChance;

    public float fRage;
    public float fDuration;

    public float fBulletDuration;
    public float fBulletSpeed;

    public bool bThroughHeroes;
    public bool bThroughEnemies;
    public bool bThroughBigDecorations;
    public bool bHurtHeroes;

    public Bounds  collisionBox;
    public CStatusEfectManager.STATUS_EFFECT statusEffect;
    public float fStatusEffectDuration;

    public float fStandbyTime;
    public bool bDebug;
	
	private bool _bPause;
    private int _iCurrentLife;
	
	private string _sCurrentAnimation = "Idle";
	private float _fAnimationTime;	
    private float _fNextAttackTime;
    private float _fWaitTime;
	private GameObject _goTarget;
	private Vector3 _vTarget;
    private float _fNextSoundTime;

    private float fAngleMax = Mathf.PI / 2;

    private GHOST_TREE_STATE _state;

    private CGameManager _gameManager;
    private CLevelManager _hLevelManager;
    private CHeroManager _hHeroManager;
    private CEventManager _hEventManager;
	private CProfile _hProfile;

    private Animation _animation;
	
    private Renderer enemyRenderer;
    private Renderer enemyRendererJaw;
	
	private Color32 _colorShine;
	/// <summary>
	/// Makes the reborn sound play only once per death; setState sets it back to true on each
	/// death.
	/// </summary>
	private bool bOnce = true;


    void Awake()
    {
        _hSoundManager = CGameManager.instanceSoundManager();
        _hLevelManager = CGameManager.instanceLevelManager();
        _hLevelManager.addGhostTree(this);
        _hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();
        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		
		// Copies mTree once if any child has a renderer, so flashing via SetFloat on mTree changes
		// only this enemy's material and not the shared asset.
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).renderer)
			{
				mTree = (Material)Material.Instantiate(mTree);
				break;
			}
		}
		
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).renderer)
			{
				transform.GetChild(i).renderer.material = mTree;
			}
		}
		
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		
		_bPause = false;
		
		if(type == GHOST_TREE_TYPE.TYPE_TREE)
		{
			_animation = gameObject.transform.GetComponent<Animation>();
			
			enemyRenderer = transform.FindChild("Tree").GetComponent<Renderer>();		
			enemyRendererJaw = transform.FindChild("TreeJaw").GetComponent<Renderer>();
		}
		else if(type == GHOST_TREE_TYPE.TYPE_PLANT)
		{
			_animation = transform.FindChild("CarnivorousFlower").GetComponent<Animation>();
			
			Debug.Log(_animation);
			
			enemyRenderer = transform.FindChild("CarnivorousBase").FindChild("FlowerBase").GetComponent<Renderer>();	
			enemyRendererJaw = transform.FindChild("CarnivorousFlower").FindChild("Flower 09").GetComponent<Renderer>();
		}
		
		// Caches the original colour so damager can restore it after the white flash.
		_colorShine = (Color32)enemyRenderer.material.color;
		
		// The bounds are read once here, at the collider's position when Awake runs.
		collisionBox = gameObject.GetComponent<CapsuleCollider>().bounds;
    }
	
    void Start()
    {
		// Every bullet starts at the bone position and stays inactive until shoot picks it.
		for(int i = 0; i < _goBullets.Length; ++i)
		{
			_goBullets[i] = (GameObject)Instantiate(goBullet, bonePosition.transform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}
		
		mAlphaTree = (Material)Material.Instantiate(mAlphaTree);
		
		// The transparent copy is used only while dead, after setState assigns it to every child.
		mAlphaTree.SetFloat("_Opacity", 0.5f);
		fAlpha = 1;

        // Scales max life by game mode and difficulty: expert doubles 75 to 150, intermediate
        // multiplies by 1.4 and drops any fraction, and basic keeps the value.
        if(_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            _iCurrentLife = iMaxLife = (int)(iMaxLife * _hProfile.getFactor());
        }
        else if(_gameManager.getMode() == CGameManager.MODES.MODE_NORMAL_SP)
        {
            if(_hProfile.getDifficulty() == CEnemyManager.DIFFICULTY_LEVELS.BASIC)
            {
                _iCurrentLife = iMaxLife = iMaxLife;
            }
            else if(_hProfile.getDifficulty() == CEnemyManager.DIFFICULTY_LEVELS.INTERMEDIATE)
            {
                _iCurrentLife = iMaxLife = (int)(iMaxLife * 1.4f);
            }
            else if(_hProfile.getDifficulty() == CEnemyManager.DIFFICULTY_LEVELS.EXPERT)
            {
                _iCurrentLife = iMaxLife = (int)(iMaxLife * 2.0f);
            }
        }
        _fNextSoundTime = fBetweenShootAttackTime;

		_iCurrentLife = iMaxLife;
		
        setState(GHOST_TREE_STATE.STATE_STANDBY);
		
        // Burn damage grows with the profile's level for the WEAPON_EXTRA3 weapon, e.g. 1 per
        // level times level 3 gives 3.
        damageBurn = damageBurned * _hProfile.getWeaponLevel(CProfile.WEAPON.WEAPON_EXTRA3);
		
		if(lifeBarManagerPrefab != null)
        {
            GameObject lifeBarManagerObject = (GameObject)Instantiate(lifeBarManagerPrefab.gameObject);
            lifeBarManager = lifeBarManagerObject.GetComponent<LifeBarManager>();
            if (lifeBarManager != null)
            {
                lifeBarManager.Init(gameObject);
            }
        }
    }
    
    /// <summary>
    /// Sends the remaining fraction of life to the life bar, e.g. max 200 and current 150 give a
    /// damage share of 0.25 and pass 0.75.
    /// </summary>
    protected void CalculateLife(int maxLife, int currentLife)
    {
        if (lifeBarManager != null)
        {
            float curDamage = ((float)maxLife - (float)currentLife) / maxLife;
            float totalDamage = 1.0f - curDamage;
            lifeBarManager.Damage(totalDamage);
        }
    }

    void Update()
    {
		if(bPause != _bPause)
		{
			if(bPause)
				pause();
			else
				resume();
		}
	
		if(_bPause)
			return;
		
		// These timers count down every unpaused frame, even while the state logic below is
		// skipped.
		_fNextAttackTime = _fNextAttackTime - Time.deltaTime;
        _fNextSoundTime = _fNextSoundTime - Time.deltaTime;
		_fWaitTime = _fWaitTime - Time.deltaTime;
        switch (_state)
        {
            case GHOST_TREE_STATE.STATE_STANDBY:
                // Standby logic runs only once Idle has stopped playing, and shoot logic only once
                // Attack1 has stopped.
                if((!_animation.IsPlaying("Idle")) && (!_bPause))
                    _updateStandby();
                break;
            case GHOST_TREE_STATE.STATE_SHOOT:
				if((!_animation.IsPlaying("Attack1")) && (!_bPause))
                _updateShoot();
                break;
			case GHOST_TREE_STATE.STATE_DEATH:
				if( !_bPause )
					_updateDeath();
				break;
        }
    }
	
    private void _updateStandby()
    {
		// Checks for a target only once every fStandbyTime seconds, then restarts Idle and the
		// wait.
		if(_fWaitTime < 0)
		{
			_playAnimation("Idle", 0);
			
			GameObject _goTarget = _hLevelManager.getTarget(true, false, transform.position);
			if(_goTarget != null && Vector3.Distance(_goTarget.transform.position, transform.position) <= fRadiusShootAttack)
			{
				setState(GHOST_TREE_STATE.STATE_SHOOT);
			}
			
			_fWaitTime = fStandbyTime;
		}
    }

    private void _updateShoot()
    {
        // With no target the state stays at shoot and nothing happens until one appears.
        GameObject _goTarget = _hLevelManager.getTarget(true, false, transform.position);
		
		if(_goTarget)
		{
			// Because shoot resets the cooldown, the update after a shot returns to standby until
			// fBetweenShootAttackTime has passed.
			if(Vector3.Distance(_goTarget.transform.position, transform.position) > fRadiusShootAttack
			   ||
			   _fNextAttackTime > 0)
			{
				setState(GHOST_TREE_STATE.STATE_STANDBY);
			}
			else if(!bShooting)
			{
				StartCoroutine(Shoot(_goTarget));
			}
		}
		
    }

	private void _updateDeath()
	{
		// Between 10 and 2 seconds nothing changes, so the enemy stays transparent; from 2 seconds
		// on, the renderers are hidden and shown in turn every 0.25 seconds, e.g. hidden at 1.9
		// and shown at 1.6.
		if(fTimeToRespawn < 2 && fTimeToRespawn >= 1.75f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = false;
				}
			}
		}
		else if(fTimeToRespawn < 1.75f && fTimeToRespawn >= 1.5f)
		{
            if (bOnce)
            {
                // The reborn sound is tied to the first visible blink of the countdown.
                _hSoundManager.playSound(CSoundManager.SOUND.SND_TREE_REBORN, transform.position, _hProfile.getSoundVol());
                bOnce = false;
            }
            for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = true;
				}
			}
		}
		else if(fTimeToRespawn < 1.5f && fTimeToRespawn >= 1.25f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = false;
				}
			}
		}
		else if(fTimeToRespawn < 1.25f && fTimeToRespawn >= 1)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = true;
				}
			}
		}
		else if(fTimeToRespawn < 1 && fTimeToRespawn >= 0.75f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = false;
				}
			}
		}
		else if(fTimeToRespawn < 0.75f && fTimeToRespawn >= 0.5f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = true;
				}
			}
		}
		else if(fTimeToRespawn < 0.5f && fTimeToRespawn >= 0.25f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = false;
				}
			}
		}
		else if(fTimeToRespawn < 0.25f && fTimeToRespawn >= 0.1f)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.enabled = true;
				}
			}
		}
		else if(fTimeToRespawn <= 0)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).renderer)
				{
					transform.GetChild(i).renderer.material = mTree;
				}
			}
			
			setState(GHOST_TREE_STATE.STATE_STANDBY);
			fTimeToRespawn = 10;
			_iCurrentLife = iMaxLife;
			bDead = false;
		}
		
		fTimeToRespawn -= Time.deltaTime;
	}

    private void _playAnimation(string anim, float fAnimationTime = 0)
    {
        // Cross-fades over 0.2 seconds, then seeks to the given time so resume can continue where
        // pause stopped.
        _animation.CrossFade(anim, 0.2f);


        _animation[anim].time = fAnimationTime;

        _sCurrentAnimation = anim;
    }

    public bool shoot(Vector3 vPosition, Vector3 vDir)
    {
        bool result = false;

        // The sound plays and the cooldown is reset even when all 20 bullets are active and
        // nothing is fired.
        _hSoundManager.playSound(CSoundManager.SOUND.SND_GHOST_TREE_SHOOT, transform.position, _hProfile.getSoundVol());

		// Takes the first inactive bullet in the pool, places it and gives it velocity along vDir
		// scaled by fBulletSpeed.
		for(int i = 0; i < _goBullets.Length; i++)
		{
			if(!_goBullets[i].activeInHierarchy)
			{
				_goBullets[i].transform.position = vPosition;
				_goBullets[i].SetActive(true);
				_goBullets[i].rigidbody.velocity = vDir * fBulletSpeed;
				result = true;
				break;
			}
		}
			
        _fNextAttackTime = fBetweenShootAttackTime;
        _fNextSoundTime = fBetweenShootAttackTime;

        return result;
    }

    public GameObject getBullet()
    {
        return goBullet;
    }

    public bool canShoot()
    {
        // True only once the cooldown set by shoot has dropped below zero.
        return _fNextAttackTime < 0;
    }

    /// <summary>
    /// Status effects are ignored for this enemy, and the query below always reports none.
    /// </summary>
    public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
    {

    }

    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return false;
    }

    public void setState(GHOST_TREE_STATE state)
    {
        _state = state;
        switch (state)
        {
            case GHOST_TREE_STATE.STATE_STANDBY:
				_animation.Play("Idle");
                break;
            case GHOST_TREE_STATE.STATE_SHOOT:
            	if(type == GHOST_TREE_TYPE.TYPE_PLANT)
				{
					_animation.Play("Attack1");
				}
                break;
            case GHOST_TREE_STATE.STATE_DEATH:
				// Lets the next death countdown play its reborn sound again.
				bOnce = true;
                if(type == GHOST_TREE_TYPE.TYPE_TREE)
                {
                    _animation.Play("Death");
                }
				
    			_hSoundManager.playSound(CSoundManager.SOUND.SND_TREE_DEATH, transform.position, _hProfile.getSoundVol());
                // The kill is always credited to hero 0 and passes iMaxLife along.
                _hHeroManager.getHero(0).GetComponent<CHero>().addEnemyKilled(1, transform, iMaxLife);
				
				{
					// Every child renderer gets the half-opaque copy made in Start until
					// _updateDeath restores mTree.
					for(int i = 0; i < transform.childCount; i++)
					{
						if(transform.GetChild(i).renderer)
						{
							transform.GetChild(i).renderer.material = mAlphaTree;
						}
					}
				}
                break;
        }
    }

	public override bool onDamage(int iDamage, GameObject goOther = null)
	{
		// The amount is added to life, so damage must arrive as a negative number for life to
		// fall.
		return addLife(iDamage);
	}
	
	/// <summary>
	/// Returns true when this change brings life to zero or below and starts the death state;
	/// otherwise it updates the bar and flashes.
	/// </summary>
	public bool addLife(int iLife)
	{
		_iCurrentLife = _iCurrentLife + iLife;
		
		if(_iCurrentLife <= 0)
		{
			setState(GHOST_TREE_STATE.STATE_DEATH);
			bDead = true;
			return true;
		}

        CalculateLife(iMaxLife, _iCurrentLife);

        // The flash intensity is set to 1 here and is not lowered again in this class.
        mTree.SetFloat("_Intensity", 1);
        StartCoroutine(damager());
		return false;
	}
	
	/// <summary>
	/// isDead follows the bDead flag, while isAlive checks the state; both are reset together on
	/// respawn.
	/// </summary>
	public bool isDead()
	{
		return bDead;
	}

    void OnDrawGizmosSelected()  
    {
        if (bDebug)
        {
            debugIAGhostTree();
        }
    }

    public void debugIAGhostTree()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, fRadiusShootAttack);
    }

	public IEnumerator damager() 
	{
        // Turns both renderers white for 0.1 seconds, then returns them to the colour cached in
        // Awake.
        enemyRenderer.material.color = new Color32 (255, 255, 255, 255);
       	enemyRendererJaw.material.color = new Color32 (255, 255, 255, 255);
		yield return new WaitForSeconds (0.1f);
        enemyRenderer.material.color = _colorShine;
        enemyRendererJaw.material.color = _colorShine;
    }
	
	public void pause()
	{
		_bPause = true;
		// Saves the playing time of the current clip before stopping, so resume can restart it at
		// the same point.
		_fAnimationTime = _animation[_sCurrentAnimation].time;
		_animation.Stop();
	}
	
	public void resume()
	{
		_bPause = false;
		_playAnimation(_sCurrentAnimation, _fAnimationTime);
	}
	
	IEnumerator Shoot(GameObject goTarget)
	{
		bShooting = true;
		
		bool next = false;
		
		_animation.Play("Idle");
		
		// Fires only if the target is within 45 degrees of the facing direction; otherwise the
		// coroutine ends without a shot.
		if(Vector3.Angle(transform.forward, goTarget.transform.position - transform.position) < 45f)
		{
			_vTarget = goTarget.transform.position - transform.position;
			// The direction is flattened to the ground plane and normalized, so bullets fly level
			// at fBulletSpeed.
			_vTarget.y = 0;
			_vTarget.Normalize();
			
			next = true;
		}
		
		if(type == GHOST_TREE_TYPE.TYPE_TREE)
		{
			if(next)
			{
				// The tree opens its jaw, fires 0.1 seconds later and closes it after another 0.25
				// seconds, while the plant fires at once.
				transform.FindChild("TreeJaw").animation.Play("JawOpen");
				
				yield return new WaitForSeconds(0.1f);
				
				shoot(bonePosition.transform.position, _vTarget);
				
				yield return new WaitForSeconds(0.25f);
				
				transform.FindChild("TreeJaw").animation.Play("JawClosed");
			}
		}
		else if(type == GHOST_TREE_TYPE.TYPE_PLANT)
		{
			if(next)
				shoot(bonePosition.transform.position, _vTarget);
		}
		
		// Cleared only here, at the end of the coroutine, which lets _updateShoot start the next
		// shot.
		bShooting = false;
	}

    public bool isAlive()
    {
        return _state != GHOST_TREE_STATE.STATE_DEATH;
    }

}
