/*
 * Drives one power-up slot icon, in either the inventory grid or the active slots, from the
 * power-up manager's per-slot data. enableSlot reads the slot's item type and count, picks a
 * sprite name and pixel size for that type and context, and links the matching shop quantity label
 * when a shop panel exists. After that, Update polls the manager every frame to keep the count
 * current. For active slots while the manager is running, it also switches between the cooldown
 * display, the locked look and the normal look. The enabling flag stops Update and refreshQuantity
 * from polling while enableSlot reconfigures the slot.
 */
using UnityEngine;

public class SlotPowerUpSprites : MonoBehaviour {
	
	/// <summary>
	/// Starts true, so Update and refreshQuantity skip polling until enableSlot has run once and
	/// cleared it.
	/// </summary>
	private bool enabling=true;
	
	//Sprites 
	public UISprite sprite;
	public UISprite selected;
	public UILabel quantityLabel;
	private string named;
	public bool pressed; // When the user want to change the slot select
	
	//Timer
	public int cooldown;
	/// <summary>
	/// Full cooldown length, used as the divisor for the progress bar; cooldown holds the truncated
	/// remaining value shown on the label.
	/// </summary>
	public int cooldownFix;
	public float cooldownFloat;
	public UILabel cooldownLabel;
	public UISprite barProgress;
	public GameObject objCooldown;
	public GameObject objPowerUp;
	
	//Reference to my type power up
	private CItemManager.ITEM_TYPE typePowerUp;
	
	//Reference to the powerup manager
	private CPowerUpManager _hPowerUpManager;
	
	//Reference to Shop interface
	private ShopPowerUps interfaceManager;
	/// <summary>
	/// Shop panel label that mirrors this slot's count; null when the item type has no shop label
	/// or no shop panel reference is stored.
	/// </summary>
	private UILabel quantityShop;
	private bool inv;	//Is inventory => inv (true), not => inv (false)
	private int nSlot; 	//Index slot to modify
	/// <summary>
	/// Last count read from the manager for nSlot, taken from the inventory table or the active
	/// table depending on inv.
	/// </summary>
	private int quantity;
	
	void Awake()
	{
		_hPowerUpManager = CGameManager.instancePowerUpManager();
	}
	
	/// <summary>
	/// Fetches the manager again along with its shop panel; the cooldown colours are applied only
	/// when both the bar and the label are assigned.
	/// </summary>
	void Start()
	{
		_hPowerUpManager = CGameManager.instancePowerUpManager();
		interfaceManager = _hPowerUpManager.shop;
		
		if(barProgress != null && cooldownLabel!=null)
		{
			barProgress.color=_hPowerUpManager.cooldownBackColor;
			cooldownLabel.color=_hPowerUpManager.cooldownColor;
		}
	}
	
	/// <summary>
	/// Clears the slot: type becomes TYPE_MAX, count 0, and the icon, selection marker and quantity
	/// label are hidden. enableSlot later turns the icon back on, but not the marker or the
	/// quantity label.
	/// </summary>
	public void empty()
	{
		typePowerUp = CItemManager.ITEM_TYPE.TYPE_MAX;
		quantity=0;
		sprite.enabled=false;
		
		if(selected!=null)
		{
			selected.enabled=false;
		}
		if(quantityLabel!=null)
		{
			quantityLabel.enabled=false;
		}
	}
	
	//For changing the active power ups
	public void press()
	{
		// Marks the slot as picked for a change and shows its locked look; unlike
		// activateChanging, it does not show the selection marker.
		pressed=true;
		disable();
	}
	
	public void disable()
	{
		// Builds the locked name from the base name saved by enableSlot, for example "boot"
		// becomes "boot_locked", and hides any cooldown overlay.
		sprite.spriteName = named+"_locked";
		
		//If have cooldown, off it
		if(objCooldown != null && objCooldown.activeSelf)
		{
			objCooldown.SetActive(false);
		}
	}
	
	public void activateChanging()
	{
		// Acts only on the first call; later calls leave the marker as it is until
		// desactivateChanging resets pressed.
		if(!pressed)
		{
			pressed=true;
			if(selected!=null)
			{
				selected.enabled=true;
			}
		}
	}
	
	public void desactivateChanging()
	{
		pressed=false;
		if(selected!=null)
		{
			selected.enabled=false;
		}
	}
	
	public void renable()
	{
		// Restores the base name saved by enableSlot, undoing the suffix added by disable.
		sprite.spriteName = named;
	
		//If have cooldown, off it
		if(objCooldown != null && objCooldown.activeSelf)
		{
			objCooldown.SetActive(false);
		}
	}
	
	//Activate the sprite, modifing 
	public void enableSlot(bool inventory, int nslot)
	{
		// Raised first so that Update, which runs every frame, skips reading counts and states
		// until this configuration finishes at the end.
		enabling=true;
		inv=inventory;
		nSlot=nslot;
		// Cleared so that a type with no shop label does not keep writing into the label linked
		// for the previous type.
		quantityShop=null;
		// Hides the icon and resets the type before the new data are read; the icon is shown again
		// only at the end of this method.
		allDisabled();
		
		// interfaceManager is set either by Start or here; if neither has set it, no shop label
		// gets linked in the switch below.
		if(_hPowerUpManager==null)
		{
			_hPowerUpManager = CGameManager.instancePowerUpManager();
			interfaceManager = _hPowerUpManager.shop;
		}
		
		// inv decides which manager table nSlot indexes: the inventory slots or the active slots.
		if(inv)
		{
			typePowerUp= _hPowerUpManager.getTypeInventoryPowerUp(nSlot);
			quantity = _hPowerUpManager.getQuantityInventoryPowerUp(nSlot);
		}
		else
		{
			typePowerUp= _hPowerUpManager.getTypeActivePowerUp(nSlot);
			quantity = _hPowerUpManager.getQuantityActivePowerUp(nSlot);
		}
				
		
		// Each case sets the sprite name and, in most cases, a larger size for the inventory than
		// for an active slot; for example, growup is 87x90 in the inventory and 72x72 in an active
		// slot. Types with no size branch keep whatever size the sprite already had, and a type
		// with no case keeps the previous sprite name.
		switch(typePowerUp)
		{
		case CItemManager.ITEM_TYPE.TYPE_POTION:
			sprite.spriteName="hard";

			break;
		
		case CItemManager.ITEM_TYPE.TYPE_DEATH:
			sprite.spriteName="potion";
			
			if(inventory)
			{
				sprite.width=103;
				sprite.height=90;
			}
			else
			{
				sprite.width=56;
				sprite.height=60;
			}
			break;
			
		case CItemManager.ITEM_TYPE.TYPE_GROWUP:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.growupQuantity;
			}
			
			sprite.spriteName="growup";
			if(inventory)
			{
				sprite.width=87;
				sprite.height=90;
			}
			else
			{
				sprite.width=72;
				sprite.height=72;
			}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_GROWDOWN:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.growdownQuantity;
			}
			
			sprite.spriteName="growdown";
			if(inventory)
			{
				sprite.width=87;
				sprite.height=90;
			}
			else
			{
				sprite.width=72;
				sprite.height=72;
			}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.clockQuantity;
			}
			
			sprite.spriteName="clock";
			if(inventory)
			{
				sprite.width=89;
				sprite.height=90;
				
				// In survival mode, inventory icons for both hourglass types and both heart types
				// get the _locked suffix. Because it is saved into named, renable keeps that
				// locked look.
				if(CProfile.Instance.getMode()==CProfile.MODE.MODE_SURVIVAL)
				{
					sprite.spriteName+="_locked";
				}
			}
			else
			{
				sprite.width=73;
				sprite.height=76;
			}
			break;

		case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
			sprite.spriteName="clock";
			if(inventory)
			{
				sprite.width=89;
				sprite.height=90;
				
				if(CProfile.Instance.getMode()==CProfile.MODE.MODE_SURVIVAL)
				{
					sprite.spriteName+="_locked";
				}
			}
			else
			{
				sprite.width=73;
				sprite.height=76;
			}
			break;

			
		case CItemManager.ITEM_TYPE.TYPE_KILLER:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.killerQuantity;
			}
			
			sprite.spriteName="thunder";
			if(inventory)
			{
				sprite.width=90;
				sprite.height=84;
			}
			else
			{
				sprite.width=72;
				sprite.height=67;
			}
			break;
			
		case CItemManager.ITEM_TYPE.TYPE_RUNE:
			sprite.spriteName="rune";
			if(inventory)
			{
				sprite.width=62;
				sprite.height=74;
			}
			else
			{
				sprite.width=43;
				sprite.height=49;
			}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_HEART:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.heartQuantity;
			}
			
			sprite.spriteName="heart";
			if(inventory)
			{
				sprite.width=90;
				sprite.height=90;
				
				if(CProfile.Instance.getMode()==CProfile.MODE.MODE_SURVIVAL)
				{
					sprite.spriteName+="_locked";
				}
			}
			else
			{
				sprite.width=65;
				sprite.height=60;
			}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_HEART2:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.heart2Quantity;
			}
			
			sprite.spriteName="heartsmax";
			if(inventory)
			{
				sprite.width=90;
				sprite.height=90;
				if(CProfile.Instance.getMode()==CProfile.MODE.MODE_SURVIVAL)
				{
				sprite.spriteName+="_locked";
				}
			}
			else
			{
				sprite.width=65;
				sprite.height=60;
			}
			break;
			
		case CItemManager.ITEM_TYPE.TYPE_SPEED:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.speedQuantity;
			}
			
			sprite.spriteName="boot";
			if(inventory)
			{
				sprite.width=98;
				sprite.height=95;
			}
			else
			{
				sprite.width=67;
				sprite.height=79;
			}
			break;
		case CItemManager.ITEM_TYPE.TYPE_SKELETON:
			sprite.spriteName="hard";

			break;
		
		case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.energyQuantity;
			}
			
			sprite.spriteName="shockwave";
			if(inventory)
			{
				sprite.width=90;
				sprite.height=90;
			}
			else
			{
				sprite.width=65;
				sprite.height=65;
			}
			break;
		
				case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.dynamite2Quantity;
			}
			
			sprite.spriteName="dynamite2";
				if(inventory)
				{
					sprite.width=98;
					sprite.height=95;
				}
				else
			{
				sprite.width=67;
				sprite.height=76;
				}
				break;
			
			case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
				
				if(interfaceManager!=null)
				{
					quantityShop = interfaceManager.dynamiteQuantity;
				}
				
				sprite.spriteName="dynamite";
				if(inventory)
				{
					sprite.width=98;
					sprite.height=95;
				}
				else
				{
					sprite.width=67;
					sprite.height=76;
				}
			break;
			
		case CItemManager.ITEM_TYPE.TYPE_JUMP:
			sprite.spriteName="hard";

			break;
		
		case CItemManager.ITEM_TYPE.TYPE_DOUBLE_JUMP:
			sprite.spriteName="hard";

			break;
		case CItemManager.ITEM_TYPE.TYPE_TORCH:
			
			sprite.spriteName="sacreddragon";
				if(inventory)
				{
					sprite.width=90;
					sprite.height=90;
				}
				else
				{
					sprite.width=60;
					sprite.height=59;
				}
			break;
		
		// TYPE_OPTION1 and TYPE_DEMON share one icon and one size.
		case CItemManager.ITEM_TYPE.TYPE_OPTION1:
		case CItemManager.ITEM_TYPE.TYPE_DEMON:
			
			sprite.spriteName="optiondemon";
				if(inventory)
				{
					sprite.width=80;
					sprite.height=80;
				}
				else
				{
					sprite.width=52;
					sprite.height=57;
				}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_FREEZER:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.runeiceQuantity;
			}
			
			sprite.spriteName="runeice";
				if(inventory)
				{
					sprite.width=90;
					sprite.height=90;
				}
				else
				{
					sprite.width=71;
					sprite.height=73;
				}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER:
			
			if(interfaceManager!=null)
			{
			quantityShop = interfaceManager.runefireQuantity;
			}
			
			sprite.spriteName="runefire";
				if(inventory)
				{
					sprite.width=90;
					sprite.height=90;
				}
				else
				{
					sprite.width=71;
					sprite.height=73;
				}
			break;
		
		case CItemManager.ITEM_TYPE.TYPE_BOMB:
			
			if(interfaceManager!=null)
			{
			quantityShop = interfaceManager.bombQuantity;
			}
			
			sprite.spriteName="bomb";
			if(inventory)
			{
				sprite.width=98;
				sprite.height=95;
			}
			else
			{
			sprite.width=78;
			sprite.height=74;
			}

			break;
		
		case CItemManager.ITEM_TYPE.TYPE_MEAT:
			
			if(interfaceManager!=null)
			{
			quantityShop = interfaceManager.meatQuantity;
			}
			
			sprite.spriteName="ham";
			if(inventory)
			{
				sprite.width=89;
				sprite.height=90;
			}
			else
			{
				sprite.width=67;
				sprite.height=61;
			}

			break;

		case CItemManager.ITEM_TYPE.TYPE_FLUTE:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.fluteQuantity;
			}
			
			sprite.spriteName="flute";

				if(inventory)
				{
					sprite.width=90;
					sprite.height=90;
				}
				else
				{
					sprite.width=67;
					sprite.height=59;
				}
			

			break;
			case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
			
			if(interfaceManager!=null)
			{
				quantityShop = interfaceManager.shield1Quantity;
			}
			
			sprite.spriteName="shield";
				if(inventory)
				{
					sprite.width=86;
					sprite.height=80;
				}
				else
				{
					sprite.width=57;
					sprite.height=65;
				}

			break;

		case CItemManager.ITEM_TYPE.TYPE_SHIELD2:

			sprite.spriteName="shield";
			if(inventory)
			{
				sprite.width=86;
				sprite.height=80;
			}
			else
			{
				sprite.width=57;
				sprite.height=65;
			}
			
			break;

		case CItemManager.ITEM_TYPE.TYPE_SHIELD3:

			sprite.spriteName="shield";
			if(inventory)
			{
				sprite.width=86;
				sprite.height=80;
			}
			else
			{
				sprite.width=57;
				sprite.height=65;
			}
			
			break;

		}
		
		// The count goes to the slot's own label and, if one was linked, to the shop label; a
		// quantity of 3 shows "3" in both.
		if(quantityLabel!=null)
		{
			quantityLabel.text=quantity.ToString();
		}
		
		if(quantityShop!=null)
		{
			quantityShop.text = quantity.ToString();
		}
		
		//Store the current sprite to refresh it if something wrong happen
		named=sprite.spriteName;
		
		
		//Active the sprite
		sprite.enabled=true;
		// Cleared last, so per-frame polling resumes only once the type, sprite name and saved
		// name agree.
		enabling=false;
	}
	
	public void refreshQuantity()
	{
		// While enableSlot is running, the stored count is kept and only the shop label is
		// rewritten; the slot's own label is left to Update.
		if(!inv && !enabling)
		{
			quantity = _hPowerUpManager.getQuantityActivePowerUp(nSlot);
				
		}
		else if(!enabling)
		{
			quantity = _hPowerUpManager.getQuantityInventoryPowerUp(nSlot);
		}
		
		
		if(quantityShop!=null)
		{
			quantityShop.text = quantity.ToString();
		}
		
	}
	/// <summary>
	/// Counts are refreshed every frame whenever enabling is false, but labels and cooldown visuals
	/// change only while the manager is in STATE_RUNNING.
	/// </summary>
	void Update()
	{
		if(!inv && !enabling)
		{
			quantity = _hPowerUpManager.getQuantityActivePowerUp(nSlot);
		}
		else if(!enabling)
		{
			quantity = _hPowerUpManager.getQuantityInventoryPowerUp(nSlot);
		}
		
		if(_hPowerUpManager.getState()==CPowerUpManager.STATE_MANAGER.STATE_RUNNING && !enabling)
		{
			// Check the state for actives slots to change the sprite
			if(!inv)
			{
				// State checks apply to active slots only; inventory slots just get their count
				// label updated below.
				if(_hPowerUpManager.getStateActivePowerUp(nSlot)==CPowerUpManager.STATE_SLOT.STATE_COOLDOWN)
				{
					//Active the sprite, if there is not already active
					if(objCooldown != null  && !objCooldown.activeSelf)
					{
						objCooldown.SetActive(true);
					}
				
					// Refresh the timer and the sprites colors
					cooldownFloat= _hPowerUpManager.getCurrentCooldownActivePowerUp(nSlot);
					// The cast truncates: 4.7 remaining shows as 4 on the label, while the bar
					// still uses 4.7.
					cooldown = (int)cooldownFloat;
					
					if(cooldownLabel!=null)
					{
						cooldownLabel.text=cooldown.ToString();
					}
					
					
					// Dividing a float by an int gives a float ratio; for example, 4.5 / 10 gives
					// a fill of 0.45, and the bar empties as the remaining cooldown falls toward
					// 0.
					float tcd = cooldownFloat /cooldownFix;
					
					if(barProgress != null)
					{
						barProgress.fillAmount=tcd;
					}
				}
				
				// Check if we need to disable this slot
				else if(_hPowerUpManager.getStateActivePowerUp(nSlot)==CPowerUpManager.STATE_SLOT.STATE_DISABLED)
				{
					// disable and renable both hide the cooldown overlay, so leaving cooldown for
					// either state removes it.
					disable();
				}
				else if(_hPowerUpManager.getStateActivePowerUp(nSlot)==CPowerUpManager.STATE_SLOT.STATE_ACTIVE)
				{
					renable();
				}
			}
			if(quantityLabel!=null)
			{
				quantityLabel.text=quantity.ToString();
			}
		}
	}
	
	/// <summary>
	/// Unlike empty, this leaves the count, selection marker and quantity label untouched and only
	/// hides the icon.
	/// </summary>
	private void allDisabled()
	{
		typePowerUp = CItemManager.ITEM_TYPE.TYPE_MAX;
		
		
		sprite.enabled=false;
	}
}
