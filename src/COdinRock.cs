/*
 * A destructible rock with a life counter that registers itself with the level manager and
 * explodes when its life runs out. Damage moves it from normal to collapse, and entering collapse
 * plays the explosion particles. The next unpaused Update turns collapse into destroyed, which
 * deactivates the object until reset reactivates it. A static pause flag is shared by every rock,
 * and each rock copies it into its own flag in Update.
 */
using UnityEngine;

public class COdinRock : MonoBehaviour
{
    /// <summary>
    /// Global pause request read by every instance; _bPause records the pause state each instance
    /// has applied.
    /// </summary>
    public static bool bPause = false;

    public int iMaxLife = 1;
    private int _iCurrentLife;
    private bool _bPause = false;

    public GameObject goParticleExplosion;
    public enum STATE
    {
        STATE_NORMAL,
        STATE_COLLAPSE,
        STATE_DESTROYED,
        STATE_MAX
    };
    private STATE _state;

    private CLevelManager _hLevelManager;

    //---------- Functions ----------

    void Awake()
    {
        _hLevelManager = CGameManager.instanceLevelManager();

        if (goParticleExplosion)
        {
            // Replaces the prefab reference with a new instance, so each rock owns its own
            // explosion object, kept inactive until needed.
            goParticleExplosion = (GameObject)GameObject.Instantiate(goParticleExplosion);
            goParticleExplosion.SetActive(false);
        }
    }

    void Start()
    {
        // Uses the level manager fetched in Awake, which Unity runs before Start.
        _hLevelManager.registerOdinRock(this.gameObject);
        _iCurrentLife = iMaxLife;
    }
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void reset() {
        _state = STATE.STATE_NORMAL;
        _iCurrentLife = iMaxLife;
		this.gameObject.SetActive(true);
		if (goParticleExplosion)
		{
			CUtil.stopParticles(goParticleExplosion, false);
		}
    }
	
    //  Update is called once per frame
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
        if (_bPause)
        {
            return;
        }
        switch (_state)
        {
        case STATE.STATE_NORMAL:
            break;
        case STATE.STATE_COLLAPSE:
            // Collapse lasts one frame: the explosion starts in setState, and the rock is hidden
            // on the following Update.
            setState(STATE.STATE_DESTROYED);
            break;
        case STATE.STATE_DESTROYED:
            break;
        }
    }

    /// <summary>
    /// Passes the amount straight to addLife, so damage must be given as a negative number; for
    /// example, -1 on a rock with 1 life collapses it.
    /// </summary>
    public bool onDamage(int iDamage, GameObject goOther = null)
    {
        return addLife(iDamage);
    }

    public bool addLife(int iLife)
    {
        // A rock already at zero or below ignores further changes, so only the call that first
        // drops life to zero returns true.
        if (_iCurrentLife <= 0)
        {
            return false;
        }
        _iCurrentLife += iLife;
        if (_iCurrentLife <= 0f)
        {
            setState(STATE.STATE_COLLAPSE);
            return true;
        }
        return false;
    }

    public void setState(STATE state)
    {
        _state = state;
        switch (state)
        {
        case STATE.STATE_NORMAL:
            break;
        case STATE.STATE_COLLAPSE:
            if (goParticleExplosion)
            {
                CUtil.playParticles(goParticleExplosion, this.transform.position);
            }
            break;
        case STATE.STATE_DESTROYED:
            // Once the object is inactive, Unity stops calling its Update, so the rock stays
            // destroyed until reset reactivates it.
            this.gameObject.SetActive(false);
            break;
        }
    }

    public bool isDestroyed()
    {
        return (_state == STATE.STATE_DESTROYED);
    }

    private void _pause()
    {
        _bPause = true;
    }

    private void _resume()
    {
        _bPause = false;
    }
}
