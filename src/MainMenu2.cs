/*
 * Runs the main menu. Awake fetches the data and sound managers and caps the frame rate at 60.
 * Start finds the Profile object, shows either the level panel or the main panel depending on the
 * static defeatSharkon flag, and starts looping menu music at the profile's music volume. The
 * public helpers scrollAspect and fadePanels fade and shrink scroll items by their distance from a
 * centre x, and cross-fade between two panels behind a black overlay.
 */
using UnityEngine;
using System.Collections;

public class MainMenu2 : MonoBehaviour {

	// Asignar en el editor los paneles de los submenus
	public GameObject MainMenu;
	public GameObject MenuPanel;
	public GameObject MenuCharacters;
	public GameObject MenuLevel;
	public GameObject MenuOptions;
	public GameObject MenuShop;
	public GameObject MenuLevelSurvival;
	public GameObject PanelCartelMenu;
	public GameObject PanelTutorial;
	public GameObject PanelPowerUps;

	private CDataManager _hDataManager;
	private CSoundManager _hSoundManager;
	/// <summary>
	/// Static, so it keeps its value across scene loads; when true, Start opens the level panel
	/// instead of the main panel.
	/// </summary>
	public static bool defeatSharkon = false;

	void Awake() {
		_hDataManager = CDataManager.instance();
		_hSoundManager = CGameManager.instanceSoundManager();
		Application.targetFrameRate = 60;
	}

	CProfile _hProfile;

	// Use this for initialization
	void Start () {
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		if (defeatSharkon) {
			MenuPanel.SetActive(false);
			MenuCharacters.SetActive(false);
			MenuLevel.SetActive(true);
			MenuOptions.SetActive(false);
			MenuShop.SetActive(false);
			MenuLevelSurvival.SetActive(false);
			PanelCartelMenu.SetActive(false);
		}
		else {
			MenuPanel.SetActive(true);
			MenuCharacters.SetActive(false);
			MenuLevel.SetActive(false);
			MenuOptions.SetActive(false);
			MenuShop.SetActive(false);
			MenuLevelSurvival.SetActive(false);
			PanelCartelMenu.SetActive(false);
		}

		Debug.Log ("Volumen MENU : " + _hProfile.getMusicVol ());
		// sonido cancion menu
		StartCoroutine( _hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_MENU,
		                                              transform.position,
		                                              _hProfile.getMusicVol(),
		                                              true) );
	}

	public void scrollAspect (GameObject[] scrollElements, float screenCenterX) {

		float x;
		float dist;
		foreach (GameObject element in scrollElements) {

			x = element.transform.position.x;

			// Distance is in world units. Alpha is computed before clamping and scale after: at
			// 0.1 away an element gets alpha 1.3 and scale 0.9, and at 0.6 away alpha 0.8 with
			// scale capped at 0.6.
			dist = Mathf.Abs(x - screenCenterX);
			TweenAlpha.Begin(element, 0.0f, 1.0f - dist + 0.4f);
			if (dist > 0.4f) dist = 0.4f;

			TweenScale.Begin(element, 0.0f,
			                 new Vector3( 1.0f - dist,1.0f - dist, 1.0f ));
		}

	}

	/// <summary>
	/// Needs a scene object named BackBlack with TweenAlpha and UISprite components; the panels
	/// swap only after the fade-in's duration, while the screen is covered.
	/// </summary>
	public IEnumerator fadePanels( GameObject panelOut, GameObject panelIn) {
		GameObject fade = GameObject.Find ("BackBlack");
		float duration = fade.GetComponent<TweenAlpha>().duration;

		fade.GetComponent<UISprite>().enabled = true;
		fade.GetComponent<TweenAlpha>().enabled = true;
		fade.GetComponent<TweenAlpha>().PlayForward ();
		yield return new WaitForSeconds(duration);
		panelOut.SetActive (false);
		panelIn.SetActive (true);
		fade.GetComponent<TweenAlpha>().PlayReverse ();
		yield return new WaitForSeconds(duration);
		fade.GetComponent<TweenAlpha>().enabled = false;
		fade.GetComponent<UISprite>().enabled = false;
	}
}
