/*
 * Pauses or resumes all trap types and the ghost tree enemy together by writing their static pause
 * flags. The jaw, bear and spike traps pick up the change on their own next Update.
 */
using UnityEngine;

public class CTrapManager : MonoBehaviour 
{
	public CTrapManager() : base()
    {
    }

    #region INIT
    void Start()
    {
    }
    #endregion

    #region UPDATE
    void Update() 
    {
    }
    #endregion

    #region PAUSE/RESUME
    public void pause()
    {
        CTrapJaw.bPause = true;
        CTrapArm.bPause = true;
        CTrapBear.bPause = true;
        CTrapSpike.bPause = true;
        CEnemyGhostTreeNew.bPause = true;
    }

    public void resume()
    {
        CTrapJaw.bPause = false;
        CTrapArm.bPause = false;
        CTrapBear.bPause = false;
        CTrapSpike.bPause = false;
        CEnemyGhostTreeNew.bPause = false;
    }
    #endregion
}
