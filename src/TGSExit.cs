/*
 * Quits the application on any touch or an Escape key press.
 */
using UnityEngine;

public class TGSExit : MonoBehaviour 
{
	void Update()
	{
		if (Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
