/*
 * Weapon upgrade screen: a list of per-weapon level and damage labels, plus one popup for buying
 * several levels of a chosen weapon at once. Each popUpN button selects weapon N, resets the
 * purchase amount to 1 and opens the popup. Plus and minus adjust the amount within what the
 * profile allows, and addLevel charges for it and applies it. refreshPanel is the single place
 * where the labels, price, colour and next-level or MAX text are recomputed from the profile, and
 * every action calls it afterwards.
 */
using UnityEngine;

public class SlotWeaponLevel : MonoBehaviour {
	
	/// <summary>
	/// One row of the weapon list; the entry at index i shows weapon i+1.
	/// </summary>
	[System.Serializable]
	public class SlotWeapon
	{
		public UILabel slotLevel;
		public UILabel slotDmg;
		public bool maximized;
	}

	public GameObject panelUpgradeWeapons, panelNo;
	public UISprite screenWeapon;
	public MenuShop2 menushop2;
	
	/// <summary>
	/// Original price label colour, captured in Start so refreshPanel can switch back to it after
	/// showing red.
	/// </summary>
	private UnityEngine.Color32 priceColor;
	
	[SerializeField]
	public SlotWeapon[] slots;
	private CProfile _hProfile;
	private CSoundManager _soundManager;
	
	public UILabel popUpCurrentLevel, popUpNextLevel;
	public UILabel popUpCurrentDmg, popUpNextDmg;
	public UILabel popUpcurrentBuyQuantity, popUpPrice;
	
	/// <summary>
	/// 1-based weapon number chosen by the last popUp call; it stays 0 until a popUp button is
	/// pressed.
	/// </summary>
	private int currentWeapon;
	/// <summary>
	/// Price computed by the last refreshPanel for currentWeapon and currentBuyQuantity; addLevel
	/// checks affordability against it.
	/// </summary>
	private int currentPrice;
	private int currentBuyQuantity;
	
	private int currentLevel, currentDmg;
	private int nextLevel, nextDmg;
	
	
	void Awake()
	{
		_hProfile = CProfile.Instance;
		_soundManager = CGameManager.instanceSoundManager();
	}
	
	public void popUp1() 
	{
		// Every popUpN follows this pattern with weapon N and sprite "weaponN"; the sprite is set
		// after loadPopup has already shown the panel.
		currentWeapon=1;
		loadPopup();
		screenWeapon.spriteName="weapon1";
	}
	
	public void popUp2()
	{
		currentWeapon=2;
		loadPopup();
		screenWeapon.spriteName="weapon2";
	}
	
	public void popUp3() 
	{
		currentWeapon=3;
		loadPopup();
		screenWeapon.spriteName="weapon3";
	}
	
	public void popUp4() 
	{
		currentWeapon=4;
		loadPopup();
		screenWeapon.spriteName="weapon4";
	}
	
	public void popUp5() 
	{
		currentWeapon=5;
		loadPopup();
		screenWeapon.spriteName="weapon5";
	}
	
	public void popUp6() 
	{
		currentWeapon=6;
		loadPopup();
		screenWeapon.spriteName="weapon6";
	}
	
	public void popUp7() 
	{
		currentWeapon=7;
		loadPopup();
		screenWeapon.spriteName="weapon7";
	}
	
	public void popUp8() 
	{
		currentWeapon=8;
		loadPopup();
		screenWeapon.spriteName="weapon8";
	}
	
	public void popUp9() 
	{
		currentWeapon=9;
		loadPopup();
		screenWeapon.spriteName="weapon9";
	}
	
	public void popUp10() 
	{
		currentWeapon=10;
		loadPopup();
		screenWeapon.spriteName="weapon10";
	}
	
	public void popUp11()
	{
		currentWeapon=11;
		loadPopup();
		screenWeapon.spriteName="weapon11";
	}
	
	public void popUp12()
	{
		currentWeapon=12;
		loadPopup();
		screenWeapon.spriteName="weapon12";
	}
	
	public void popUp13() 
	{
		currentWeapon=13;
		loadPopup();
		screenWeapon.spriteName="weapon13";
	}
	
	public void popUp14()
	{
		currentWeapon=14;
		loadPopup();
		screenWeapon.spriteName="weapon14";
	}
	
	public void popUp15() 
	{
		currentWeapon=15;
		loadPopup();
		screenWeapon.spriteName="weapon15";
	}
	
	private void loadPopup()
	{	
		// Each opening starts from buying a single level, whatever amount was chosen the last
		// time.
		currentBuyQuantity=1;
		
		_soundManager.playSound
		(
			CSoundManager.SOUND.SND_BUTTON_OK,
			transform.position,
			_hProfile.getSoundVol()
		);
		
		refreshPanel();
		
		panelUpgradeWeapons.SetActive(true);
	}
	
	public void addLevel()
	{
		// Affordability uses the price cached by the last refreshPanel, so the check matches the
		// price shown.
		if(_hProfile.canAfford(currentPrice))
		{
			// The profile call reports whether the levels were added; on false, only an error
			// sound plays and the popup stays open.
			if(_hProfile.addWeaponLevelLevels(currentWeapon, currentBuyQuantity))
			{
				_soundManager.playSound
				(
					CSoundManager.SOUND.SND_REWARD_COIN,
					transform.position,
					_hProfile.getSoundVol()
				);
				refreshPanel();
				
				panelUpgradeWeapons.SetActive(false);

				// The save goes through ParseManager only when its instance exists; otherwise this
				// save call is skipped.
				if(ParseManager.Instance != null)
				{
					ParseManager.Instance.saveGame();
				}

				menushop2.UpdateShop();				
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
		}
		else
		{
			// Without enough currency, the popup closes before the shop shows its
			// insufficient-money panel.
			panelUpgradeWeapons.SetActive(false);
			menushop2.ShowInufficientMoneyPanel();
		}
	}
	
	public void plusQuantity()
	{
		// Checks one step ahead: at amount 2 it asks whether 3 levels can still be added, so the
		// amount never goes past what the weapon can take.
		if(_hProfile.canLevelsWeaponsUp(currentWeapon, currentBuyQuantity+1))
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
		
		refreshPanel();
	}
	
	public void minusQuantity()
	{
		// The amount never drops below 1; pressing minus at 1 only plays the error sound.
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
		
		refreshPanel();
	}
	
	void Start()
	{
		// At Start no popUp has run, so refreshPanel fills the popup for weapon 0 with amount 0;
		// only the list rows matter at that point.
		priceColor = popUpPrice.color;
		
		refreshPanel();
	}
	
	private void refreshPanel()
	{
		//Refresh the labels of level and dmg
		for(int i=0; i<slots.Length; i++)
		{
			slots[i].slotDmg.text= (_hProfile.getDmgWeapon(i+1)).ToString();
			slots[i].slotLevel.text = (_hProfile.getWeaponLevel(i+1)).ToString();
		}
		
		popUpcurrentBuyQuantity.text=currentBuyQuantity.ToString();
		
		currentLevel = _hProfile.getWeaponLevel(currentWeapon);
		currentDmg = _hProfile.getDmgWeapon(currentWeapon);
		currentPrice = _hProfile.getPriceWeaponLevels(currentWeapon, currentBuyQuantity);
		
		popUpCurrentLevel.text=currentLevel.ToString();
		popUpCurrentDmg.text=currentDmg.ToString();
		popUpPrice.text = currentPrice.ToString();

		// Check if the hero still have way to upgrade
		if(_hProfile.canLevelsWeaponsUp(currentWeapon, currentBuyQuantity))
		{
			//Check if the player can afford to buy
			if(_hProfile.canAfford(_hProfile.getPriceWeaponLevels(currentWeapon, currentBuyQuantity)))
			{
				popUpPrice.color = priceColor;
			}
			else
			{
				popUpPrice.color = Color.red;
			}
			
			// For example, level 4 with amount 3 gives next level 7; the next damage comes from
			// the profile for the same amount.
			nextLevel = currentLevel+currentBuyQuantity;
			nextDmg = _hProfile.getDmgWeaponNext(currentWeapon, currentBuyQuantity);
			
			popUpNextLevel.text=nextLevel.ToString();
			popUpNextDmg.text=nextDmg.ToString();
		}
		// Set an MAX shop if no
		else
		{
			// When the amount can't be added, the popup shows MAX and a price of "0" in red, while
			// currentPrice still holds the computed price.
			popUpPrice.color=Color.red;
			
			popUpNextLevel.text="MAX";
			popUpNextDmg.text="MAX";
			popUpPrice.text="0";
		}	
	}
	
	void Update()
	{
		
	}
	
	public void buttonExit()
	{		
		_soundManager.playSound
		(
			CSoundManager.SOUND.SND_BUTTON_BACK,
			transform.position,
			_hProfile.getSoundVol()
		);
		panelUpgradeWeapons.SetActive(false);
		
	}
	
}
