/*
 * Shows a level-up panel for one of two characters. Each activate method stores an id (1 or 2),
 * opens the panel and swaps the portrait sprite at that image's own size. buttonMore and
 * buttonLess step a counter in labelBuyLevel, where buttonLess stops once the counter's text
 * equals labelCurrentLevel's text, and exitPanelCharacter hides the panel.
 */
using UnityEngine;

public class LevelCharacters : MonoBehaviour {

	private int idPlayer;

	public UISprite spriteCharacter;

	public GameObject panelLevelCharacters;

	public UILabel labelBuyLevel;
	public UILabel labelCurrentLevel;
	public UILabel labelNextLevel;
	
	private int ilabelBuy = 1;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void activatePanelUriel(){

		idPlayer = 1;

		panelLevelCharacters.SetActive (true);
		spriteCharacter.spriteName = "select_uriel_blue";
		spriteCharacter.width = 256;
		spriteCharacter.height = 330;
	
	}

	public void activatePanelLyda(){

		idPlayer = 2;

		panelLevelCharacters.SetActive (true);
		spriteCharacter.spriteName = "select_lyda_blue";
		spriteCharacter.width = 217;
		spriteCharacter.height = 346;
	}

	public void buttonMore(){
		ilabelBuy++;
		labelBuyLevel.text = ilabelBuy.ToString ();
	}
	
	public void buttonLess(){
		if (labelCurrentLevel.text != ilabelBuy.ToString ()) {
			ilabelBuy--;
			labelBuyLevel.text = ilabelBuy.ToString ();
		}
	}

	public void exitPanelCharacter(){

		panelLevelCharacters.SetActive (false);

	}
}
