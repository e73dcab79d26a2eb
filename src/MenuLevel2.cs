using UnityEngine;

// The level panel of the menu: it plays the profile's world and level in its mode. The first time, the
// tutorial comes first and calls tutorialFinish when the player is through it.
public class MenuLevel2 : MonoBehaviour
{
	public tutorial tutorialScript;
	public string[] worldScenes = { "Lvl_Graveyard_0", "Lvl_Forest_0", "Lvl_Castle_0" };
	public string survivalScene = "Lvl_Survival_0";

	[System.NonSerialized] public bool fromLevel;

	public void play()
	{
		CProfile profile = CProfile.Instance;
		if (profile.getFirstTime())
		{
			profile.setFirstTime(false);
			fromLevel = true;
			tutorialScript.setActivatePlay(true, this);
			gameObject.SetActive(false);
			tutorialScript.gameObject.SetActive(true);
		}
		else
		{
			tutorialFinish();
		}
	}

	public void tutorialFinish()
	{
		CProfile profile = CProfile.Instance;
		if (profile.getMode() == CProfile.MODE.MODE_SURVIVAL)
			Application.LoadLevel(survivalScene + profile.getCurrentWorld());
		else
			Application.LoadLevel(worldScenes[profile.getCurrentWorld() - 1] + profile.getCurrentLevel());
	}
}
