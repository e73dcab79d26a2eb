/*
 * Saves a screenshot each time ScreenshotKey is pressed, at ResolutionMultiplier times the screen
 * size.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour
{
	private int	Count;
	public int	ResolutionMultiplier = 2;
	public KeyCode	ScreenshotKey = KeyCode.P;
	
	void Start ()
	{
		Count = 0;	
	}
	
	void Update ()
	{
		if ( Input.GetKeyDown(ScreenshotKey) )
		{
			// Names run Screenshot00.png, Screenshot01.png and so on, restarting at 00 whenever
			// Start runs.
			Application.CaptureScreenshot("Screenshot" + Count.ToString("00") + ".png", ResolutionMultiplier);
			
			Count++;	
		}
	}
}
