/*
 * Spawns the HUD prefab under the UI camera that renders the prefab's layer, or under that
 * camera's UIAnchor. It resets the copy's local transform and points its UnitHUD at this object.
 * If no camera is found it only logs a warning.
 */
using UnityEngine;

/// <summary>
/// Example script showing how one object (in this case a unit) can create another object as its HUD,
/// parent it under the UI, and then destroy itself once the HUD is set up.
/// </summary>

[AddComponentMenu("NGUI/Examples/Add Unit HUD")]
public class AddUnitHUD : MonoBehaviour
{
	public GameObject prefab;

	/// <summary>
	/// Runs once: whatever the outcome, the component removes itself at the end while its
	/// GameObject stays.
	/// </summary>
	void Start ()
	{
		// If a prefab has been specified
		if (prefab != null)
		{
			// Find the right camera for the the trget object
			UICamera cam = UICamera.FindCameraForLayer(prefab.layer);

			if (cam != null)
			{
				// Get the camera's game object
				GameObject go = cam.gameObject;

				// HUDs MUST be riparented to an existing UI anchor, or a panel (which can also serve as an anchor).
				UIAnchor ac = go.GetComponent<UIAnchor>();
				if (ac != null) go = ac.gameObject;

				// Instantiate the new HUD
				GameObject clone = Instantiate(prefab) as GameObject;

				// Parent the HUD game object to the specified object and adjust its scale
				Transform t = clone.transform;
				t.parent = go.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;

				// Find the HUD controller script
				UnitHUD hud = clone.GetComponent<UnitHUD>();

				// Set the target of the HUD script
				if (hud != null) hud.target = transform;
			}
			else Debug.LogWarning("No camera found for layer " +
				LayerMask.LayerToName(prefab.layer), gameObject);
		}

		// This script is no longer needed
		Destroy(this);
	}
}
