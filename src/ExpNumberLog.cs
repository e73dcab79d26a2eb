/*
 * Shows a "+N EXP" label floating above a target for one second. addExp sets the text and
 * activates the object, and Update hides it again after a second. Once Init has supplied the
 * target, LateUpdate projects a point 5 units above the target. The projection goes from the game
 * camera into the UI camera, and child widgets are hidden while that point is off-screen.
 */
using UnityEngine;

public class ExpNumberLog : MonoBehaviour 
{
	UILabel expLabel;
	float timeAppear;
	bool appear = false;
	public GameObject target;
	// Target's Transform component
	Transform mTrans;
	
	// World position of the target
	Vector3 mPos;

	Camera mGameCam;
	Camera mUICam;

	bool mVisible = true;

	bool _bInit = false;

	void Awake () {
		expLabel = GetComponent<UILabel>();
		_bInit = false;

		// Starts hidden, so Start first runs when addExp activates it; target must be set by then.
		gameObject.SetActive(false);
	}

	void Start () {
		// Cache the transform
		mTrans = transform;
		// Find the cameras
		mGameCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
		mUICam = NGUITools.FindCameraForLayer(gameObject.layer);
	}
	
	public void Init(GameObject go)
	{
		target = go;
		gameObject.SetActive(false);
        _bInit = true;
	}

	// Update is called once per frame
	void Update () 
	{
		// Each addExp resets timeAppear, so repeated gains keep the label up one second past the
		// last one.
		if(appear && Time.time>timeAppear+1)
		{
			appear = false;
			gameObject.SetActive(false);
		}
	}

	public void addExp(int exp)
	{
		// Zero gains are ignored. Example: exp 25 shows "+25EXP".
		if(exp != 0)
		{
			timeAppear = Time.time;
			appear = true;
			string exp_number = exp.ToString();
			expLabel.text = "+"+exp_number + "EXP";
   
			gameObject.SetActive(true);
		}
	}

	void LateUpdate ()
	{
		if (_bInit)
		{	
			mPos = mGameCam.WorldToViewportPoint(target.transform.position + new Vector3(0f, 5f, 0f));
			// On-screen means in front of the camera (z > 0) and strictly inside the 0–1 viewport
			// on both axes.
			bool visible = mPos.z > 0f && mPos.x > 0f && mPos.x < 1f && mPos.y > 0f && mPos.y < 1f;
			
			if (mVisible != visible)
			{
				mVisible = visible;
				UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
				// Widgets are toggled only when visibility changes, not every frame.
				foreach (UIWidget w in widgets) w.enabled = mVisible;
			}
			
			if (mVisible)
			{
				mPos = mUICam.ViewportToWorldPoint(mPos);
				// Flatten onto the UI plane after converting to UI world space.
				mPos.z = 0f;
				mTrans.position = mPos;
            }
		}
	}
}
