/*
 * A floating enemy health bar. Init binds the enemy, fills the bar and hides it. Damage shows the
 * bar with the given fraction, colours it by band and stamps the time. One second later, Update
 * starts a fade that lowers alpha by 0.2 every 0.1 s until the bar hides; new damage stops the
 * fade. LateUpdate keeps the bar 5 units above the enemy in UI space, hiding its widgets
 * off-screen.
 */
using UnityEngine;
using System.Collections;

public class LifeBarManager : MonoBehaviour 
{
	UISprite colorBar;
	UIScrollBar lifeBar;
	float timeDmg;
	bool dmg = false;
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
		lifeBar = GetComponent<UIScrollBar>();
		colorBar = transform.FindChild("Color").GetComponent<UISprite>();
		if(colorBar == null)
			Debug.Log("colorbarnull");
		if(lifeBar == null)
			Debug.Log("lifeBarnull");
		_bInit = false;
	}

	void Start () {
		// Cache the transform
		mTrans = transform;
		// Find the cameras
		mGameCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
		mUICam = NGUITools.FindCameraForLayer(gameObject.layer);

		lifeBar.value = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(dmg && Time.time>timeDmg+1)
		{
			// Clearing dmg here lets a later Damage call stop the fade chain.
			StartCoroutine(BarDisapear(0.1f));
			dmg = false;
		}
	}

	public void Damage(float life)
	{	
		timeDmg = Time.time;
		dmg = true;

        gameObject.SetActive(true);
		colorBar.alpha = 1;
		// life is a 0–1 fraction used directly as the bar size.
		lifeBar.barSize = life;

		// Colour bands. Example: 0.8 gives green, 0.5 yellow and 0.2 red; 0 or below gives black
		// and hides the bar.
		if(life>0.65f)
		{
			colorBar.color = Color.green;
		}
		else if(life > 0.35f)
		{
			colorBar.color = Color.yellow;
		}
		else if(life <= 0) 
		{
			colorBar.color = Color.black;
            gameObject.SetActive(false);
        }
		else
		{
			colorBar.color =Color.red;
		}
	}
	IEnumerator BarDisapear(float wait)
	{
		yield return new WaitForSeconds(wait);
		if(dmg)
			yield break;
		// Roughly five steps take alpha from 1 to 0, about half a second.
		colorBar.alpha = colorBar.alpha - 0.2f;

		if(colorBar.alpha<=0)
		{
            gameObject.SetActive(false);
        }
		else if(!dmg)
		{
			// Chains itself while no new damage has arrived; Damage resets alpha to 1.
			StartCoroutine(BarDisapear(wait));
		}

	}


	public void Init(GameObject enemy)
	{
		target = enemy;
		lifeBar.barSize = 1;
		// Enables the positioning in LateUpdate.
		_bInit = true;
        gameObject.SetActive(false);
	}
	void LateUpdate ()
	{
		if (_bInit)
		{	
			mPos = mGameCam.WorldToViewportPoint(target.transform.position + new Vector3(0f, 5f, 0f));
			// Same on-screen test as the experience label: in front of the camera and inside the
			// viewport.
			bool visible = mPos.z > 0f && mPos.x > 0f && mPos.x < 1f && mPos.y > 0f && mPos.y < 1f;
			
			if (mVisible != visible)
			{
				mVisible = visible;
				UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
				foreach (UIWidget w in widgets) w.enabled = mVisible;
			}
			
			if (mVisible)
			{
				mPos = mUICam.ViewportToWorldPoint(mPos);
				mPos.z = 0f;
				mTrans.position = mPos;
            }
		}
	}
}
