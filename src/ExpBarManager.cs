/*
 * Refreshes the level label and experience bar for the hero type the profile reports, about four
 * times a second. Update starts UpdateProgress only when Bupdate is set. The coroutine clears
 * Bupdate until its 0.25 s wait ends, so only one refresh is in flight at a time; OnDisable sets it again,
 * since hiding the panel stops that wait.
 */
using UnityEngine;
using System.Collections;

public class ExpBarManager : MonoBehaviour 
{
	public UILabel LabelLevel;
	public UIProgressBar ProgressBarExperience;

    /// <summary>
    /// Gate: true means no refresh coroutine is currently waiting.
    /// </summary>
    private bool Bupdate;

    CProfile _hProfile;

    void Start()
    {
        _hProfile = CProfile.Instance;
        Bupdate = true;
    }

    void OnDisable() { Bupdate = true; }
	
	// Update is called once per frame
	void Update () 
    {
        if (Bupdate)
        {
            StartCoroutine(UpdateProgress());
        }
	}

    IEnumerator UpdateProgress()
    {
        Bupdate = false;
        ProgressBarExperience.value = _hProfile.getExpPerCentHero((int)(_hProfile.getType()));
		LabelLevel.text = "LVL " + _hProfile.getLevelHero((int)(_hProfile.getType())).ToString();
		yield return new WaitForSeconds(0.25f);
        Bupdate = true;
    }

    /// <summary>
    /// Endless variant of the same refresh; once started it repeats every 0.25 s until stopped or
    /// its object is deactivated or destroyed.
    /// </summary>
    IEnumerator UpdateProgressBar()
    {
        while(true)
        {
            ProgressBarExperience.value = _hProfile.getExpPerCentHero((int)(_hProfile.getType()));
			LabelLevel.text = "LVL " +  _hProfile.getLevelHero((int)(_hProfile.getType())).ToString();
            yield return new WaitForSeconds(0.25f);
        }
    }
}
