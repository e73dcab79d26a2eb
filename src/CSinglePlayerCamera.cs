/*
 * Keeps the camera at target position plus vFollowDir × fDistance. With the defaults and a target
 * at the origin, that is (0, 13, -11.7).
 */
using UnityEngine;

public class CSinglePlayerCamera : MonoBehaviour {
	public float smooth;
	public Vector3 vFollowDir = new Vector3(0,1.0f,-0.9f);
	public float fDistance = 13;
	private GameObject _goTarget;
	private float _fCameraSpeed;
	private Vector3 velocity = Vector3.one;
	private GameObject goDecorations;

	// Use this for initialization
	void Start () {
		_goTarget = null;
		_fCameraSpeed = 10;
	}


	void Update ()
	{
		// Stays idle until setTarget supplies a target.
		if (!_goTarget)
			return;
		RaycastHit hit;

		Vector3 vFollow = _goTarget.transform.position;
		Vector3 vPosCamera = new Vector3(vFollow.x + vFollowDir.x * fDistance, vFollow.y + vFollowDir.y * fDistance, vFollow.z + vFollowDir.z * fDistance);
		
		Vector3 distance = _goTarget.transform.position - transform.position;
		distance.Normalize();
		
		float camY = transform.position.y;
		
		// SmoothDamp keeps its running speed in velocity between frames, and smooth sets roughly
		// how long the catch-up takes.
		transform.position = Vector3.SmoothDamp(transform.position, vPosCamera, ref velocity, smooth);
		// Restores the previous height, so only X and Z follow the target, and Y changes only
		// through setTarget.
		transform.position = new Vector3(transform.position.x, camY, transform.position.z);
	}

	/// <summary>
	/// Places the camera at the offset at once and aims it at the target, with no smoothing.
	/// </summary>
	public void setTarget(GameObject goTarget)
	{
		_goTarget = goTarget;
		Vector3 vFollow = _goTarget.transform.position;
		
		Vector3 vPosCamera = new Vector3(vFollow.x + vFollowDir.x * fDistance, vFollow.y + vFollowDir.y * fDistance, vFollow.z + vFollowDir.z * fDistance);
		
		transform.position = vPosCamera;
		
		transform.LookAt (vFollow);
	}

	public GameObject getTarget()
	{
		return _goTarget;
	}
}
