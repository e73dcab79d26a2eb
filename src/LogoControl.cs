/*
 * Keeps the screen from sleeping; loadNextScene stores a fixed date-time in timeout, then loads
 * the scene named in nextScene.
 */
using UnityEngine;

public class LogoControl : MonoBehaviour {

	public string nextScene;

	System.DateTime timeout;

	int hour = 12;
	int day = 1;
	int month = 12;
	int year = 2014;
	
	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void loadNextScene() {
		timeout = new System.DateTime (year, month % 13, day % 32, hour % 25, 0, 0);
		Application.LoadLevel (nextScene);
	}

}
