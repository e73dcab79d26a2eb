/*
 * Shifts a visible stick sprite so that its offset follows the walk or shoot direction from the
 * input manager; the game object's name decides which one.
 */
using UnityEngine;

public class CMoveStick : MonoBehaviour {

    private CInputManager _inputManager;
    private Vector3 _vDirection;
    public float _fPrecision = 0.1f;
    private bool _bTouch;
    private Vector3 _vDirFinal;
    
	// Use this for initialization
	void Start () {
        _bTouch = false;
        _inputManager = CGameManager.instanceInputManager();
        _vDirection = Vector3.zero;
	}

    // Update is called once per frame
    void Update() { 
        
        // Objects with any other name keep a zero direction and never move.
        if (name == "SpriteStickleft")
        {
            _vDirection = _inputManager.getDirWalk();
        }
        else if(name == "SpriteStickright") 
        {
            _vDirection = _inputManager.getDirShoot();
        }

        if (_vDirection != _vDirFinal)
        {
            // The step is the current direction minus the previous one: going from (0,0,0) to
            // (1,0,0) with precision 0.1 moves x by 0.1, and returning to zero moves it back; z
            // drives the screen y.
            _vDirFinal = _vDirFinal - _vDirection;
            _vDirFinal = _vDirFinal* -1;
            transform.Translate(_vDirFinal.x * _fPrecision, _vDirFinal.z * _fPrecision, 0);
            _vDirFinal = _vDirection;
        }
        
    }
    

}
public class Boundary {
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}
