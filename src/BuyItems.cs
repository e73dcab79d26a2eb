/*
 * Drives the power-up purchase panel. Each powerUpNN method opens the shared panel, records a 1–12
 * item index, swaps the item sprite to a named image at fixed pixel dimensions, and fills the name
 * and description labels in the language the profile reports. buttonMore and buttonLess step a
 * quantity counter shown in labelBuyItem, with the lower limit taken from the text of
 * labelCurrentLevel, and exitPanelItems hides the panel again. The profile reference is set in
 * Awake, so every powerUp method depends on Awake having run first.
 */
using UnityEngine;

public class BuyItems : MonoBehaviour {

	/// <summary>
	/// Index of the item last opened, from 1 to 12 in the order of the powerUp methods; each opener
	/// overwrites it.
	/// </summary>
	private int iBuyItem;

	/// <summary>
	/// One image shared by every item; its width and height are set per item because the images
	/// differ in size.
	/// </summary>
	public UISprite spriteItem;

	public UILabel labelItemName;

	public UILabel labelItemDescription;

	public GameObject panelBuyItems;

	public UILabel labelBuyItem;
	public UILabel labelCurrentLevel;
	public UILabel labelNextLevel;

	/// <summary>
	/// Quantity shown in labelBuyItem, starting at 1; the item openers do not reset it, so it
	/// carries over when another item is opened.
	/// </summary>
	private int ilabelBuy = 1;

	/// <summary>
	/// Read by every opener to choose the label language.
	/// </summary>
	private CProfile goProfile;

	// Use this for initialization
	void Awake () {
		// Looks up the scene object named Profile; if none exists, GetComponent is called on null
		// and throws, so that object must be in the scene before this component wakes.
		goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opens the panel for item 1. The switch covers only English and Spanish; for any other
	/// language the name and description labels keep whatever text the previously opened item left.
	/// </summary>
	public void powerUp01(){

		panelBuyItems.SetActive (true);

		iBuyItem = 1;
		spriteItem.spriteName = "thunder";
		spriteItem.width = 65;
		spriteItem.height = 118;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "THUNDER";
			labelItemDescription.text = "DESTROY ALL ENEMIES";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "RAYO";
			labelItemDescription.text = "ELIMINA A TODOS LOS ENEMIGOS";
			break;
		}
		
	}

	public void powerUp02(){

		panelBuyItems.SetActive (true);

		iBuyItem = 2;
		spriteItem.spriteName = "bomb";
		spriteItem.width = 67;
		spriteItem.height = 100;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "BOMBS";
			labelItemDescription.text = "YOU LEAVE A TRAIL OF BOMBS BEHIND YOU";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "BOMBAS";
			labelItemDescription.text = "VAS DEJANDO UN RASTRO DE BOMBAS DETRAS DE TI";
			break;
		}
		
	}

	public void powerUp03(){

		panelBuyItems.SetActive (true);

		iBuyItem = 3;
		spriteItem.spriteName = "clock";
		spriteItem.width = 72;
		spriteItem.height = 102;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "HOURGLASS";
			labelItemDescription.text = "ADD +20 SECONDS TO THE TIMER";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "RELOJ";
			labelItemDescription.text = "RELOJ + 20 SEGUNDOS";
			break;
		}

	}

	public void powerUp04(){

		panelBuyItems.SetActive (true);

		iBuyItem = 4;
		spriteItem.spriteName = "boot";
		spriteItem.width = 93;
		spriteItem.height = 76;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "BOOTS";
			labelItemDescription.text = "MOVEMENT SPEED BOOST";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "BOTAS";
			labelItemDescription.text = "BOTAS PARA AUMENTAR LA VELOCIDAD";
			break;
		}

	}

	public void powerUp05(){

		panelBuyItems.SetActive (true);

		iBuyItem = 5;
		spriteItem.spriteName = "heart";
		spriteItem.width = 72;
		spriteItem.height = 64;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "HEART";
			labelItemDescription.text = "FULLY HEALS YOUR CHARACTER";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "CORAZON";
			labelItemDescription.text = "CURA TU PERSONAJE POR COMPLETO";
			break;
		}

	}

	public void powerUp06(){

		panelBuyItems.SetActive (true);
		
		iBuyItem = 6;
		spriteItem.spriteName = "flute";
		spriteItem.width = 73;
		spriteItem.height = 65;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "FLUTE";
			labelItemDescription.text = "TURNS ALL ENEMIES INTO CRYSTALS";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "FLAUTA";
			labelItemDescription.text = "CONVIERTE A TODOS LOS ENEMIGOS EN CRISTALES";
			break;
		}
	}

	public void powerUp07(){
		
		panelBuyItems.SetActive (true);

		iBuyItem = 7;
		// Items 7 and 8 use different sprites at the same 67 by 77 size, as do items 11 and 12 at
		// 72 by 74.
		spriteItem.spriteName = "growdown";
		spriteItem.width = 67;
		spriteItem.height = 77;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "RED MUSHROOM";
			labelItemDescription.text = "MAKES THE CHARACTER SMALLER";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "SETA ROJA";
			labelItemDescription.text = "SETA QUE REDUCE AL JUGADOR";
			break;
		}
	}

	public void powerUp08(){
		
		panelBuyItems.SetActive (true);

		iBuyItem = 8;
		spriteItem.spriteName = "growup";
		spriteItem.width = 67;
		spriteItem.height = 77;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "BLUE MUSHROOM";
			labelItemDescription.text = "MAKES THE CHARACTER BIGGER";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "SETA AZUL";
			labelItemDescription.text = "SETA QUE AGRANDA AL JUGADOR";
			break;
		}
	}

	public void powerUp09(){

		panelBuyItems.SetActive (true);

		iBuyItem = 9;
		spriteItem.spriteName = "ham";
		spriteItem.width = 73;
		spriteItem.height = 66;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "MEAT";
			labelItemDescription.text = "PIECE OF MEAT THAT DISTRACTS THE ENEMIES";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "JAMON";
			labelItemDescription.text = "JAMON PARA DESPISTAR A LOS ENEMIGOS";
			break;
		}
		
	}
	
	public void powerUp10(){
		
		panelBuyItems.SetActive (true);
		
		iBuyItem = 10;
		spriteItem.spriteName = "potion";
		spriteItem.width = 66;
		spriteItem.height = 103;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "INVISIBLE POTION";
			labelItemDescription.text = "MAKES YOU INVISIBLE";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "POCION INVISIBLE";
			labelItemDescription.text = "POCION DE INVISIBILIDAD";
			break;
		}
	}
	
	public void powerUp11(){
		
		panelBuyItems.SetActive (true);
		
		iBuyItem = 11;
		spriteItem.spriteName = "runefire";
		spriteItem.width = 72;
		spriteItem.height = 74;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "FIRE RUNE";
			labelItemDescription.text = "BURN ALL ENEMIES";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "RUNA DE FUEGO";
			labelItemDescription.text = "QUEMA A TODOS LOS ENEMIGOS";
			break;
		}
	}
	
	public void powerUp12(){

		panelBuyItems.SetActive (true);
		
		iBuyItem = 12;
		spriteItem.spriteName = "runeice";
		spriteItem.width = 72;
		spriteItem.height = 74;
		switch(goProfile.getLanguage()){
		case CProfile.LANGUAGE.LANGUAGE_ENGLISH:
			labelItemName.text = "FROST RUNE";
			labelItemDescription.text = "FREEZES ALL ENEMIES";
			break;
		case CProfile.LANGUAGE.LANGUAGE_SPANISH:
			labelItemName.text = "RUNA DE HIELO";
			labelItemDescription.text = "CONGELA A TODOS LOS ENEMIGOS";
			break;
		}
	}

	/// <summary>
	/// Raises the quantity by one with no upper limit and refreshes the label from the counter.
	/// </summary>
	public void buttonMore(){
		ilabelBuy++;
		labelBuyItem.text = ilabelBuy.ToString();
	}

	/// <summary>
	/// Lowers the quantity unless it already equals the current level. The check compares text:
	/// with labelCurrentLevel showing 3 and the counter at 5, presses give 4, then 3, then nothing;
	/// if the label holds text the counter never matches, each press keeps decrementing, past zero
	/// included.
	/// </summary>
	public void buttonLess(){
		if (labelCurrentLevel.text != ilabelBuy.ToString ()) {
			ilabelBuy--;
			labelBuyItem.text = ilabelBuy.ToString ();
		}
	}

	/// <summary>
	/// Only hides the panel; the counter keeps its value for the next opening.
	/// </summary>
	public void exitPanelItems(){

		panelBuyItems.SetActive (false);

	}
}
