/*
 * Hero level shop for two heroes, index 0 and index 1; the second hero can be locked. refreshPanel
 * updates both level labels and the second hero's locked or bought look, and Update calls it again
 * whenever that unlock state changes. The popUp methods pick a hero and open a popup where plus
 * and minus set how many levels to buy. refreshPopup recomputes level, life, experience and price
 * for that amount, and buyLevel charges for it and applies it.
 */
using UnityEngine;

public class SlotsBuyLevel : MonoBehaviour {
	
	public GameObject panelUpgradeLevelUp;
	
	private CProfile _hProfile;
	public MenuShop2 menushop2;
	private CSoundManager _soundManager;

	private int currentLevel, nextLevel;
	private int currentLife, nextLife;
	private int currentPrice, price;
	private int currentExp;
	
	private int currentBuyQuantity;
	
	public UISprite lydaSprite;
	public GameObject lydaBuy, lydaLevel;
	
	public UILabel levelUriel, levelLyda;
	
	private UnityEngine.Color32 priceColor;
	
	public UILabel popUpCurrentLevel, popUpNextLevel;
	public UILabel popUpCurrentLife, popUpNextLife;
	public UILabel popUpPrice, popUpCurrentExp;
	public UISprite popUpSprite;
	public UILabel popUpCurrentBuyQuantity;
	
	/// <summary>
	/// Unlock state of hero 1 as last drawn by refreshPanel; Update compares the profile against it
	/// so it redraws only on a change.
	/// </summary>
	private bool lydabought;
	private CProfile.CHARACTERS typeHero;
	
	void Awake()
	{
		_hProfile = CProfile.Instance;
		_soundManager = CGameManager.instanceSoundManager();
	}

	/// <summary>
	/// Redraws each time the panel is shown, so the labels reflect the profile at that moment.
	/// </summary>
	void OnEnable()
	{
		refreshPanel();
	}

	void Start () 
	{
		// Cached before any popup opens, so refreshPopup can restore the normal colour after
		// showing red.
		priceColor = popUpPrice.color;
	}

	private void refreshPanel()
	{
		int level;
		level = _hProfile.getLevelHero(0);
		levelUriel.text = level.ToString();
		
		level = _hProfile.getLevelHero(1);
		levelLyda.text = level.ToString();
		
		//If doesn't have Lyda, put her icon UnBuy
		if(!_hProfile.isCharacterUnlocked(1))
		{
			lydaSprite.spriteName="select_lyda_locked";
			lydaBuy.SetActive(true);
			lydaLevel.SetActive(false);
			lydabought=false;
		}
		else
		{
			lydaSprite.spriteName="select_lyda_blue";
			lydaBuy.SetActive(false);
			lydaLevel.SetActive(true);
			lydabought=true;
		}
	}
	
	//See Uriel level info
	public void popUpUriel() 
	{
		_soundManager.playSound
		(
			CSoundManager.SOUND.SND_BUTTON_OK,
			transform.position,
			_hProfile.getSoundVol()
		);
		typeHero = CProfile.CHARACTERS.CHAR_URIEL;
		loadPopup();
		
		popUpSprite.spriteName = "select_uriel_blue";
		
		//On spritename, change this Width and height
		popUpSprite.width=256;
		popUpSprite.height=330;
	}
	
	//See Lyda level info
	public void popUpLyda() 
	{
		_soundManager.playSound
		(
			CSoundManager.SOUND.SND_BUTTON_OK,
			transform.position,
			_hProfile.getSoundVol()
		);
		typeHero = CProfile.CHARACTERS.CHAR_LYDA;		
		loadPopup();
		
		popUpSprite.spriteName = "select_lyda_blue";
		
		//On spritename, change this Width and height
		popUpSprite.width=217;
		popUpSprite.height=346;
	}
	
	private void loadPopup()
	{
		//Reset buy quantity
		currentBuyQuantity=1;
		
		refreshPopup();

		//If character is unlocked, it enables, if not, show the buy message
		if(_hProfile.isCharacterUnlocked((int)typeHero))
		{
			panelUpgradeLevelUp.SetActive(true);
		}
		else
		{
			menushop2.MessageBuy_Lyda();
		}
	}
	
	private void refreshPopup()
	{
		// Truncated to int, so a value of 57.9 shows as 57.
		currentExp = (int)_hProfile.getExpPerCentHero((int)typeHero);
		currentLevel = _hProfile.getLevelHero((int)typeHero);
		currentLife = _hProfile.getHeroLife((int)typeHero);
		
		//Refres label, multi levels...
		if(popUpCurrentBuyQuantity!=null)
		{
			popUpCurrentBuyQuantity.text=currentBuyQuantity.ToString();
		}
		
		// Check if the hero still have way to upgrade
		if(_hProfile.canLevelsUp((int)typeHero, currentBuyQuantity))
		{
			//Priec of level
			currentPrice = _hProfile.getPriceNextLevel((int)typeHero, currentBuyQuantity);

			nextLevel = currentLevel+currentBuyQuantity;
			nextLife = _hProfile.getHeroLifeNextLevel((int)typeHero, currentBuyQuantity);
			
			//Priec can buy
			if(_hProfile.canAfford(currentPrice))
			{
				popUpPrice.color = priceColor;
			}
			else
			{
				popUpPrice.color = Color.red;
			}
			
			popUpNextLevel.text = nextLevel.ToString();
			popUpNextLife.text = nextLife.ToString();
			popUpPrice.text = currentPrice.ToString();
		}
		//Nothing (can up)
		else
		{
			popUpPrice.color=Color.red;
			popUpPrice.text="0";
			popUpNextLevel.text = "MAX";
			popUpNextLife.text="MAX";
		}
		

		popUpCurrentLevel.text = currentLevel.ToString();
		popUpCurrentLife.text = currentLife.ToString();
		popUpCurrentExp.text= currentExp.ToString();
		
	}
	
	public void plusQuantity()
	{
		// Looks one level ahead, so from 2 it asks for 3; the amount stays within what the hero
		// can take.
		if(_hProfile.canLevelsUp((int)typeHero, currentBuyQuantity+1))
		{
			currentBuyQuantity++;
			_soundManager.playSound
			(
				CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,
				transform.position,
				_hProfile.getSoundVol()
			);
		}
		else
		{
			_soundManager.playSound
			(
				CSoundManager.SOUND.SND_BUTTON_WRONG,
				transform.position,
				_hProfile.getSoundVol()
			);
		}
		
		refreshPopup();
	}
	
	public void minusQuantity()
	{
		if(currentBuyQuantity>1)
		{
			currentBuyQuantity--;
			_soundManager.playSound
			(
				CSoundManager.SOUND.SND_BUTTON_PICKCOLOR,
				transform.position,
				_hProfile.getSoundVol()
			);
		}
		else
		{
			currentBuyQuantity=1;
			_soundManager.playSound
			(
				CSoundManager.SOUND.SND_BUTTON_WRONG,
				transform.position,
				_hProfile.getSoundVol()
			);
		}
		
		refreshPopup();
	}
	
	public void buyLevel()
	{
		//Can afford ?
		if(_hProfile.canAfford(currentPrice))
		{
			// If the purchase returns false, no sound plays and the popup stays open.
			if(_hProfile.buyLevel((int)typeHero, currentBuyQuantity))
			{
				_soundManager.playSound
				(
					CSoundManager.SOUND.SND_REWARD_COIN,
					transform.position,
					_hProfile.getSoundVol()
				);
				// loadPopup resets the amount to 1, recomputes the popup and reactivates the panel
				// for the unlocked hero; the SetActive(false) after refreshPanel then closes it.
				loadPopup();

				refreshPanel();
				
				panelUpgradeLevelUp.SetActive(false);
				
				menushop2.UpdateShop();
			}
		}
		else
		{
			//No jewels
			panelUpgradeLevelUp.SetActive(false);
			
			menushop2.ShowInufficientMoneyPanel();
		}	
	}

	void Update () 
	{
		// Redraws only when hero 1's unlock state differs from what refreshPanel last showed.
		if(gameObject.activeSelf && _hProfile.isCharacterUnlocked(1)!=lydabought)
		{
			refreshPanel();
		}
	}

	public void buttonExit()
	{		
		_soundManager.playSound
		(
			CSoundManager.SOUND.SND_BUTTON_BACK,
			transform.position,
			_hProfile.getSoundVol()
		);
		// The hero list is redrawn before the popup closes.
		refreshPanel();
		panelUpgradeLevelUp.SetActive(false);
	}
}
