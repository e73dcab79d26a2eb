/*
 * Drives a weapon-upgrade panel that fifteen weapon buttons share. Each panelWeaponNN handler
 * opens the panel, records the chosen weapon number in iWeapon and shows that weapon's picture.
 * The plus and minus buttons change a purchase count that is kept in ilabelBuy and copied into
 * labelBuyItem. The exit button hides the panel again.
 */
using UnityEngine;

public class UpgradeWeapons : MonoBehaviour {
    /// <summary>
    /// Holds the number of the weapon opened last, 1 to 15, as set by the panelWeapon handlers.
    /// </summary>
    private int iWeapon;
    public UISprite screenWeapon;

    public GameObject panelUpgradeWeapons;

    public UILabel labelBuyItem;
    public UILabel labelCurrentLevel;
    public UILabel labelNextLevel;

    public UpgradeWeapons() {}
    /// <summary>
    /// Holds the purchase count shown in labelBuyItem. It starts at 1 and changes only through
    /// buttonMore and buttonLess.
    /// </summary>
    private int ilabelBuy = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Every handler follows this pattern, and the sprite name is "weapon" followed by the unpadded
    /// number; for example, panelWeapon10 shows "weapon10", not "weapon010".
    /// </summary>
    public void panelWeapon01()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 1;

        screenWeapon.spriteName = "weapon1";
    }

    public void panelWeapon02()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 2;
        screenWeapon.spriteName = "weapon2";
    }

    public void panelWeapon03()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 3;

        screenWeapon.spriteName = "weapon3";
    }

    public void panelWeapon04()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 4;

        screenWeapon.spriteName = "weapon4";
    }

    public void panelWeapon05()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 5;

        screenWeapon.spriteName = "weapon5";
    }

    public void panelWeapon06()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 6;
        screenWeapon.spriteName = "weapon6";
    }

    public void panelWeapon07()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 7;
        screenWeapon.spriteName = "weapon7";
    }

    public void panelWeapon08()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 8;
        screenWeapon.spriteName = "weapon8";
    }

    public void panelWeapon09()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 9;
        screenWeapon.spriteName = "weapon9";
    }

    public void panelWeapon10()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 10;
        screenWeapon.spriteName = "weapon10";
    }

    public void panelWeapon11()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 11;
        screenWeapon.spriteName = "weapon11";
    }

    public void panelWeapon12()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 12;
        screenWeapon.spriteName = "weapon12";
    }

    public void panelWeapon13()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 13;
        screenWeapon.spriteName = "weapon13";
    }

    public void panelWeapon14()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 14;
        screenWeapon.spriteName = "weapon14";
    }

    public void panelWeapon15()
    {
        panelUpgradeWeapons.SetActive(true);
        iWeapon = 15;
        screenWeapon.spriteName = "weapon15";
    }

    //Button up
    public void buttonMore()
    {
        // There is no upper bound: each press adds one and then refreshes the label.
        ilabelBuy++;
        
        labelBuyItem.text = ilabelBuy.ToString();
    }
    //Button Down
    public void buttonLess()
    {
        // The count goes down only while its text differs from the text of labelCurrentLevel. For
        // example, with the label at "3" and the count at 5, presses go 5, then 4, then 3, and
        // then stop. The test compares strings, so the label must hold the bare number.
        if(labelCurrentLevel.text != ilabelBuy.ToString())
        {
        ilabelBuy--;

        labelBuyItem.text = ilabelBuy.ToString();
        }
    }

    //Button Exit
    public void buttonExit()
    {
        // This only hides the panel, so iWeapon and the count keep their values when the panel
        // opens again.
        panelUpgradeWeapons.SetActive(false);
    }
}
