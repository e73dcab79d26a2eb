/*
 * Moves a hero that enters this trigger to the linked goal teleport. The goal is disabled before
 * the move, so a hero arriving inside its trigger is not sent straight back. The goal re-enables
 * itself when the hero leaves it. Particle playback follows the enabled flag, and pause and resume
 * act only on those particles.
 */
using UnityEngine;

public class CTeleport : MonoBehaviour
{
    //---------- Members ----------
    public CTeleport hGoal;

    private bool _bEnabled;

    //Pause bools
    bool _bPause;

    //---------- Functions ----------

    #region Unity
    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
        _bEnabled = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    //  OnTriggerEnter:
    //--------------------------------
    void OnTriggerEnter(Collider collider)
    {
        CHero hHero = collider.GetComponent<CHero>();

        // Colliders without CHero are ignored, because GetComponent returns null for them.
        if (_bEnabled && hHero)
        {
            // Disabled before the hero moves, so the goal's own OnTriggerEnter sees it as
            // disabled.
            hGoal.setEnabled(false);
            hHero.transform.position = hGoal.transform.position;
        }
    }

    //  OnTriggerExit:
    //--------------------------------
    void OnTriggerExit(Collider collider)
    {
        CHero hHero = collider.GetComponent<CHero>();

        // Only a disabled teleport, meaning one the hero just arrived at, re-enables when the hero
        // exits.
        if (!_bEnabled && hHero)
        {
            setEnabled(true);
        }
    }
    #endregion Unity

    #region setEnabled
    //  setEnabled:
    //--------------------------------
    public void setEnabled(bool bEnabled)
    {
        _bEnabled = bEnabled;
        if (_bEnabled)
        {
            CUtil.playParticles(this.gameObject, this.transform.position);
        }
        else
        {
            CUtil.stopParticles(this.gameObject,true);
        }
    }
    #endregion

    #region pause and resume
    //  pause:
    //--------------------------------
    public void pause()
    {
        CUtil.pauseParticles(this.gameObject);
        _bPause = true;
    }

    //  resume:
    //--------------------------------
    public void resume()
    {
        CUtil.resumeParticles(this.gameObject);
        _bPause = false;
    }
    #endregion
}
