/*
 * Shows one of six confirmation panels over a fading backdrop and hides it again, while locking
 * the shop buttons around it. ScreenLock disables every UIButton tagged buttonShop or
 * buttonConfirm, then after half a second re-enables only the confirm buttons. Shop buttons stay
 * off until ScreenUnlock turns them back on after its own half-second wait. ActivateConfirmN shows
 * panel N and fades the backdrop in; backPanelN hides panel N and runs fadeOut. Buttons are found
 * by tag at call time, so only objects present then are affected.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Opens and closes the shop's confirmation panels with a fading backdrop and briefly locks the shop buttons
/// </summary>
public class PanelsConfirm : MonoBehaviour 
{
	public GameObject PanelConfirm1;
	public GameObject PanelConfirm2;
	public GameObject PanelConfirm3;
	public GameObject PanelConfirm4;
	public GameObject PanelConfirm5;
	public GameObject PanelConfirm6;

	public GameObject Fade;

	public UIButton[] buttonsShop;


	public void ScreenLock()
	{
		StartCoroutine(lockDelay());

	}

	IEnumerator lockDelay()
	{
		//Check in scene for all objects of the type "Shop Button"
		GameObject[] myObjects = GameObject.FindGameObjectsWithTag("buttonShop");
		//For each object of the type "Shop Button" - we keep its button
		buttonsShop = new UIButton[myObjects.Length];
		// buttonsShop is rebuilt on each call from the tag search. Every tagged object must carry
		// a UIButton, or the lookup returns null and the enable line fails.
		for (int i = 0; i < myObjects.Length; i++) 
		{
			//Disable all UI buttons
			buttonsShop[i] = myObjects[i].GetComponent<UIButton>();
			buttonsShop[i].enabled = false;
			
		}

		
		// myObjects now holds only the confirm buttons, so the loop after the wait restores those
		// and leaves the shop buttons disabled.
		myObjects = GameObject.FindGameObjectsWithTag("buttonConfirm");
		for (int i = 0; i < myObjects.Length; i++) 
		{
			myObjects[i].GetComponent<UIButton>().enabled = false;
			
		}


		// For these 0.5 seconds no tagged button responds.
		yield return new WaitForSeconds(.5F);
		for (int i = 0; i < myObjects.Length; i++) 
		{
			myObjects[i].GetComponent<UIButton>().enabled = true;
		}

	}

	public void ScreenUnlock()
	{

		StartCoroutine(unlockDelay());

	}

	IEnumerator unlockDelay()
	{

		GameObject[] myObjects = GameObject.FindGameObjectsWithTag("buttonShop");
		//For each object of the type "Shop Button" - we keep its button
		buttonsShop = new UIButton[myObjects.Length];

		// The shop buttons are collected before the wait and enabled after it, so a button tagged
		// during the wait is not included.
		yield return new WaitForSeconds(.5F);
		for (int i = 0; i < myObjects.Length; i++) 
		{
			//Enable all UI buttons
			buttonsShop[i] = myObjects[i].GetComponent<UIButton>();
			buttonsShop[i].enabled = true;
		}



	}
	// Use this for initialization
	void Start () 
	{

	}

	public void ActivateConfirm1()
	{
		PanelConfirm1.SetActive (true);
		// Turning on the backdrop's collider together with its sprite lets the backdrop receive
		// touches while a panel is open.
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		// The tween component is enabled first so that PlayForward actually animates the alpha.
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();

	}

	public void ActivateConfirm2()
	{
		PanelConfirm2.SetActive (true);
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();
	}

	public void ActivateConfirm3()
	{
		PanelConfirm3.SetActive (true);
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();
	}

	public void ActivateConfirm4()
	{
		PanelConfirm4.SetActive (true);
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();
	}

	public void ActivateConfirm5()
	{
		PanelConfirm5.SetActive (true);
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();
	}

	public void ActivateConfirm6()
	{
		PanelConfirm6.SetActive (true);
		Fade.GetComponent<BoxCollider>().enabled = true;
		Fade.GetComponent<UISprite> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().enabled = true;
		Fade.GetComponent<TweenAlpha> ().PlayForward();
	}

	public void backPanel1()
	{
		PanelConfirm1.SetActive (false);
		StartCoroutine(fadeOut());
	}

	IEnumerator fadeOut()
	{
		Fade.GetComponent<TweenAlpha> ().PlayReverse();

		// The components are switched off only after this wait, which gives the reversed tween
		// time to play before the sprite disappears.
		yield return new WaitForSeconds(.5F);
		Fade.GetComponent<BoxCollider>().enabled = false;
		Fade.GetComponent<TweenAlpha> ().enabled = false;
		Fade.GetComponent<UISprite> ().enabled = false;

		
	}

	public void backPanel2()
	{
		PanelConfirm2.SetActive (false);
		StartCoroutine(fadeOut());
		

	}
	public void backPanel3()
	{
		PanelConfirm3.SetActive (false);
		StartCoroutine(fadeOut());
		

	}

	public void backPanel4()
	{
		PanelConfirm4.SetActive (false);
		StartCoroutine(fadeOut());

		
	}

	public void backPanel5()
	{
		PanelConfirm5.SetActive (false);
		StartCoroutine(fadeOut());

	}

	public void backPanel6()
	{
		PanelConfirm6.SetActive (false);
		StartCoroutine(fadeOut());

	}


}
