using UnityEngine;

/// <summary>
/// Used in the Menu scene to set the game to arcade mode
/// </summary>
public class MenuStarter : MonoBehaviour {
	public CProfile profile; // profile of the player

	// Use this for initialization
	void Start () 
	{
		if (profile != null)
			profile.setMode (CProfile.MODE.MODE_ARCADE); // set game mode
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
