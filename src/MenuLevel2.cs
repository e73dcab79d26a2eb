using UnityEngine;

// The level panel of the menu: it plays the chosen world and level in the profile's mode. A story level
// is refused while it is locked or the profile has no lives left. The first time, the tutorial comes first
// and calls tutorialFinish when the player is through it.
public class MenuLevel2 : MonoBehaviour
{
	public tutorial tutorialScript;
	public string[] worldScenes = { "Lvl_Graveyard_0", "Lvl_Forest_0", "Lvl_Castle_0" };
	public string survivalScene = "Lvl_Survival_0";

	[System.NonSerialized] public bool fromLevel;

	public void play(int world, int level)
	{
		CProfile profile = CProfile.Instance;
		if (profile.getMode() != CProfile.MODE.MODE_SURVIVAL)
		{
			if (profile.getUnlockedLevel(world - 1, level - 1, profile.getDifficulty()) == null)
			{
				Debug.Log("Level " + world + "-" + level + " is locked");
				return;
			}
			if (CProfile.getLives() == 0)
			{
				Debug.Log("No lives left");
				return;
			}
		}
		profile.setCurrentWorld(world);
		profile.setCurrentLevel(level);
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
