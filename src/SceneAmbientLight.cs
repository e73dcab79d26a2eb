/*
 * Stores an inspector-set ambient color, mid-grey by default, and an intensity.
 */
using UnityEngine;

public class SceneAmbientLight : MonoBehaviour 
{
	// Serialize IN
	// ---------
	public Color32 AmbientColor = new Color32(128, 128, 128, 255);
	public float Intensity = 1.0f;
}
