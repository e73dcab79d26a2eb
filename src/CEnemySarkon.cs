/*
 * Runs the Sarkon boss fight as a state machine driven by timers. Awake loads tuning values from
 * the level XML and creates the particle, skeleton-barrier and bone-bullet objects ahead of time.
 * Start sets up the HUD and enters the intro, and Update ticks every countdown and calls the
 * updater for the current state. Each updater steps through numbered phases, waits for _fWaitTime
 * to run out between steps, and hands control on through setState, which resets the phase and
 * rearms that state's timers. Damage comes in through onDamage and addLife, which redraw the
 * five-heart HUD and switch to death at zero life. The angry level indexes every three-slot tuning
 * array and unlocks hole changes and crawling.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Awake looks up an Animation, an AnimationController, a child named CH_Sarkon_Wii whose renderer
/// has at least two materials, and a child named DamageCollider with a BoxCollider.
/// </summary>
public class CEnemySarkon : CCharacter
{	
	/// <summary>
	/// Update has no case for STATE_MAX, so setting it leaves Sarkon doing nothing while the timers
	/// keep counting.
	/// </summary>
	public enum SARKON_STATE
	{
		STATE_INTRO,
		STATE_STANDBY,
		STATE_MELEE_ATTACK,
		STATE_RANGE_ATTACK,
		STATE_ANGRY,
		STATE_CHANGE_HOLE,
		STATE_CRAWL,
		STATE_DEATH,
		STATE_MAX
	}
	
	/// <summary>
	/// Size of the skeleton pool. _regenerateBarrier places one skeleton every 0.5 rad, so 15 of
	/// them span 7.5 rad, a little over one full turn.
	/// </summary>
	private const int			NUM_SKELETON_BARRIER = 15;
	
	protected AnimationController      animationController;
	
	/// <summary>
	/// Shared by every Sarkon instance and set through pause and resume. Update compares it with
	/// the per-instance _bPause, so pauseBoss or resumeBoss runs once per change and not on every
	/// frame.
	/// </summary>
	public static bool bPause = false;
	
	/// <summary>
	/// Hole changes and crawling pick from these holes at random. lookTomb reads indices 0 to 3, so
	/// crawling needs at least four entries.
	/// </summary>
	public GameObject 			[]vgoHoles;
	public AudioClip 			acSarkonRoar;
	public AudioClip 			acSarkonOutHole;
	public AudioClip 			acSarkonMeleeAttack;
	public AudioClip 			acSarkonAngry;
	public AudioClip 			acSarkonRangeAttack;
	
	/// <summary>
	/// Awake replaces goOutHoleParticles and goDustWaveAttackParticles with instances of the
	/// assigned prefabs. The breath and crawl particles are played as assigned.
	/// </summary>
	public GameObject 			goOutHoleParticles;
	public GameObject 			goBreathParticles;
	public GameObject 			goDustWaveAttackParticles;
	public GameObject 			goCrawlParticles;
	
	public Transform 			tBreathParticlesPosition;
	public Transform 			tCrawlParticlesPosition;
	
	[System.NonSerialized]
	public int					iMaxLife;								// Maximo nivel de vida de Sarkon.
	
	[System.NonSerialized]
	public float []				vfChangeHoleTime = new float[3];		// Tiempo que tarda en cambiar de cueva de cara a liquidarnos, siempre acompañado de un ataque por rango.
	
	[System.NonSerialized]
	public float[]				vfRegenerateBarrierTime = new float[3];	// Tiempo que tarda en regenerar los esqueletos que le protegen.
	
	[System.NonSerialized]
	public float				fCrawlTime;					// Tiempo que tarda en moverse reptando cambiando de posicion.
	
	[System.NonSerialized]
	public float				fRadiusMeleeAttack;			// Radio dentro del cual Sarkon efectuara un ataque cuerpo a cuerpo.
	[System.NonSerialized]
	public float				fBetweenTimeMeleeAttack;
	[System.NonSerialized]
	public float				fBetweenTimeRangeAttack;
	[System.NonSerialized]
	public float				fVelRangeAttack;			// Velocidad a la que saldra disparado un hueso.
	/// <summary>
	/// The melee hit in _updateMeleeAttack uses this radius for its area as well.
	/// </summary>
	[System.NonSerialized]
	public float				fRadiusAngryAttack;			// Tamaño del radio usado en la explosion cuando se vuelve loco.
	/// <summary>
	/// All the three-slot arrays here are indexed by _iCurrentAngry (0 to 2). setConfig fills each
	/// one in order from the child nodes of the matching XML element.
	/// </summary>
	[System.NonSerialized]
	public int 					[]viDamageMeleeAttack = new int [3];		// Daño que quita con el ataque cuerpo a cuerpo.
	[System.NonSerialized]
	public int 					[]viDamageRangeAttack = new int [3];		// Daño que produce el ataque de larga distancia.
	[System.NonSerialized]
	public int 					[]viDamageAngryAttack = new int [3];		// Daño de la explosion cuando se vuelve loco.
	/// <summary>
	/// Seconds between melee attacks. The timer is rearmed on entering standby and on entering a
	/// melee attack.
	/// </summary>
	[System.NonSerialized]
	public float 				[]vfBetweenAttackMeleeTime = new float[3];
	/// <summary>
	/// Base seconds between range attacks. Standby rearms the timer to exactly this value, while
	/// entering a range attack draws a random value from this minus 2 to this plus 3.
	/// </summary>
	[System.NonSerialized]
	public float 				[]vfBetweenAttackRangeTime = new float[3];
	/// <summary>
	/// Each revived skeleton gets its life from here, read at every regeneration, so a raised angry
	/// level uses its own entry.
	/// </summary>
	[System.NonSerialized]
	public int[] 				viSkeletonBarrierLife = new int[3];
	
	// Configuracion de la armadura de esqueletos que rodea a Sarkon.
	private CLevelManager.STRENEMYCONFIG	strBarrierConfig;

	// Estado de Sarkon en el que se encuentra.	
	private bool				_bPause;
	private int					_iCurrentLife;
	/// <summary>
	/// _fStateTime counts up from zero after each setState. _fWaitTime counts down and gates the
	/// next phase. setState does not reset _fWaitTime, so a new state's first phase also waits out
	/// any time left over from the previous state.
	/// </summary>
	private float				_fStateTime;
	private float				_fWaitTime;
	/// <summary>
	/// Step within the current state's updater. setState sets it back to 0.
	/// </summary>
	private int					_iStatePhase;
	/// <summary>
	/// The last clip played and its saved playhead. pauseBoss stores them, and resumeBoss and
	/// _preUpdate restart the clip from there.
	/// </summary>
	private string				_sCurrentAnimation;
	private float				_fAnimationTime;
	/// <summary>
	/// Angry level 0, 1 or 2. Only setState(STATE_ANGRY) raises it, and reset sets it back to 0.
	/// </summary>
	private int					_iCurrentAngry;
	/// <summary>
	/// Countdown timers that Update lowers on every unpaused frame. An action is due once its timer
	/// reaches zero or below.
	/// </summary>
	private float				_fNextMeleeAttackTime;
	private float 				_fNextRangeAttackTime;
	private float				_fNextCrawl;
	private float				_fNextChangeHole;
	private float				_fNextRegenerateBarrierTime;
	/// <summary>
	/// Fetched again from the level manager on every entry to standby, and whenever it is null or
	/// destroyed.
	/// </summary>
	private GameObject			_goTarget;
	private CEnemySarkon.SARKON_STATE	_state;
	
	// Barrera de esqueletos que rodea a Sarkon durante la primera fase.
	public GameObject 			goSkeletonBarrier;
	/// <summary>
	/// Created once in Awake and reused. Regeneration only revives members whose CEnemy reports
	/// they are not alive.
	/// </summary>
	private GameObject 			[]_vgoSkeletonBarrier;

	private CEventBlast			_hEventBlast;	
	
	// Managers que controlan los diferentes objetos existentes dentro del juego.
	private CLevelManager		_hLevelManager;			
	private CHeroManager		_hHeroManager;
	private CEventManager		_hEventManager;
	private CInputManager		_hInputManager;
	
	// Variables de animaciones.
	private Animation			_animation;
		
	// Balas que dispara contra el Heroe.
	public GameObject			goBullet;				
	/// <summary>
	/// Pool of six bones. Each shot of a range attack takes the first inactive bone; if all six are
	/// active, that shot is not fired.
	/// </summary>
	private GameObject			[]_goBullets = new GameObject[6];				
	private Vector3				[]vDirGoBullets = new Vector3[6];				
	
	private CHud				_hHud;
	private CHero				_hHero;
	
	private bool				_bAnimStopped;
	
	/// <summary>
	/// Index in vgoHoles of the hole Sarkon last moved to. Start sets it to 0, and crawling passes
	/// it to lookTomb.
	/// </summary>
	[System.NonSerialized]
	public int					holePosition;
	
	private GameObject			goHudSarkonRoot;
	private GameObject			goSarkonFace;
	private GameObject			goSarkonHitFace;
	
	private GameObject			goLife1;
	private GameObject			goLifeHit1;
	private GameObject			goLife2;
	private GameObject			goLifeHit2;
	private GameObject			goLife3;
	private GameObject			goLifeHit3;
	private GameObject			goLife4;
	private GameObject			goLifeHit4;
	private GameObject			goLife5;
	private GameObject			goLifeHit5;
	
	private UISprite			heart1;
	private UISprite			heart2;
	private UISprite			heart3;
	private UISprite			heart4;
	private UISprite			heart5;
	
	private UISprite			heartH1;
	private UISprite			heartH2;
	private UISprite			heartH3;
	private UISprite			heartH4;
	private UISprite			heartH5;
	
	/// <summary>
	/// Sprite name the first heart had when the HUD was set up. reset uses it to undo the
	/// life_boss02 sprites that showSarkonLife applies.
	/// </summary>
	private string				sHeartSpriteName;
	
	private Renderer			_currentRenderer;	
	
	private CProfile			_hProfile;
	/// <summary>
	/// Holds the damage collider's bounds, replaced by an empty Bounds while Sarkon is between
	/// holes and restored when he comes back up.
	/// </summary>
	public 	Bounds              collisionBox;
	
	private BoxCollider 		colliderDamage;
	
	
	// Metodos principales del ciclo de ejecucion del juego.
	void Awake()
	{

		// Awake registers Sarkon with the level manager, builds every pooled object and loads the
		// config. It runs before Start, which reads the arrays filled here.
		_currentRenderer = transform.FindChild ("CH_Sarkon_Wii").renderer;				
		_hInputManager = CGameManager.instanceInputManager();
		_hLevelManager = CGameManager.instanceLevelManager();
		_hLevelManager.addSarkon(this);
		_hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();
		
		// Instanciamos las cosas necesarias.
		goOutHoleParticles = (GameObject)Instantiate(goOutHoleParticles);
		// The pooled objects start inactive and are switched on only when they are played or
		// spawned.
		goOutHoleParticles.SetActive(false);
		goDustWaveAttackParticles = (GameObject)Instantiate(goDustWaveAttackParticles);
		goDustWaveAttackParticles.SetActive(false);	
		// Barrera de esqueletos que rodean a Sarkon.
		_vgoSkeletonBarrier = new GameObject[NUM_SKELETON_BARRIER];
		for(int i=0; i<NUM_SKELETON_BARRIER; i++)
		{
			_vgoSkeletonBarrier[i] = (GameObject)Instantiate(goSkeletonBarrier);
			_vgoSkeletonBarrier[i].SetActive(false);
		}
	
		// Evento de destruccion.
		_hEventBlast = new CEventBlast();
		_hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BURST;
		_hEventBlast.goOwner = gameObject;
		_hEventBlast.bCauseDamage = true;
		_hEventBlast.type = CEventManager.EVENT_TYPE.TYPE_BLAST;

		// Ponemos en marcha las animaciones de Sarkon.
		_animation = GetComponent<Animation>();
		_bAnimStopped = false;
		
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_hHud = GameObject.Find("Hud").GetComponent<CHud> ();		
		
		// Must run before the bullet loop below. setConfig writes the range damage onto the
		// goBullet prefab, and each Instantiate copies that value into its pooled bullet.
		setConfig();
		
		// Creamos una mano para disparar los huesos contra Heroe.
		for(int i=0; i<_goBullets.Length; i++)
		{
			_goBullets[i] = (GameObject)Instantiate(goBullet, transform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}

		animationController = GetComponent<AnimationController>();
		
		// The bounds are cached here; the hole-change and crawl states swap them for empty bounds
		// and back.
		colliderDamage = gameObject.transform.FindChild("DamageCollider").GetComponent<BoxCollider>();
		collisionBox = colliderDamage.bounds;
	}
	
	void Start ()
	{
		// Start runs after every Awake, so the config arrays are already filled. All timers are
		// armed from angry level 0 before the intro begins.
		holePosition = 0;
		
		_iCurrentAngry = 0;
		
		setSarkonHud();

		// Inicializamos el estado de Sarkon.
		_fNextCrawl = fCrawlTime;
		_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
		_fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
		_fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
		_fNextRegenerateBarrierTime = vfRegenerateBarrierTime[_iCurrentAngry];
		
		// Recogemos el componente del heroe princpal.
		_hHero = CGameManager.instanceHeroManager().getHero(0).GetComponent<CHero>();
		
		// setState arms nothing for the intro. _fWaitTime starts at 0 and Update lowers it below
		// zero, so the intro's first phase runs on the first frame.
		setState(SARKON_STATE.STATE_INTRO);
	}
	
	/// <summary>
	/// Reads the first boss node of a fixed level resource and scales its life by the profile.
	/// Difficulty 1 multiplies it by 1.4, difficulty 2 by 2, and any other value keeps it; turning
	/// auto shoot off multiplies it by 1.5 on top. For example, a base of 100 on difficulty 2 with
	/// auto shoot off becomes 200 and then 300.
	/// </summary>
	public void setConfig()
	{
		// Cargamos las constantes de la configuracion actual.
		TextAsset textAsset = (TextAsset)Resources.Load("Data/Levels/SinglePlayer/World_1/Level_1_9", typeof(TextAsset));
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        System.Xml.XmlNode bossesNode = xmlDoc.SelectSingleNode("level/missions/mission/zones/zone/bosses");
        System.Xml.XmlNode sarkonNode = bossesNode.SelectSingleNode("boss");

        // iMaxLife and _iCurrentLife are assigned together here and in every scaling step below,
        // so they leave setConfig equal.
        iMaxLife = _iCurrentLife = int.Parse(sarkonNode.SelectSingleNode("life").InnerText);
        
        if (_hProfile.getDifficulty() == 0)
        {
            iMaxLife = _iCurrentLife = iMaxLife;
        }
        else if (_hProfile.getDifficulty() == 1)
        {
            iMaxLife = _iCurrentLife = (int)(iMaxLife * 1.4f);
        }
        else if (_hProfile.getDifficulty() == 2)
        {
            iMaxLife = _iCurrentLife = (int)(iMaxLife * 2f);
        }

        if (_hProfile.getAutoShoot() == false)
        {
            iMaxLife = (int)(iMaxLife * 1.5f);
            _iCurrentLife = iMaxLife;
        }
        

        System.Xml.XmlNode behaviorNode = sarkonNode.SelectSingleNode("behavior");

        fCrawlTime = float.Parse(behaviorNode.SelectSingleNode("crawlTime").InnerText, CultureInfo.InvariantCulture);
        fRadiusMeleeAttack = float.Parse(behaviorNode.SelectSingleNode("radiusMeleeAttack").InnerText, CultureInfo.InvariantCulture);
        fVelRangeAttack = float.Parse(behaviorNode.SelectSingleNode("velRangeAttack").InnerText, CultureInfo.InvariantCulture);
        fRadiusAngryAttack = float.Parse(behaviorNode.SelectSingleNode("radiusAngryAttack").InnerText, CultureInfo.InvariantCulture);

        System.Xml.XmlNode skeletonBarrierNode = sarkonNode.SelectSingleNode("skeletonBarrier");

        strBarrierConfig = new CLevelManager.STRENEMYCONFIG();
        strBarrierConfig.fRotationSpeed = float.Parse(skeletonBarrierNode.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);

        // Child nodes are copied into the three-slot arrays in document order. A fourth child
        // would index past the end of the array, and missing children leave their slots at 0.
        int i = 0;
        foreach(System.Xml.XmlNode item in skeletonBarrierNode.SelectSingleNode("skeletonLife"))
        {
            viSkeletonBarrierLife[i] = int.Parse(item.InnerText);
            ++i;
        }
        
        // _regenerateBarrier sets the life again before configuring each skeleton, so this value
        // only stands until the first regeneration.
        strBarrierConfig.iLife = viSkeletonBarrierLife[_iCurrentAngry];

        i = 0;
        foreach (System.Xml.XmlNode item in behaviorNode.SelectSingleNode("changeHoleTime"))
        {
            vfChangeHoleTime[i] = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
            ++i;
        }

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("regenerateBarrierTime"))
        {
            vfRegenerateBarrierTime[i] = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
            ++i;
        }

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("damageMeleeAttack"))
        {
            viDamageMeleeAttack[i] = int.Parse(item.InnerText);
            ++i;
        }

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("damageRangeAttack"))
        {
            viDamageRangeAttack[i] = int.Parse(item.InnerText);
            ++i;
        }

        // Later angry levels reach the pooled copies through setRangeDamageAttack, not through the
        // prefab.
        goBullet.GetComponent<CBulletBone>().iDamageShootAttack = viDamageRangeAttack[_iCurrentAngry];

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("damageAngry"))
        {
            viDamageAngryAttack[i] = int.Parse(item.InnerText);
            ++i;
        }

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("betweenMeleeAttackTime"))
        {
            vfBetweenAttackMeleeTime[i] = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
            ++i;
        }

        i = 0;
        foreach(System.Xml.XmlNode item in behaviorNode.SelectSingleNode("betweenRangeAttackTime"))
        {
            vfBetweenAttackRangeTime[i] = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
            ++i;
        }
	}
	
	/// <summary>
	/// Restores full life and angry level 0 and goes straight to standby, skipping the intro. Hole
	/// position, barrier, and the crawl, hole-change and regeneration timers keep their current
	/// values; only the attack timers are rearmed, by standby.
	/// </summary>
	public void reset()
	{
		_iCurrentLife = iMaxLife;
		
		_iCurrentAngry = 0;
		
		_bAnimStopped = false;
		
		_bPause = false;
		
		setRangeDamageAttack();
		
		// Hearts that showSarkonLife switched to life_boss02 get their original sprite back before
		// the redraw.
		heart1.spriteName = heart2.spriteName = heart3.spriteName = heart4.spriteName = heart5.spriteName = sHeartSpriteName;
		showSarkonLife();
		
		setState(SARKON_STATE.STATE_STANDBY);
	}

	/// <summary>
	/// Restarts the remembered clip at its saved time when _bAnimStopped is set, unless the boss is
	/// paused.
	/// </summary>
	private void _preUpdate()
	{
		if(true == _bPause)
		{
			return;
		}
		
		if(true == _bAnimStopped)
		{
			_playAnimation(_sCurrentAnimation, _fAnimationTime, 1.0f);
			_bAnimStopped = false;
		}
	}

	
	/// <summary>
	/// Runs _preUpdate, brings the instance's pause state in line with the shared flag, and then,
	/// if not paused, lowers every timer by the frame time before calling the current state's
	/// updater. The updaters therefore see timers already reduced for this frame.
	/// </summary>
	void Update()
	{
		_preUpdate();
		
		if(bPause != _bPause)
		{
			if(bPause)
			{
				pauseBoss();
			}
			else
				resumeBoss();
		}
		
		if(bPause == true)
		{
			return;
		}
		
		// Timers keep falling below zero until their state rearms them.
		_fStateTime += Time.deltaTime;
		_fWaitTime -= Time.deltaTime;
		_fNextMeleeAttackTime -= Time.deltaTime;
		_fNextRangeAttackTime -= Time.deltaTime;
		_fNextChangeHole -= Time.deltaTime;
		_fNextCrawl -= Time.deltaTime;
		_fNextRegenerateBarrierTime -= Time.deltaTime;
		switch(_state)
		{
			case SARKON_STATE.STATE_INTRO:
				if(false == _bPause)
				{
					_updateIntro();
				}
				break;
			case SARKON_STATE.STATE_STANDBY:
				if(false == _bPause)
				{
					_updateStandby();
				}
				break;
			case SARKON_STATE.STATE_MELEE_ATTACK:
				if(false == _bPause)
				{
					_updateMeleeAttack();
				}
				break;
			case SARKON_STATE.STATE_RANGE_ATTACK:
				if(false == _bPause)
				{
					_updateRangeAttack();
				}
				break;
			case SARKON_STATE.STATE_ANGRY:
				if(false == _bPause)
				{
					_updateAngry();
				}
				break;
			case SARKON_STATE.STATE_CHANGE_HOLE:
				if(false == _bPause)
				{
					_updateChangeHole();
				}
				break;
			case SARKON_STATE.STATE_CRAWL:
				if(false == _bPause)
				{
					_updateCrawl();
				}
				break;
			case SARKON_STATE.STATE_DEATH:
				if(false == _bPause)
				{
					_updateDeath();
				}
				break;
		}
	}
	
	/* Intro de Sarkon. 
	 * 0: intro animation
	 * 1: ready go
	 */
	
	private void _updateIntro()
	{
		// Phase 0 locks input and the level, plays IntroB at speed 0.6 with hole particles, and
		// waits half the clip's length. Phase 1 starts the ready-go HUD and the roar and waits one
		// full clip length. Phase 2 gives control back, spawns the first barrier and enters
		// standby. This updater tests <= 0, while the others test < 0.
		if(0 >= _fWaitTime)
		{
			// Segun la fase en la que estemos del intro actualizamos la logica necesaria.
			switch(_iStatePhase)
			{
				case 0:
					StartCoroutine(_hHud.bossGo(0.0f));
					_hHero.setActiveHero(true);
					_hHero.setHeroRender(true);
					_hHero.pauseHeroShield(true);
					_hHud.buttonPause.enabled = true;
					_hInputManager.setActiveLeftJoystick(false);
					_hInputManager.setActiveRightJoystick(false);	
					_hLevelManager.setBlockedAll(true, true, true, true);
					_playAnimation("IntroB", 0.0f, 0.6f);
					CUtil.playParticles(goOutHoleParticles, gameObject.transform.position);
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					// The wait is half the clip's length, not half its playback: a 3 s clip at
					// speed 0.6 plays for 5 s, and this phase waits 1.5 s.
					_fWaitTime = _animation["IntroB"].length/2.0f;
					++_iStatePhase;
					break;
				case 1:
					StartCoroutine(_hHud.ReadyGo());
					AudioSource.PlayClipAtPoint(acSarkonRoar, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goBreathParticles, tBreathParticlesPosition.position);
					_fWaitTime = _animation["IntroB"].length;
					++_iStatePhase;
					break;
				case 2:
					_hInputManager.setActiveLeftJoystick(true);
					_hInputManager.setActiveRightJoystick(true);
					_hHud.buttonPause.enabled = true;					
					_hLevelManager.setBlockedAll(false, false, false, false);
					_hLevelManager.setState(CLevelManager.STATES.STATE_GAME);
					_regenerateBarrier();
					_hHero.pauseHeroShield(false);
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}
	
	/* Estado de espera de Sarkon.
	 * 1.- No tiene objetivo elegimos uno.
	 * 2.- Rotamos hacia el objetivo.
	 * 3.- Miramos si hay que atacarle.
	 * 4.- Miramos si ha llegado siguiente accion.
	 */
	
	private void _updateStandby()
	{
		// Level 0 turns angry below 80% of max life and level 1 below 60%; at level 2 this branch
		// never runs. With iMaxLife 1000 at level 0, a life of 799 kills the barrier and enters
		// the angry state.
		if(	(_iCurrentAngry == 1 && _iCurrentLife < iMaxLife*0.6f) ||
			(_iCurrentAngry == 0 && _iCurrentLife < iMaxLife*0.8f))
		{
			_killBarrier();
			setState(SARKON_STATE.STATE_ANGRY);
		}
		else if(!_goTarget)
		{
			// Busca un objetivo.
			_goTarget = _hLevelManager.getTarget(true, false, transform.position);
		}
		else
		{
			// Rotamos el dragon.
			Vector3 vDir = _goTarget.transform.position - gameObject.transform.position;
			// Adds the offset to the target, scaled by 0.5 times the frame time, onto the current
			// facing, so Sarkon turns faster toward a target that is far away. Dropping y keeps
			// the turn to yaw only.
			vDir = gameObject.transform.forward + vDir * (0.5f * Time.deltaTime);
			vDir.y = 0.0f;
			vDir.Normalize();
			// Converts the flat direction to a Unity yaw of -atan2(z, x) in degrees plus 90.
			// Direction (0,0,1) gives -90+90 = 0 degrees, facing +z; direction (1,0,0) gives 0+90
			// = 90 degrees, facing +x.
			gameObject.transform.rotation = Quaternion.Euler(0.0f, Mathf.Atan2(vDir.z, vDir.x) * -(360.0f/(2.0f * Mathf.PI)) + 90.0f, 0.0f);
			
			// Efectua el ataque correspondiente.
			if(Vector3.Distance(transform.position, _goTarget.transform.position) < fRadiusMeleeAttack)
			{
				// Inside melee range only a melee attack can start; a range attack is tried only
				// when the target is farther away.
				if(0.0f >= _fNextMeleeAttackTime)
				{
					setState(SARKON_STATE.STATE_MELEE_ATTACK);
				}
			}
			else if(0.0f >= _fNextRangeAttackTime)
			{
				setState(SARKON_STATE.STATE_RANGE_ATTACK);
			}
			
			// Ahora nos interesa mirar si hay que cambiar de cueva o reptar a algun sitio.
			if(	1 < _iCurrentAngry &&
				0.0f > _fNextCrawl)
			{
				// The movement checks run after the attack checks in the same frame, so a crawl or
				// hole change can replace an attack state chosen just above. Crawling needs level
				// 2, hole changes need level 1 or higher, and barrier regeneration happens only at
				// levels 0 and 1.
				setState(SARKON_STATE.STATE_CRAWL);
			}
			else if(	0 < _iCurrentAngry &&
						0.0f > _fNextChangeHole)
			{
				setState(SARKON_STATE.STATE_CHANGE_HOLE);
			}
			else if(	2 > _iCurrentAngry &&
						0.0f > _fNextRegenerateBarrierTime)
			{
				_regenerateBarrier();
			}
		}
	}
	
	/* Estado de Sarkon atacando cuerpo a cuerpo.
	 * 0.- Animacion de pegar con la zarpa.
	 * 1.- Ataque del dragon.
	 * 2.- Vuelta al estado de espera.
	 */
	
	private void _updateMeleeAttack()
	{
		// Phase 0 swings left or right. Phase 1 hits if the target is still within melee radius,
		// then waits the clip length minus 0.5 s. Phase 2 returns to standby.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					// The int overload of Random.Range excludes 100, so it returns 1 to 99: the 49
					// even values choose AttackL and the 50 odd ones choose AttackR.
					if(0 == Random.Range(1, 100)%2)
					{
						_playAnimation("AttackL", 0.0f, 0.86f);
					}
					else
					{
						_playAnimation("AttackR", 0.0f, 0.86f);
					}
					++_iStatePhase;
					// The wait comes from AttackL's length even when AttackR plays.
					_fWaitTime = _animation["AttackL"].length/2.0f;
					break;
				case 1:
					++_iStatePhase;
					AudioSource.PlayClipAtPoint(acSarkonMeleeAttack, transform.position, _hProfile.getSoundVol());
					Vector3 vPos = gameObject.transform.position;
					Vector3 vForward = gameObject.transform.forward * 2.0f;
					if(Vector3.Distance(_goTarget.transform.position, transform.position) <= fRadiusMeleeAttack)
					{
						// The hit is an area centred 10 units in front of Sarkon, with
						// fRadiusAngryAttack as radius and the current level's melee damage.
						_hHeroManager.addDamageAllHeroesInArea(transform.position + transform.forward*10, fRadiusAngryAttack, viDamageMeleeAttack[_iCurrentAngry], gameObject, Vector3.zero);
					}
					// With a 2 s clip, the move back to standby comes 1.5 s after the hit.
					_fWaitTime = _animation["AttackL"].length - 0.5f;
					break;
				case 2:
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}
	
			
	/* Estado de Sarkon atacando a distancia.
	 * 0.- Animacion de lanzar huesos.
	 * 1.- Sonido del ataque.
	 * 2.- Disparo de los huesos.
	 */
	private void _updateRangeAttack()
	{
		// Phase 0 starts the throw and waits 0.55 s. Phase 1 plays the sound and waits 0.5 s.
		// Phase 2 launches the bones. Phase 3 returns to standby on the next frame, because Update
		// pushes the zero wait below zero before the check.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					_playAnimation("AttackBone", 0.0f, 1.0f);
					++_iStatePhase;
					_fWaitTime = 0.55f;
					break;
				case 1:
					++_iStatePhase;
					AudioSource.PlayClipAtPoint(acSarkonRangeAttack, transform.position, _hProfile.getSoundVol());
					_fWaitTime = 0.5f;
					break;
				case 2:
					++_iStatePhase;
					Vector3 vDir = gameObject.transform.forward;
					// Yaw of the facing in the xz plane. The two extra bones are aimed 0.4 rad,
					// about 23 degrees, to either side of it.
					float fAngle = Mathf.Atan2(vDir.z, vDir.x);
					
					for(int i=0; i<6; i++)
					{
						if(!_goBullets[i].activeInHierarchy)
						{
							// Bones spawn one unit above Sarkon's origin and fly flat along the
							// facing at fVelRangeAttack.
							_goBullets[i].transform.position = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
							_goBullets[i].SetActive(true);
							_goBullets[i].rigidbody.velocity = vDir * fVelRangeAttack;
							break;
						}
					}
					
					// From level 1 on, two more bones are fired. Each loop takes the next inactive
					// bone, so when fewer bones are free, some shots are skipped.
					if(0 < _iCurrentAngry)
					{						
						for(int i=0; i<6; i++)
						{
							if(!_goBullets[i].activeInHierarchy)
							{
								_goBullets[i].transform.position = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
								_goBullets[i].SetActive(true);
								vDir = new Vector3(Mathf.Cos(fAngle-0.4f), 0.0f, Mathf.Sin(fAngle-0.4f));
								_goBullets[i].rigidbody.velocity = vDir * fVelRangeAttack;
								break;
							}
						}
						
						for(int i=0; i<6; i++)
						{
							if(!_goBullets[i].activeInHierarchy)
							{
								_goBullets[i].transform.position = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
								_goBullets[i].SetActive(true);
								vDir = new Vector3(Mathf.Cos(fAngle+0.4f), 0.0f, Mathf.Sin(fAngle+0.4f));
								_goBullets[i].rigidbody.velocity = vDir * fVelRangeAttack;
								break;
							}
						}
					}
					
					// Zero wait, so the next frame moves on to phase 3.
					_fWaitTime = 0.0f;
					break;
				case 3:
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}
	
	
	/* Estado de Sarkon que produce la ultima explosion atacando al heroe.
	 * 0.- Animacion de cambio de fase.
	 * 1.- Explosion que ataca al heroe.
	 */
	
	private void _updateAngry()
	{
		// setState(STATE_ANGRY) has already raised the level and rearmed the timers. Phase 0 plays
		// Phase, roars and updates bullet damage to the new level; phase 1, 0.9 s later, sets off
		// the dust wave and area damage, then returns to standby.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					_playAnimation("Phase", 0.0f, 1.0f);
					AudioSource.PlayClipAtPoint(acSarkonRoar, transform.position, _hProfile.getSoundVol());
					setRangeDamageAttack();
					++_iStatePhase;
					_fWaitTime = 0.9f;
					break;
				case 1:
					CUtil.playParticles(goDustWaveAttackParticles, transform.position+transform.forward*10);
					// Same centre as the melee hit: 10 units ahead, with the current level's angry
					// damage.
					_hHeroManager.addDamageAllHeroesInArea(transform.position + transform.forward*10, fRadiusAngryAttack, viDamageAngryAttack[_iCurrentAngry], gameObject, Vector3.zero);
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}
	
	
	/* Estado de Sarkon cuando cambia de cueva o TOMBA.
	 * 0.- Animacion salir del agujero.
	 * 1.- Cambio de cueva/TOMBA.
	 * 2.- Entrar de nuevo y regenerar barrera de esqueletos.
	 */
	private void _updateChangeHole()
	{
		// Phase 0 makes Sarkon unhittable, clears the barrier and plays Appear backwards, waiting
		// its length plus 1 s. Phase 1 moves him to a random hole and plays Appear forwards. Phase
		// 2 restores the collider, and below level 2 also spawns a new barrier.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					colliderDamage.enabled = false;
					// An empty Bounds has zero size at the origin, so collisionBox covers nothing
					// while Sarkon is moving.
					collisionBox = new Bounds();
					_killBarrier();
					// Starting at the clip's end with speed -1 plays Appear in reverse.
					_playAnimation("Appear", _animation["Appear"].length, -1);
					++_iStatePhase;
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goOutHoleParticles, transform.position);
					_fWaitTime = _animation["Appear"].length+1;
					break;
				case 1:
					// Cambiamos de cueva.
					int iRandom = Random.Range(0, vgoHoles.Length);
					holePosition = iRandom;
					gameObject.transform.position = vgoHoles[iRandom].transform.position;
					transform.LookAt(new Vector3(0, 0, 0));
					_playAnimation("Appear");
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goOutHoleParticles, transform.position);
					++_iStatePhase;
					_fWaitTime = _animation["Appear"].length;
					break;
				case 2:
					colliderDamage.enabled = true;
					collisionBox = colliderDamage.bounds;
					// Level 2 gets no barrier here; standby does not regenerate it at that level
					// either.
					if(2 > _iCurrentAngry)
					{
						_regenerateBarrier();
					}
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}

	
	/* Estado de Sarkon cuando repta por el suelo a otra cueva.
	 * 0.- Animacion.
	 * 1.- Cambio de cueva/TOMBA.
	 * 2.- Vuelta al estado de espera.
	 */
	private void _updateCrawl()
	{
		// Phase 0 hides the collider and the barrier, faces the paired hole and plays Crawl at
		// speed 0.75, waiting the clip length plus 2 s. Phase 1 stops the crawl particles and
		// teleports Sarkon to a random hole. Phase 2 restores the collider without rebuilding the
		// barrier.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					colliderDamage.enabled = false;
					collisionBox = new Bounds();
					_killBarrier();	
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goOutHoleParticles, transform.position);
					// The facing comes from lookTomb's pairing, but the hole chosen in phase 1 is
					// random and need not be that one.
					transform.LookAt(lookTomb(holePosition));
					_playAnimation("Crawl", 0.0f, 0.75f);
					++_iStatePhase;
					CUtil.playParticles(goCrawlParticles, tCrawlParticlesPosition.position);
					// A 3 s Crawl at speed 0.75 plays for 4 s, which fits inside this 5 s wait.
					_fWaitTime = _animation["Crawl"].length + 2;
					break;
				case 1:
					CUtil.stopParticles(goCrawlParticles, false);
					// Cambiamos de cueva.
					int iRandom = Random.Range(0, vgoHoles.Length);
					holePosition = iRandom;
					gameObject.transform.position = vgoHoles[iRandom].transform.position;
					transform.LookAt(new Vector3(0, 0, 0));
					_playAnimation("Appear");
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goOutHoleParticles, transform.position);
					++_iStatePhase;
					_fWaitTime = _animation["Appear"].length;
					break;
				case 2:
					colliderDamage.enabled = true;
					collisionBox = colliderDamage.bounds;
					setState(SARKON_STATE.STATE_STANDBY);
					break;
			}
		}
	}
	
	
	/* Estado de muerte de Sarkon.
	 * 0.- Animacion de muerte y fin del nivel.
	 * 1.- Particulas y sonido finales.
	 */
	private void _updateDeath()
	{
		// Phase 0 plays Death at speed 0.61, clears the level and marks it complete. Phase 1 never
		// advances, so it repeats the hole particles and sound every 10 s for as long as Update
		// keeps running.
		if(0.0f > _fWaitTime)
		{
			switch(_iStatePhase)
			{
				case 0:
					// Preparamos la matanza para outro.
					++_iStatePhase;
					_playAnimation("Death", 0, 0.61f);
					_hLevelManager.dissapearAndKillAll();
					_hLevelManager.setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
					// Waits the clip length times 0.61, while the clip at that speed plays for its
					// length divided by 0.61.
					_fWaitTime = _animation["Death"].length * 0.61f;
					break;
				case 1:
					AudioSource.PlayClipAtPoint(acSarkonOutHole, transform.position, _hProfile.getSoundVol());
					CUtil.playParticles(goOutHoleParticles, transform.position);
					_fWaitTime = 10.0f;
					break;
			}
		}
	}


	
	/// <summary>
	/// Cross-fades over 0.2 s, sets the speed and start time on the clip's state, and stores the
	/// name for pause and resume.
	/// </summary>
	private void _playAnimation(string anim, float fAnimationTime = 0, float speed = 1)
	{
		_animation.CrossFade(anim, 0.2f);
		_animation[anim].speed = speed;
		_animation[anim].time = fAnimationTime;
		_sCurrentAnimation = anim;
	}
	
	
	/// <summary>
	/// Status effects are ignored: adding one does nothing, and none is ever reported active.
	/// </summary>
	public override void addStatusEffect(CStatusEfectManager.STATUS_EFFECT statusEffect , float fTime)
	{		
	}
	
	
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return false;
	}


	public CEnemySarkon.SARKON_STATE getState()
	{
		return _state;
	}
	
	
	public int getCurrentAngry()
	{
		return _iCurrentAngry;
	}
	
	
	/// <summary>
	/// Resets the phase and the state clock, keeps _fWaitTime, and rearms only the timers tied to
	/// the new state. STATE_ANGRY raises the level before it reads the arrays, so entering it at
	/// level 2 would read index 3 of three-slot arrays; standby only enters it at levels 0 and 1.
	/// </summary>
	public void setState(CEnemySarkon.SARKON_STATE state)
	{
		_iStatePhase = 0;
		_fStateTime = 0.0f;
		_state = state;
		
		switch(state)
		{
			case SARKON_STATE.STATE_INTRO:
				break;
			case SARKON_STATE.STATE_STANDBY:
				_goTarget = _hLevelManager.getTarget(true, false, transform.position);
				// Standby loops until another state replaces it.
				_animation["Standby"].wrapMode = WrapMode.Loop;
				_playAnimation("Standby");
				_fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
				_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
				break;
			case SARKON_STATE.STATE_MELEE_ATTACK:
				_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
				break;
			case SARKON_STATE.STATE_RANGE_ATTACK:
				// The float overload of Random.Range includes both ends, so a base of 6 s places
				// the next range attack 4 to 9 s away.
				_fNextRangeAttackTime = Random.Range(vfBetweenAttackRangeTime[_iCurrentAngry]-2.0f, vfBetweenAttackRangeTime[_iCurrentAngry]+3.0f);
				break;
			case SARKON_STATE.STATE_ANGRY:
				// Raised before the lookups below, so they use the new level's values.
				++_iCurrentAngry;
				_fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
				_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
				_fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
				_fNextCrawl = fCrawlTime;
				break;
			case SARKON_STATE.STATE_CHANGE_HOLE:
				_fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
				break;
			case SARKON_STATE.STATE_CRAWL:
				_fNextCrawl = fCrawlTime;
				break;
		}
	}
	
	
	public override bool onDamage(int iDamage, GameObject goOther = null)
	{
		// Sets intensity 1 on the first two materials, so the renderer needs at least two.
		_currentRenderer.material.SetFloat("_Intensity", 1);
		Material []mats = _currentRenderer.materials;		
		mats[0].SetFloat("_Intensity", 1);
		mats[1].SetFloat("_Intensity", 1);		
		_currentRenderer.materials = mats;
		
		StartCoroutine(damager());
		StartCoroutine(blinkLifeSarkon());
		
		// The damage is added as given, so a hit must come in as a negative value to lower life.
		// The result is true only for the hit that kills.
		return addLife(iDamage);
	}	
	
	
	/*
	 * PUBLIC METHOD.
	 * @Description: Funcion que aumenta el nivel de vida o lo disminuye en otro.
	 * @Params: 	int		iLife	Num de vida que quitamos o aumentamos.
	 * @Return: 	bool 	True si llegamos a negativo la vida, que indica que ha muerto el objeto.
	 */
	public bool addLife(int iLife)
	{
		// Once life is at or below zero, further calls change nothing and return false, so death
		// is entered only once.
		if(0 >= _iCurrentLife)
		{
			return false;
		}

		// Quitamos o ponemos la cantidad deseada.
		_iCurrentLife += iLife;
		
		showSarkonLife();
		
		// Si hemos consumido toda la vida devolvemos que hemos muerto.
		if(0>=_iCurrentLife)
		{
			setState(SARKON_STATE.STATE_DEATH); //Cambiamos el estado a DEATH.
			
			return true;
		}
		
		return false;
	}

	
	// @NOCHECK: Funcion interna que lanza esqueletos a su alrededor.
	private void _regenerateBarrier()
	{
		// Rearms the regeneration timer, then revives every dead skeleton on a ring of radius 10
		// around Sarkon. Skeletons still alive keep their place and life.
		_fNextRegenerateBarrierTime = vfRegenerateBarrierTime[_iCurrentAngry];
		
		float fAngle = 0;
		Vector3 v3Aux;
		//Slime Barrier
		
		v3Aux = new Vector3();
		for(int i=0; i<NUM_SKELETON_BARRIER; i++)
		{
			// Skeleton i sits at angle i*0.5 rad measured from -z. Skeleton 0 lands at z-10, and
			// skeleton 3, at 1.5 rad, lands at about (x-9.97, z-0.71).
			v3Aux.x = gameObject.transform.position.x-10*Mathf.Sin(fAngle+i*0.5f); 
			v3Aux.z = gameObject.transform.position.z-10*Mathf.Cos(fAngle+i*0.5f);
			CEnemy hEnemy = _vgoSkeletonBarrier[i].GetComponent<CEnemy>(); 
			
			// Only dead skeletons are moved and revived.
			if(!(hEnemy.isAlive()))
			{
				_vgoSkeletonBarrier[i].transform.position = v3Aux;	
                // Reset, type, state and config are all applied before SetActive, so the skeleton
                // is configured by the time it becomes active.
                hEnemy.reset();

                hEnemy.setType(CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_BARRIER);
                hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL);
                
				// Read now, so the level at the moment of regeneration decides the life.
				strBarrierConfig.iLife = viSkeletonBarrierLife[_iCurrentAngry];
				
				hEnemy.setConfig(strBarrierConfig);
				
				_vgoSkeletonBarrier[i].SetActive(true);
			}
		}
	}
	
	
	// @NOCHECK: Funcion interna que mata a todos los esqueletos que hay alrededor.
	private void _killBarrier()
	{
		// Removes 9999 life from every pooled skeleton, alive or not.
		for(int i=0; i<NUM_SKELETON_BARRIER; i++)
		{
			// Passed as a negative value, which lowers life in CEnemy.addLife just as it does in
			// this class.
			_vgoSkeletonBarrier[i].GetComponent<CEnemy>().addLife(-9999);
		}
	}
	
	
	/// <summary>
	/// Finds the boss HUD by fixed child positions: child 6 of PanelMainMenu, the faces at 0/3 and
	/// 0/4, and each heart pair k at child k, with the normal sprite at 0 and the hit sprite at 1.
	/// Any reordering of that hierarchy changes what these lookups find.
	/// </summary>
	void setSarkonHud()
	{
		// Poner elementos en el HUD del boss
		goHudSarkonRoot = GameObject.Find("PanelMainMenu").transform.GetChild(6).gameObject;
		goSarkonFace = goHudSarkonRoot.transform.GetChild(0).GetChild(3).gameObject;
		goSarkonHitFace = goHudSarkonRoot.transform.GetChild(0).GetChild(4).gameObject;
		
		goLife1 = goHudSarkonRoot.transform.GetChild(1).GetChild(0).gameObject;
		goLifeHit1 = goHudSarkonRoot.transform.GetChild(1).GetChild(1).gameObject;
		goLife2 = goHudSarkonRoot.transform.GetChild(2).GetChild(0).gameObject;
		goLifeHit2 = goHudSarkonRoot.transform.GetChild(2).GetChild(1).gameObject;
		goLife3 = goHudSarkonRoot.transform.GetChild(3).GetChild(0).gameObject;
		goLifeHit3 = goHudSarkonRoot.transform.GetChild(3).GetChild(1).gameObject;
		goLife4 = goHudSarkonRoot.transform.GetChild(4).GetChild(0).gameObject;
		goLifeHit4 = goHudSarkonRoot.transform.GetChild(4).GetChild(1).gameObject;
		goLife5 = goHudSarkonRoot.transform.GetChild(5).GetChild(0).gameObject;
		goLifeHit5 = goHudSarkonRoot.transform.GetChild(5).GetChild(1).gameObject;
		
		heart1 = goLife1.GetComponent<UISprite>();
		heart2 = goLife2.GetComponent<UISprite>();
		heart3 = goLife3.GetComponent<UISprite>();
		heart4 = goLife4.GetComponent<UISprite>();
		heart5 = goLife5.GetComponent<UISprite>();
		
		heartH1 = goLifeHit1.GetComponent<UISprite>();
		heartH2 = goLifeHit2.GetComponent<UISprite>();
		heartH3 = goLifeHit3.GetComponent<UISprite>();
		heartH4 = goLifeHit4.GetComponent<UISprite>();
		heartH5 = goLifeHit5.GetComponent<UISprite>();
		
		// Saved before any heart changes, so reset can restore the original sprite.
		sHeartSpriteName = heart1.spriteName;
		
		goHudSarkonRoot.SetActive(true);
		goSarkonFace.SetActive(true);
		goLife1.SetActive(true);		
		goLife2.SetActive(true);		
		goLife3.SetActive(true);		
		goLife4.SetActive(true);		
		goLife5.SetActive(true);				
	}
		
	/// <summary>
	/// Maps a hole to its partner: 0 and 1 face each other, and so do 2 and 3. Any other index
	/// gives the world origin.
	/// </summary>
	Vector3 lookTomb(int actual)
	{
		switch(actual)
		{
		case 0:
			return vgoHoles[1].transform.position;
		case 1:
			return vgoHoles[0].transform.position;
		case 2:
			return vgoHoles[3].transform.position;
		case 3:
			return vgoHoles[2].transform.position;
		}		
		
		return Vector3.zero;
	}
		
	/// <summary>
	/// Copies the current level's range damage into every pooled bone. The bones were cloned with
	/// the level-0 value, so reset and the angry state call this to keep them in step.
	/// </summary>
	public void setRangeDamageAttack()
	{
		for(int i=0; i<_goBullets.Length; i++)
		{
			_goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = viDamageRangeAttack[_iCurrentAngry];
		}
	}
	
	/// <summary>
	/// Only sets the shared flag; each instance stops in its next Update.
	/// </summary>
	public void pause()
	{
		bPause = true;
	}
	
	public void resume()
	{
		bPause = false;
	}
	
	/// <summary>
	/// Saves the playhead, stops the clip and pauses the four particle objects. The current clip
	/// name must already be set, which happens with the first played clip.
	/// </summary>
	public void pauseBoss()
	{
		_bPause = true;
		// Read before Stop, since stopping an Animation rewinds it.
		_fAnimationTime = animation[_sCurrentAnimation].time;
		animation.Stop();
		
		//particulas		
		CUtil.pauseParticles(goOutHoleParticles);
		CUtil.pauseParticles(goBreathParticles);
		CUtil.pauseParticles(goDustWaveAttackParticles);
		CUtil.pauseParticles(goCrawlParticles);
	}
	
	public void resumeBoss()
	{
		_bPause = false;
		// Always restarts at speed 1, so a clip that was playing at another speed, such as the
		// reversed Appear, resumes at normal speed.
		_playAnimation(_sCurrentAnimation, _fAnimationTime, 1.0f);
		_bAnimStopped = false;
		
		//particulas
		CUtil.resumeParticles(goOutHoleParticles);
		CUtil.resumeParticles(goBreathParticles);
		CUtil.resumeParticles(goDustWaveAttackParticles);
		CUtil.resumeParticles(goCrawlParticles);
	}
	
	/// <summary>
	/// After a 0.1 s delay, raises the intensity to 1.5 for 0.1 s, then sets it back to 1.
	/// Overlapping hits each run their own copy.
	/// </summary>
	public IEnumerator damager()
	{
		yield return new WaitForSeconds(0.1f);
		_currentRenderer.material.SetFloat("_Intensity", 1.5f);
		_currentRenderer.material.SetFloat("_Intensity", 1.5f);
		Material []mats = _currentRenderer.materials;
		
		mats[0].SetFloat("_Intensity", 1.5f);
		mats[1].SetFloat("_Intensity", 1.5f);
		_currentRenderer.materials = mats;
		
		yield return new WaitForSeconds(0.1f);
		_currentRenderer.material.SetFloat("_Intensity", 1);
		_currentRenderer.material.SetFloat("_Intensity", 1);
		mats = _currentRenderer.materials;
		
		mats[0].SetFloat("_Intensity", 1);
		mats[1].SetFloat("_Intensity", 1);		
		
		_currentRenderer.materials = mats;
	}
	
	/// <summary>
	/// After 0.1 s, swaps the face and the hearts still shown for their hit versions for 0.1 s. All
	/// five hearts swap above 80% of life, four in 60 to 80%, three in 40 to 60%, two in 20 to 40%,
	/// one in 0 to 20%, and none at zero or below.
	/// </summary>
	public IEnumerator blinkLifeSarkon()
	{
		yield return new WaitForSeconds(0.1f);
		// Compared in double here and in float in the branches below.
		if(_iCurrentLife > iMaxLife*0.8)		//quitar escudo 20%
		{
			goSarkonFace.SetActive(false);				
			goLife1.SetActive(false);			
			goLife2.SetActive(false);			
			goLife3.SetActive(false);			
			goLife4.SetActive(false);			
			goLife5.SetActive(false);
			
			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);			
			goLifeHit2.SetActive(true);			
			goLifeHit3.SetActive(true);			
			goLifeHit4.SetActive(true);			
			goLifeHit5.SetActive(true);
						
			yield return new WaitForSeconds(0.1f);
			goSarkonFace.SetActive(true);				
			goLife1.SetActive(true);			
			goLife2.SetActive(true);			
			goLife3.SetActive(true);			
			goLife4.SetActive(true);			
			goLife5.SetActive(true);
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);			
			goLifeHit2.SetActive(false);			
			goLifeHit3.SetActive(false);			
			goLifeHit4.SetActive(false);			
			goLifeHit5.SetActive(false);			
		}
		else if(_iCurrentLife <= iMaxLife*0.8f && _iCurrentLife > iMaxLife*0.6f)		//quitar vida 20%
		{
			goSarkonFace.SetActive(false);						
			goLife1.SetActive(false);			
			goLife2.SetActive(false);			
			goLife3.SetActive(false);			
			goLife4.SetActive(false);			
			
			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);			
			goLifeHit2.SetActive(true);			
			goLifeHit3.SetActive(true);			
			goLifeHit4.SetActive(true);				
			
			yield return new WaitForSeconds(0.1f);
			goSarkonFace.SetActive(true);				
			goLife1.SetActive(true);			
			goLife2.SetActive(true);			
			goLife3.SetActive(true);			
			goLife4.SetActive(true);			
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);			
			goLifeHit2.SetActive(false);			
			goLifeHit3.SetActive(false);			
			goLifeHit4.SetActive(false);
		}
		else if(_iCurrentLife <= iMaxLife*0.6f && _iCurrentLife > iMaxLife*0.4f)		//quitar vida 20%
		{
			goSarkonFace.SetActive(false);	
			goLife1.SetActive(false);			
			goLife2.SetActive(false);			
			goLife3.SetActive(false);			
			
			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);			
			goLifeHit2.SetActive(true);			
			goLifeHit3.SetActive(true);			
			
			yield return new WaitForSeconds(0.1f);			
			goSarkonFace.SetActive(true);				
			goLife1.SetActive(true);			
			goLife2.SetActive(true);			
			goLife3.SetActive(true);			
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);			
			goLifeHit2.SetActive(false);			
			goLifeHit3.SetActive(false);						
		}
		else if(_iCurrentLife <= iMaxLife*0.4f && _iCurrentLife > iMaxLife*0.2f)		//quitar vida 20%
		{
			goSarkonFace.SetActive(false);			
			goLife1.SetActive(false);			
			goLife2.SetActive(false);
			
			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);			
			goLifeHit2.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			goSarkonFace.SetActive(true);				
			goLife1.SetActive(true);			
			goLife2.SetActive(true);			
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);			
			goLifeHit2.SetActive(false);
		}
		else if(_iCurrentLife <= iMaxLife*0.2f && _iCurrentLife > iMaxLife*0.0f)		//last 20%
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);
			
			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			goSarkonFace.SetActive(true);				
			goLife1.SetActive(true);
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Splits max life into five hearts of 20% each. Hearts below the current band are set to full
	/// alpha. The current heart loses 0.1 alpha per 2% of max life lost, and in its last 2% it
	/// switches to life_boss02 with its hit copy hidden, while hearts above the band get that
	/// sprite. Life at or below zero matches no band, so nothing is redrawn.
	/// </summary>
	private void showSarkonLife()
	{		
		if(_iCurrentLife > iMaxLife*0.8)		//show 100% - 80%
		{
			//20% - 16%
			heart1.alpha = heart2.alpha = heart3.alpha = heart4.alpha = 1;
			heartH1.alpha = heartH2.alpha = heartH3.alpha = heartH4.alpha = 1;
			
			// The upper tests hold for any life up to the maximum, so the lower bound picks the
			// step. With iMaxLife 1000 and life 930, 930 > 920 is the first match and heart 5 gets
			// alpha 0.7.
			if(_iCurrentLife <= iMaxLife && _iCurrentLife > iMaxLife*0.98)		//show 5th
			{
				heart5.alpha = 1;			
				heartH5.alpha = 1;
			}			
			else if(_iCurrentLife*0.98 <= iMaxLife && _iCurrentLife > iMaxLife*0.96)
			{
				heart5.alpha = 0.9f;
				heartH5.alpha = 0.9f;
			}
			else if(_iCurrentLife*0.96 <= iMaxLife && _iCurrentLife > iMaxLife*0.94)
			{
				heart5.alpha = 0.8f;				
				heartH5.alpha = 0.8f;
			}
			else if(_iCurrentLife*0.94 <= iMaxLife && _iCurrentLife > iMaxLife*0.92)
			{
				heart5.alpha = 0.7f;				
				heartH5.alpha = 0.7f;
			}			
			else if(_iCurrentLife*0.92 <= iMaxLife && _iCurrentLife > iMaxLife*0.9)
			{
				heart5.alpha = 0.6f;							
				heartH5.alpha = 0.6f;
			}
			else if(_iCurrentLife*0.9 <= iMaxLife && _iCurrentLife > iMaxLife*0.88)
			{
				heart5.alpha = 0.5f;				
				heartH5.alpha = 0.5f;
			}
			else if(_iCurrentLife*0.88 <= iMaxLife && _iCurrentLife > iMaxLife*0.86)
			{
				heart5.alpha = 0.4f;				
				heartH5.alpha = 0.4f;
			}
			else if(_iCurrentLife*0.86 <= iMaxLife && _iCurrentLife > iMaxLife*0.84)
			{
				heart5.alpha = 0.3f;				
				heartH5.alpha = 0.3f;
			}
			else if(_iCurrentLife*0.84 <= iMaxLife && _iCurrentLife > iMaxLife*0.82)
			{
				heart5.alpha = 0.2f;
				heartH5.alpha = 0.2f;
			}
			else if(_iCurrentLife*0.82 <= iMaxLife && _iCurrentLife > iMaxLife*0.8)
			{
				// At the last step the sprite changes instead of the alpha, and the hit copy goes
				// transparent.
				heart5.spriteName = "life_boss02";
				heartH5.alpha = 0;
			}
		}
		else if(_iCurrentLife <= iMaxLife*0.8 && _iCurrentLife > iMaxLife*0.6)		//show 80% - 60%
		{
			heart1.alpha = heart2.alpha = heart3.alpha = 1;
			heartH1.alpha = heartH2.alpha = heartH3.alpha = 1;
			
			//16% - 12%		
			if(_iCurrentLife <= iMaxLife*0.8 && _iCurrentLife > iMaxLife*0.78)		//show 4th life
			{
				heart4.alpha = 1;
				heartH4.alpha = 1;
			}
			else if(_iCurrentLife*0.78 <= iMaxLife && _iCurrentLife > iMaxLife*0.76)
			{
				heart4.alpha = 0.9f;
				heartH4.alpha = 0.9f;
			}
			else if(_iCurrentLife*0.76 <= iMaxLife && _iCurrentLife > iMaxLife*0.74)
			{
				heart4.alpha = 0.8f;				
				heartH4.alpha = 0.8f;
			}
			else if(_iCurrentLife*0.74 <= iMaxLife && _iCurrentLife > iMaxLife*0.72)
			{
				heart4.alpha = 0.7f;				
				heartH4.alpha = 0.7f;
			}			
			else if(_iCurrentLife*0.72 <= iMaxLife && _iCurrentLife > iMaxLife*0.7)
			{
				heart4.alpha = 0.6f;				
				heartH4.alpha = 0.6f;
			}
			else if(_iCurrentLife*0.7 <= iMaxLife && _iCurrentLife > iMaxLife*0.68)
			{
				heart4.alpha = 0.5f;				
				heartH4.alpha = 0.5f;
			}
			else if(_iCurrentLife*0.68 <= iMaxLife && _iCurrentLife > iMaxLife*0.66)
			{
				heart4.alpha = 0.4f;				
				heartH4.alpha = 0.4f;
			}
			else if(_iCurrentLife*0.66 <= iMaxLife && _iCurrentLife > iMaxLife*0.64)
			{
				heart4.alpha = 0.3f;			
				heartH4.alpha = 0.3f;
			}
			else if(_iCurrentLife*0.64 <= iMaxLife && _iCurrentLife > iMaxLife*0.62)
			{
				heart4.alpha = 0.2f;
				heartH4.alpha = 0.2f;
			}
			else if(_iCurrentLife*0.62 <= iMaxLife && _iCurrentLife > iMaxLife*0.6)
			{			
				heart4.spriteName = "life_boss02";
				heartH4.alpha = 0;
			}
			// Set on every call in this band, so a hit that skips past the previous band's last 2%
			// still leaves heart 5 spent.
			heart5.spriteName = "life_boss02";
		}
		else if(_iCurrentLife <= iMaxLife*0.6 && _iCurrentLife > iMaxLife*0.4)		//show 60 - 40
		{
			heart1.alpha = heart2.alpha = 1;
			heartH1.alpha = heartH2.alpha = 1;
			//12% - 8%
			if(_iCurrentLife <= iMaxLife*0.6 && _iCurrentLife > iMaxLife*0.58)		//show 3d life
			{
				heart3.alpha = 1;
				heartH3.alpha = 1;
			}			
			else if(_iCurrentLife*0.58 <= iMaxLife && _iCurrentLife > iMaxLife*0.56)
			{
				heart3.alpha = 0.9f;
				heartH3.alpha = 0.9f;
			}
			else if(_iCurrentLife*0.56 <= iMaxLife && _iCurrentLife > iMaxLife*0.54)
			{
				heart3.alpha = 0.8f;				
				heartH3.alpha = 0.8f;
			}
			else if(_iCurrentLife*0.54 <= iMaxLife && _iCurrentLife > iMaxLife*0.52)
			{
				heart3.alpha = 0.7f;				
				heartH3.alpha = 0.7f;
			}			
			else if(_iCurrentLife*0.52 <= iMaxLife && _iCurrentLife > iMaxLife*0.5)
			{
				heart3.alpha = 0.6f;				
				heartH3.alpha = 0.6f;
			}
			else if(_iCurrentLife*0.5 <= iMaxLife && _iCurrentLife > iMaxLife*0.48)
			{
				heart3.alpha = 0.5f;				
				heartH3.alpha = 0.5f;
			}
			else if(_iCurrentLife*0.48 <= iMaxLife && _iCurrentLife > iMaxLife*0.46)
			{
				heart3.alpha = 0.4f;				
				heartH3.alpha = 0.4f;
			}
			else if(_iCurrentLife*0.46 <= iMaxLife && _iCurrentLife > iMaxLife*0.44)
			{
				heart3.alpha = 0.3f;			
				heartH3.alpha = 0.3f;
			}
			else if(_iCurrentLife*0.44 <= iMaxLife && _iCurrentLife > iMaxLife*0.42)
			{
				heart3.alpha = 0.2f;
				heartH3.alpha = 0.2f;
			}
			else if(_iCurrentLife*0.42 <= iMaxLife && _iCurrentLife > iMaxLife*0.4)
			{			
				heart3.spriteName = "life_boss02";
				heartH3.alpha = 0;
			}
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
		else if(_iCurrentLife <= iMaxLife*0.4 && _iCurrentLife > iMaxLife*0.2)		//show 40 - 20
		{
			heart1.alpha = 1;
			heartH1.alpha = 1;
			
			//8% - 4%
			if(_iCurrentLife <= iMaxLife*0.4 && _iCurrentLife > iMaxLife*0.38)		//show 2d life
			{
				heart2.alpha = 1;
				heartH2.alpha = 1;
			}			
			else if(_iCurrentLife*0.38 <= iMaxLife && _iCurrentLife > iMaxLife*0.36)
			{
				heart2.alpha = 0.9f;
				heartH2.alpha = 0.9f;
			}
			else if(_iCurrentLife*0.36 <= iMaxLife && _iCurrentLife > iMaxLife*0.34)
			{
				heart2.alpha = 0.8f;				
				heartH2.alpha = 0.8f;
			}
			else if(_iCurrentLife*0.34 <= iMaxLife && _iCurrentLife > iMaxLife*0.32)
			{
				heart2.alpha = 0.7f;				
				heartH2.alpha = 0.7f;
			}			
			else if(_iCurrentLife*0.32 <= iMaxLife && _iCurrentLife > iMaxLife*0.3)
			{
				heart2.alpha = 0.6f;				
				heartH2.alpha = 0.6f;
			}
			else if(_iCurrentLife*0.3 <= iMaxLife && _iCurrentLife > iMaxLife*0.28)
			{
				heart2.alpha = 0.5f;				
				heartH2.alpha = 0.5f;
			}
			else if(_iCurrentLife*0.28 <= iMaxLife && _iCurrentLife > iMaxLife*0.26)
			{
				heart2.alpha = 0.4f;				
				heartH2.alpha = 0.4f;
			}
			else if(_iCurrentLife*0.26 <= iMaxLife && _iCurrentLife > iMaxLife*0.24)
			{
				heart2.alpha = 0.3f;			
				heartH2.alpha = 0.3f;
			}
			else if(_iCurrentLife*0.24 <= iMaxLife && _iCurrentLife > iMaxLife*0.22)
			{
				heart2.alpha = 0.2f;
				heartH2.alpha = 0.2f;
			}
			else if(_iCurrentLife*0.22 <= iMaxLife && _iCurrentLife > iMaxLife*0.2)
			{			
				heart2.spriteName = "life_boss02";
				heartH2.alpha = 0;
			}
			heart3.spriteName = "life_boss02";
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
		else if(_iCurrentLife <= iMaxLife*0.2 && _iCurrentLife > 0)		// (LAST)show 20 - 0
		{	
			//4% - 0.00%
			if(_iCurrentLife <= iMaxLife*0.2 && _iCurrentLife > iMaxLife*0.18)		//show 1st life
			{
				heart1.alpha = 1;
				heartH1.alpha = 1;
			}			
			else if(_iCurrentLife*0.18 <= iMaxLife && _iCurrentLife > iMaxLife*0.16)
			{
				heart1.alpha = 0.9f;
				heartH1.alpha = 0.9f;
			}
			else if(_iCurrentLife*0.16 <= iMaxLife && _iCurrentLife > iMaxLife*0.14)
			{
				heart1.alpha = 0.8f;				
				heartH1.alpha = 0.8f;
			}
			else if(_iCurrentLife*0.14 <= iMaxLife && _iCurrentLife > iMaxLife*0.12)
			{
				heart1.alpha = 0.7f;				
				heartH1.alpha = 0.7f;
			}			
			else if(_iCurrentLife*0.12 <= iMaxLife && _iCurrentLife > iMaxLife*0.1)
			{
				heart1.alpha = 0.6f;				
				heartH1.alpha = 0.6f;
			}
			else if(_iCurrentLife*0.1 <= iMaxLife && _iCurrentLife > iMaxLife*0.08)
			{
				heart1.alpha = 0.5f;				
				heartH1.alpha = 0.5f;
			}
			else if(_iCurrentLife*0.08 <= iMaxLife && _iCurrentLife > iMaxLife*0.06)
			{
				heart1.alpha = 0.4f;				
				heartH1.alpha = 0.4f;
			}
			else if(_iCurrentLife*0.06 <= iMaxLife && _iCurrentLife > iMaxLife*0.04)
			{
				heart1.alpha = 0.3f;			
				heartH1.alpha = 0.3f;
			}
			else if(_iCurrentLife*0.04 <= iMaxLife && _iCurrentLife > iMaxLife*0.02)
			{
				heart1.alpha = 0.2f;
				heartH1.alpha = 0.2f;
			}
			else if(_iCurrentLife*0.02 <= iMaxLife && _iCurrentLife >= 0)
			{			
				// Covers any remaining life from 2% of max down to the smallest positive value.
				heart1.spriteName = "life_boss02";
				heartH1.alpha = 0;
			}
			heart2.spriteName = heart3.spriteName = heart4.spriteName = heart5.spriteName = "life_boss02";
		}				
	}

}
