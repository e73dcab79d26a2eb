/*
 * Gathers each frame's player input into walk and shoot directions plus jump and special-power
 * flags, which other code reads through the getters. Update clears every output first, then reads
 * touch-stick axes, keyboard and gamepad in that order, so a later source overrides an earlier one
 * while it is active. Start must run before Update, because it creates the stick prefab whose
 * TouchController supplies the sticks: index 0 walks and index 1 shoots. A start-up cooldown and
 * the exit flag keep the back key from opening the exit prompt twice.
 */
using UnityEngine;

public class CInputManager : MonoBehaviour {

    private Vector3 _vDirShoot, _vDirWalk;

    private float _fWidth, _fHeight;

    private bool _bShootingState, _bJump, _bOdin;

    /// <summary>
    /// Seconds left before Escape is honoured; Update counts it down and resetEscapeTime restores
    /// it.
    /// </summary>
    private float _fTimeNoEscape = 0.5f;

    private float _fHor, _fVert, _fFireHor, _fFireVert;

    public GameObject StickVisible;
    private GameObject _stick;
   
    private TouchController _stickComponent;

    private CLevelManager _hLevelManager;

    private bool _bPause;

    private CHud _hHud;

    private MenuShop2 _hShop;

    private bool _bAutoShoot;
	
	private bool _pauseActive;

    private CProfile _hProfile;
    

    // Use this for initialization
    void Start () {
        _bPause = false;
        _hProfile = CProfile.Instance;
        _hLevelManager = CGameManager.instanceLevelManager();
        _fWidth = Screen.width;
        _fHeight = Screen.height;
        _stick = Instantiate(StickVisible) as GameObject;
        _stickComponent = _stick.GetComponent("TouchController") as TouchController;

        // Auto-shoot needs the profile setting, story mode and a difficulty below EXTREME; when
        // it is on, stick 1 has both axes disabled and Update treats merely pressing it as
        // shooting.
        _bAutoShoot = _hProfile.getAutoShoot() && _hProfile.getMode() == CProfile.MODE.MODE_ARCADE && _hProfile.getDifficulty() != (int)CProfile.DIFFICULTY.DIFFICULTY_EXTREME;

        setBlockedRightStick(_bAutoShoot);

        //No activamos nada, ya que así el personaje no se mueve hasta que no toques la zona de interacción de touch
        setActiveLeftJoystick(false);
        setActiveRightJoystick(false);
        

        //-- Inicializamos la dirección de disparo a STILL
        _bShootingState = false;

        // An object named Hud must exist in the scene, since Update calls its exitGame on Escape.
        _hHud = GameObject.Find("Hud").GetComponent<CHud>();

    }
	
	
	// Actualiza el estado según los input pers.
	void Update () {
        _fTimeNoEscape -= Time.deltaTime;
        
		//-- Vaciamos los valores de disparo/user input
		_vDirShoot = new Vector3(0,0,0);
		_vDirWalk = new Vector3(0,0,0);
		
		//-- Por defecto no se está disparando (_bShootingState)
		_bShootingState = false;
        _bJump = false;
        _bOdin = false;
		
		//-- Obtenemos los valores del User Input
		_fHor = CFInput.GetAxis("Horizontal");
		_fVert = CFInput.GetAxis("Vertical");

        // A nonzero axis replaces the zero default; normalising keeps diagonals at unit length,
        // e.g. (1,0,1) becomes about (0.71,0,0.71).
        if (_fHor != 0 || _fVert != 0)
        {
            _vDirWalk = new Vector3(_fHor, 0, _fVert);
            _vDirWalk.Normalize();
        }

        // Shooting is set here while _vDirShoot stays zero unless a fire axis below is nonzero.
        if (_bAutoShoot && _stickComponent.sticks[1].Pressed())
        {
                _bShootingState = true;
        }

        _fFireHor = CFInput.GetAxis("FireHorizontal");
        _fFireVert = CFInput.GetAxis("FireVertical");

		if(_fFireHor != 0 || _fFireVert != 0)
		{
			_vDirShoot = new Vector3(_fFireHor,0,_fFireVert);
			_vDirShoot.Normalize();
			_bShootingState = true;
		}

		//-- Chapuza para probarlo
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S))
		{
			// Only x and z are overwritten, replacing the touch values while any of WASD is held;
			// the result is normalised further down.
			_vDirWalk.x = Input.GetAxis("Horizontal");
			_vDirWalk.z = Input.GetAxis("Vertical");
		}

        if (Input.GetKey(KeyCode.Space))
        {
            _bJump = true;
        }
        

        if (Input.GetKey(KeyCode.C))
        {
            _bOdin = true;
        }


        // Escape is ignored during the cooldown, while the level is paused, or once the exit
        // prompt is open; _pauseActive stays true until setActiveExit(false) clears it.
        if (  Input.GetKeyDown(KeyCode.Escape)   && _fTimeNoEscape <= 0)
        {
            if(_hLevelManager.getState() != CLevelManager.STATES.STATE_PAUSE)
                if (_pauseActive == false)
                {
                    _hHud.exitGame();
					_pauseActive = true;
                }
        }

        // This normalises the raw keyboard values; a zero vector stays zero.
        _vDirWalk.Normalize();

        //joystick
        _fHor = Input.GetAxis("HorizontalPad");
        _fVert = Input.GetAxis("VerticalPad");

        // Gamepad input is read last, so any nonzero pad axis replaces the touch and keyboard
        // direction for this frame.
        if (_fHor != 0 || _fVert != 0)
        {
            _vDirWalk = new Vector3(_fHor, 0, _fVert);
            _vDirWalk.Normalize();
        }

        _fFireHor = Input.GetAxis("FireHorizontalPad");
        _fFireVert = Input.GetAxis("FireVerticalPad");

        if (_fFireHor != 0 || _fFireVert != 0)
        {
            _vDirShoot = new Vector3(_fFireHor, 0, _fFireVert);
            _vDirShoot.Normalize();
            _bShootingState = true;
        }
	}
	
	public void resetEscapeTime()
	{
	     _fTimeNoEscape = 0.5f;
	}

    public float getTimeNoEscape()
    {
        return _fTimeNoEscape;
    }
	
	/// <summary>
	/// While this flag is true, Escape does not call exitGame again.
	/// </summary>
	public void setActiveExit(bool a)
	{
	  _pauseActive = a;
	}
    
    public Vector3 getDirShoot()
    {
        return _vDirShoot;
    }

    public Vector3 getDirWalk()
    {
        return _vDirWalk;
    }

    public bool getShootingState()
    {
        return _bShootingState;
    }

    public void setShootingState(bool state)
    {
        _bShootingState = state;
    }

    public bool getJump()
    {
        return _bJump;
    }

    public bool getOdin()
    {
        return _bOdin;
    }
    
    /// <summary>
    /// The cast requires stick 1 to be a TouchableControl.
    /// </summary>
    public void setActiveRightJoystick(bool bActive)
    {
        if (bActive == false)
        {
            ((TouchableControl)_stickComponent.sticks[1]).Disable();
        }
        else {
            ((TouchableControl)_stickComponent.sticks[1]).Enable();
            
        }
    }

    public void setActiveLeftJoystick(bool bActive)
    {
        if (bActive == false)
        {
             ((TouchableControl)_stickComponent.sticks[0]).Disable();
        }
        else{
            ((TouchableControl)_stickComponent.sticks[0]).Enable();
        }
    }

    /// <summary>
    /// Only the axes are switched off and the control stays enabled, unlike setActiveRightJoystick,
    /// so Pressed() can still report touches.
    /// </summary>
    public void setBlockedRightStick(bool bBlocked)
    {
        if (bBlocked)
        {
            _stickComponent.sticks[1].disableX = true;
            _stickComponent.sticks[1].disableY = true;
        }
        else
        {
            _stickComponent.sticks[1].disableX = false;
            _stickComponent.sticks[1].disableY = false;
        }
    }
}
