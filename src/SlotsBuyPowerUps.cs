/*
 * Runs the shop popup for buying power-ups. Each public popUp* method first sets the item type. It
 * then calls loadPopup, which fills in the stock, price, cooldown and affordability for that type.
 * Last, it sets the icon and a Spanish or English name and description. The plus and minus buttons
 * change the pending buy amount and call refreshPopup, which works out the new total stock and
 * price for the same type. buyPowerUp passes the amount to the power-up manager, closes the panel,
 * and then either updates the shop or shows the insufficient-money panel.
 */
using UnityEngine;

public class SlotsBuyPowerUps : MonoBehaviour {

    public MenuShop2 menushop2;
    public GameObject panelUpgradePowerUps;

    /// <summary>
    /// Manager handles fetched once in Awake. Every later popup, price and sound call goes through
    /// them.
    /// </summary>
    private CPowerUpManager _hPowerUpManager;

    private CProfile _hProfile;
    private CSoundManager _soundManager;
    /// <summary>
    /// Stock the player owns of the shown item. It is read from the manager only in loadPopup, and
    /// refreshPopup reuses this cached value.
    /// </summary>
    private int currentQuantity;
    /// <summary>
    /// Stock after the purchase, always currentQuantity plus currentBuyQuantity.
    /// </summary>
    private int nextQuantity;
    /// <summary>
    /// Amount the player is about to buy. It resets to 1 each time a popup opens, and minusQuantity
    /// never lets it go below 1.
    /// </summary>
    private int currentBuyQuantity;
    /// <summary>
    /// Total cost, the unit price times currentBuyQuantity. For example, a unit price of 50 with 3
    /// selected gives 150.
    /// </summary>
    private int currentPrice;
    /// <summary>
    /// Original colour of the price label, kept so it can be restored after the label has been
    /// turned red.
    /// </summary>
    private Color32 priceColor;
    public UILabel popUpCurrentQuantity;
    public UILabel popUpCurrentBuyQuantity;
    public UILabel popUpNextQuantity;
    public UILabel popUpCooldown;
    public UISprite popUpSprite;
    public UILabel popUpDescription;
    public UILabel popUpName;
    public UILabel popUpPrice;

    /// <summary>
    /// Item type every lookup uses. Each popUp* method sets it before calling loadPopup, and
    /// refreshPopup and buyPowerUp reuse it.
    /// </summary>
    private CItemManager.ITEM_TYPE currentPowerUp;
	// Use this for initialization
	void Awake () {
        // Awake runs before Start, so these handles are set before the price colour is cached.
        _hProfile = CProfile.Instance;
        _hPowerUpManager = CGameManager.instancePowerUpManager();
        _soundManager = CGameManager.instanceSoundManager();
    }

    void Start()
    {
        // Caches the label's colour before any popup can recolour it. If loadPopup ran before
        // Start, priceColor would still be the default Color32 and an affordable price would be
        // drawn with that instead.
        priceColor = popUpPrice.color;
    }

    public void popUpEnergy()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_ENERGY1;
        // Must come after currentPowerUp is set, because loadPopup reads it for the quantity,
        // price and cooldown lookups.
        loadPopup();
        popUpSprite.spriteName = "shockwave";
        // Each icon gets a fixed width and height here, unlike popUpPotion, which sizes its sprite
        // from the image.
        popUpSprite.width = 90;
        popUpSprite.height = 90;
        // Only SPANISH gets the Spanish text. Every other language falls through to the English
        // strings.
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "CAMPO ELECTRICO";
            popUpDescription.text = "ONDA ELECTRICA QUE DAÑA A LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "ELECTRIC FIELD";
            popUpDescription.text = "DROPS ELECTRIC FIELDS BEHIND YOU";
        }
    }
    public void popUpKiller()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_KILLER;
        loadPopup();
        popUpSprite.spriteName = "thunder";
        popUpSprite.width = 84;
        popUpSprite.height = 94;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "RAYO";
            popUpDescription.text = "ELIMINA A TODOS LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "THUNDER";
            popUpDescription.text = "DESTROY ALL THE ENEMIES";
        }
    }
    public void popUpBomb()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_BOMB;
        loadPopup();
        popUpSprite.spriteName = "bomb";
        popUpSprite.width = 115;
        popUpSprite.height = 105;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "BOMBAS";
            popUpDescription.text = "VAS DEJANDO UN RASTRO DE BOMBAS DETRAS DE TI";
        }
        else
        {
            popUpName.text = "BOMBS";
            popUpDescription.text = "YOU LEAVE A TRAIL OF BOMBS BEHIND YOU";
        }
    }
    public void popUpClock()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_HOURGLASS;
        loadPopup();
        popUpSprite.spriteName = "clock";
        popUpSprite.width = 88;
        popUpSprite.height = 97;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "RELOJ";
            popUpDescription.text = "RELOJ DE +20 SEGUNDOS";
        }
        else
        {
            popUpName.text = "HOURGLASS";
            popUpDescription.text = "ADDS +20 SECONDS TO THE TIMER";
        }
    }
    public void popUpSpeed()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_SPEED;
        loadPopup();
        popUpSprite.spriteName = "boot";
        popUpSprite.width = 114;
        popUpSprite.height = 114;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "BOTAS";
            popUpDescription.text = "BOTAS PARA AUMENTAR LA VELOCIDAD";
        }
        else
        {
            popUpName.text = "BOOTS";
            popUpDescription.text = "MOVEMENT SPEED BOOST";
        }
    }
    public void popUpHeart()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_HEART;
        loadPopup();
        popUpSprite.spriteName = "heart";
        popUpSprite.width = 99;
        popUpSprite.height = 101;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "CORAZÓN";
            popUpDescription.text = "CURA TU PERSONAJE ";
        }
        else
        {
            popUpName.text = "HEART";
            popUpDescription.text = "HEALS YOUR CHARACTER";
        }
    }
    public void popUpHeart2()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_HEART2;
        loadPopup();
        popUpSprite.spriteName = "heartsmax";
        // Uses the same icon size as popUpHeart but its own item type, so stock and price come
        // from TYPE_HEART2.
        popUpSprite.width = 99;
        popUpSprite.height = 101;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "MAXIMO CORAZÓN";
            popUpDescription.text = "CURA TU PERSONAJE POR COMPLETO";
        }
        else
        {
            popUpName.text = "HEART";
            popUpDescription.text = "FULLY HEALS YOUR CHARACTER";
        }
    }
    public void popUpFlute()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_FLUTE;
        loadPopup();
        popUpSprite.spriteName = "flute";
        popUpSprite.width = 111;
        popUpSprite.height = 107;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "FLAUTA";
            popUpDescription.text = "CONVIERTE A TODOS LOS ENEMIGOS EN CRISTALES";
        }
        else
        {
            popUpName.text = "FLUTE";
            popUpDescription.text = "TURNS ALL ENEMIES INTO CRYSTALS";
        }
    }
    public void popUpGrowUp()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_GROWUP;
        loadPopup();
        popUpSprite.spriteName = "growup";
        popUpSprite.width = 96;
        popUpSprite.height = 99;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "SETA AZUL";
            popUpDescription.text = "SETA QUE AGRANDA AL JUGADOR";
        }
        else
        {
            popUpName.text = "BLUE MUSHROOM";
            popUpDescription.text = "MAKES THE CHARACTER BIGGER";
        }
    }
    public void popUpGrowDown()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_GROWDOWN;
        loadPopup();
        popUpSprite.spriteName = "growdown";
        popUpSprite.width = 96;
        popUpSprite.height = 99;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "SETA ROJA";
            popUpDescription.text = "SETA QUE REDUCE AL JUGADOR";
        }
        else
        {
            popUpName.text = "RED MUSHROOM";
            popUpDescription.text = "MAKES THE CHARACTER SMALLER";
        }
    }
    public void popUpMeat()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_MEAT;
        loadPopup();
        popUpSprite.spriteName = "ham";
        popUpSprite.width = 108;
        popUpSprite.height = 98;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "JAMÓN";
            popUpDescription.text = "JAMÓN PARA DESPISTAR A LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "MEAT";
            popUpDescription.text = "PIECE OF MEAT THAT DISTRACTS THE ENEMIES";
        }
    }

    public void popUpPotion()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_DEATH;
        loadPopup();
        popUpSprite.spriteName = "potion";
        // MakePixelPerfect sets the sprite's size from its source image instead of from fixed
        // numbers.
        popUpSprite.MakePixelPerfect();
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "POCIÓN INVISIBLE";
            popUpDescription.text = "THE HACE INVISIBLE";
        }
        else
        {
            popUpName.text = "INVISIBLE POTION";
            popUpDescription.text = "MAKES YOU INVISIBLE";
        }
    }
    public void popUpRuneFire()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER;
        loadPopup();
        popUpSprite.spriteName = "runefire";
        popUpSprite.width = 106;
        popUpSprite.height = 108;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "RUNA DE FUEGO";
            popUpDescription.text = "QUEMA A TODOS LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "FIRE RUNE";
            popUpDescription.text = "BURNS ALL THE ENEMIES";
        }
    }
    public void popUpRuneIce()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_FREEZER;
        loadPopup();
        popUpSprite.spriteName = "runeice";
        popUpSprite.width = 106;
        popUpSprite.height = 108;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "RUNA DE HIELO";
            popUpDescription.text = "CONGELA A TODOS LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "ICE RUNE";
            popUpDescription.text = "FREEZES ALL THE ENEMIES";
        }
    }
    public void popUpDynamite()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_DYNAMITE;
        loadPopup();
        popUpSprite.spriteName = "dynamite";
        popUpSprite.width = 106;
        popUpSprite.height = 108;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "DINAMITA x3";
            popUpDescription.text = "LANZA 3 DINAMITAS A TU ALREDEDOR";
        }
        else
        {
            popUpName.text = "DYNAMITE";
            popUpDescription.text = "THROW 3 DYNAMITES AROUND YOURSELF";
        }
    }
    public void popUpDynamite2()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_DYNAMITE2;
        loadPopup();
        popUpSprite.spriteName = "dynamite2";
        popUpSprite.width = 106;
        popUpSprite.height = 108;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "DINAMITA x5";
            popUpDescription.text = "LANZA 5 DINAMITAS A TU ALREDEDOR";
        }
        else
        {
            popUpName.text = "DYNAMITE+";
            popUpDescription.text = "THROW 5 DYNAMITES AROUND YOURSELF";
        }
    }
    public void popUpShield()
    {
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_SHIELD1;
        loadPopup();
        popUpSprite.spriteName = "shield";
        popUpSprite.width = 90;
        popUpSprite.height = 94;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "ESCUDO";
            popUpDescription.text = "ESCUDO DE INMUNIDAD";
        }
        else
        {
            popUpName.text = "SHIELD";
            popUpDescription.text = "IMMUNITY SHIELD";
        }
    }
    public void popUpOptionDemon1()
    {
        // Shows the same icon and text as popUpEnergy, but stock, price and cooldown are looked up
        // for TYPE_OPTION1.
        currentPowerUp = CItemManager.ITEM_TYPE.TYPE_OPTION1;
        loadPopup();
        popUpSprite.spriteName = "shockwave";
        popUpSprite.width = 90;
        popUpSprite.height = 90;
        if (_hProfile.getLanguage() == CProfile.LANGUAGE.SPANISH)
        {
            popUpName.text = "CAMPO ELÉCTRICO";
            popUpDescription.text = "ONDA ELECTRICA QUE DAÑA A LOS ENEMIGOS";
        }
        else
        {
            popUpName.text = "ELECTRIC FIELD";
            popUpDescription.text = "DROPS ELECTRIC FIELDS BEHIND YOU";
        }
    }

    /// <summary>
    /// Fills the popup for currentPowerUp and then shows it. For example, if the player owns 2 and
    /// the unit price is 40, the labels read buy 1, have 2, next 3, price 40. The price turns red
    /// when canAfford is false.
    /// </summary>
    private void loadPopup()
    {
        _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK, transform.position, _hProfile.getSoundVol());
        // Reset on every open, so an amount left over from an earlier popup or item never carries
        // over.
        currentBuyQuantity = 1;
        currentQuantity = _hPowerUpManager.getQuantity(currentPowerUp);
        popUpCurrentBuyQuantity.text = currentBuyQuantity.ToString();
        popUpCurrentQuantity.text = currentQuantity.ToString();
        nextQuantity = currentQuantity + currentBuyQuantity;

        popUpNextQuantity.text = nextQuantity.ToString();

        // currentBuyQuantity is 1 at this point, so this is the unit price.
        currentPrice = _hPowerUpManager.getPrice(currentPowerUp) * currentBuyQuantity;
        popUpPrice.text = currentPrice.ToString();

        // The cooldown is set only here, because it does not depend on the buy amount and
        // refreshPopup leaves it alone.
        popUpCooldown.text = _hPowerUpManager.getCooldown(currentPowerUp).ToString();
        if (_hProfile.canAfford(currentPrice))
        {
            popUpPrice.color = priceColor;
        }
        else
        {
            popUpPrice.color = Color.red;
        }


        // The panel is shown only after every label has been filled.
        panelUpgradePowerUps.SetActive(true);
    }
    /// <summary>
    /// Recomputes the buy amount, next stock and price from the cached currentQuantity without
    /// asking the manager again. For example, owning 2 and buying 3 at 40 each gives next 5 and
    /// price 120.
    /// </summary>
    private void refreshPopup()
    {
        popUpCurrentBuyQuantity.text = currentBuyQuantity.ToString();
        nextQuantity = currentQuantity + currentBuyQuantity;
        popUpNextQuantity.text = nextQuantity.ToString();

        currentPrice = (_hPowerUpManager.getPrice(currentPowerUp) * currentBuyQuantity);
        popUpPrice.text = currentPrice.ToString();
        // Affordability is checked again because the total changes with the amount. Raising the
        // amount can turn the price red, and lowering it can restore the original colour.
        if (_hProfile.canAfford(currentPrice))
        {
            popUpPrice.color = priceColor;
        }
        else
        {
            popUpPrice.color = Color.red;
        }
    }

    public void plusQuantity()
    {
        _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR, transform.position, _hProfile.getSoundVol());
        // There is no upper limit here. The amount can keep rising, and refreshPopup shows red
        // once the total is more than canAfford allows.
        currentBuyQuantity++;
        refreshPopup();
    }
    public void minusQuantity()
    {
        // Keeps the amount at least 1. Pressing minus at 1 plays the wrong-button sound and leaves
        // the amount at 1.
        if (currentBuyQuantity > 1)
        {
            currentBuyQuantity--;
            _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR, transform.position, _hProfile.getSoundVol());
        }
        else
        {
            currentBuyQuantity = 1;
            _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_WRONG, transform.position, _hProfile.getSoundVol());
        }
        // Runs in both branches, so the labels always match currentBuyQuantity.
        refreshPopup();
    }

    public void buyPowerUp()
    {
        // Only the manager's boolean result decides the branch. This method passes the amount, not
        // the price, and does not call canAfford itself.
        if (_hPowerUpManager.addQuantity(currentPowerUp, currentBuyQuantity))
        {
			_soundManager.playSound(CSoundManager.SOUND.SND_REWARD_COIN, transform.position, _hProfile.getSoundVol());
			// The panel is closed before the shop refreshes, so UpdateShop runs with the popup
			// already hidden.
			panelUpgradePowerUps.SetActive(false);
			menushop2.UpdateShop();
        }
        else
        {
            // On a false result, the popup is closed and the shop's insufficient-money panel takes
            // its place.
            panelUpgradePowerUps.SetActive(false);
            menushop2.ShowInufficientMoneyPanel();
        }

    }

	void Update () {
	
	}

    /// <summary>
    /// Closes the popup without buying anything. The pending amount is dropped, since the next
    /// loadPopup resets it to 1.
    /// </summary>
    public void buttonExit ()
    {
        _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BACK, transform.position, _hProfile.getSoundVol());
        panelUpgradePowerUps.SetActive(false);
    }
}
