/*
 * Manages the four equipped power-up slots and the inventory grid, both in the main bar and in a
 * setup popup. Start disables all eight slot views. A coroutine then waits until the power-up
 * manager reports STATE_RUNNING before filling the main slots and the inventory sprites. In the
 * popup, pressing one of the four popup slots puts that slot into changing mode. An inventory
 * button then asks the manager to swap that slot with the chosen inventory index and redraws the
 * views. SaveConfig saves through the manager and reruns the wait-and-fill coroutine so the main
 * slots show the new layout.
 */
using UnityEngine;
using System.Collections;

public class SlotsPowerUps : MonoBehaviour {


    private CPowerUpManager _hPowerUpManager;
    private CSoundManager _hSoundManager;
    private CProfile _hProfile;

    /// <summary>
    /// Main equipped slots, tied to manager slot indices 0 to 3 in enablePowerUps and the pressSlot
    /// handlers.
    /// </summary>
    public SlotPowerUpSprites slot1;
    public SlotPowerUpSprites slot2;
    public SlotPowerUpSprites slot3;
    public SlotPowerUpSprites slot4;

    /// <summary>
    /// Popup copies of the four slots. Whichever one reports pressed is the swap target in
    /// inventoryPressed.
    /// </summary>
    public SlotPowerUpSprites slot1PopUp;
    public SlotPowerUpSprites slot2PopUp;
    public SlotPowerUpSprites slot3PopUp;
    public SlotPowerUpSprites slot4PopUp;

    /// <summary>
    /// Optional buy button. Null is allowed, and the open methods skip it in that case.
    /// </summary>
    public UISprite buttonBuy;

    /// <summary>
    /// Inventory views. Entry i shows the manager's inventory entry i, and entries past the
    /// manager's inventory length are emptied.
    /// </summary>
    public SlotPowerUpSprites[] inventoryPowerUpsSprites;

    public GameObject PanelPowerUps;
    
	// Use this for initialization
	void Start () {
        _hPowerUpManager = CGameManager.instancePowerUpManager();
        _hSoundManager = CGameManager.instanceSoundManager();
        // The profile is found through a scene object named Profile.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		// All slot views start disabled and are filled only once the manager is running.
		slot1.disable();
        slot2.disable();
        slot3.disable();
        slot4.disable();
        slot1PopUp.disable();
        slot2PopUp.disable();
        slot3PopUp.disable();
        slot4PopUp.disable();
	    StartCoroutine(startWait());

    }

    /// <summary>
    /// Polls once per frame until the manager is running, then fills the main slots and the
    /// inventory. If that state is never reached, the coroutine keeps waiting and nothing is
    /// filled.
    /// </summary>
    IEnumerator startWait()
    {

		while (_hPowerUpManager.getState() != CPowerUpManager.STATE_MANAGER.STATE_RUNNING)
		{
			yield return null;
		}
        enablePowerUps();
        
        enableInventoryPowerUps();
    }

    public void goShop()
    {
        
    }

    /// <summary>
    /// The first loop covers only indices that exist in both the manager's inventory and the sprite
    /// array. A slot in STATE_NULL is emptied, and any other state is enabled. The second loop
    /// empties the sprites past the manager's length. For example, with 10 entries and 24 sprites,
    /// 0 to 9 follow their state and 10 to 23 are emptied.
    /// </summary>
    void enableInventoryPowerUps()
    {
        for (int i = 0; i < _hPowerUpManager.getInventoryPowerUps().Length; i++)
        {
            if (inventoryPowerUpsSprites.Length > i)
            {
                if (_hPowerUpManager.getStateInventoryPowerUp(i) != CPowerUpManager.STATE_SLOT.STATE_NULL)
                {
                    
                    inventoryPowerUpsSprites[i].enableSlot(true, i);
                }
                else
                {

                    inventoryPowerUpsSprites[i].empty();
                }
                
                
            }    
        }
        for (int i = _hPowerUpManager.getInventoryPowerUps().Length; i < inventoryPowerUpsSprites.Length; i++)
        {
            inventoryPowerUpsSprites[i].empty(); 
        }
    }

    void enablePowerUps()
    {
        // The first argument is false for equipped slots and true for inventory slots, and the
        // second is the manager index.
        slot1.enableSlot(false, 0);
        slot2.enableSlot(false, 1);
        slot3.enableSlot(false, 2);
        slot4.enableSlot(false, 3);
    }
    void enablePowerUpsPopUp()
    {
        slot1PopUp.enableSlot(false, 0);
        slot2PopUp.enableSlot(false, 1);
        slot3PopUp.enableSlot(false, 2);
        slot4PopUp.enableSlot(false, 3);
    }

    /// <summary>
    /// Takes all four popup slots out of changing mode.
    /// </summary>
    void desactivateAllPopUp()
    {
        slot1PopUp.desactivateChanging();
        slot2PopUp.desactivateChanging();
        slot3PopUp.desactivateChanging();
        slot4PopUp.desactivateChanging();
    }

	void Update () {
	
	}

    void OnEnable()
    {

    }

    public void pressSlot1()
    {
        // The slot view plays its press only when the manager accepts Press for that index.
        if (_hPowerUpManager.Press(0))
        {
            slot1.press();
        }
    }
    public void pressSlot2()
    {
        if (_hPowerUpManager.Press(1))
        {
            slot2.press();
        }
    }
    public void pressSlot3()
    {
        if (_hPowerUpManager.Press(2))
        {
            slot3.press();
        }
    }
    public void pressSlot4()
    {
        if (_hPowerUpManager.Press(3))
        {
            slot4.press();
        }
    }

    // POPUP


    public void pressSlotPopUp1()
    {
        // Clears the other three popup slots before activating this one, so only slot 1 stays in
        // changing mode among the four.
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG2, transform.position, _hProfile.getSoundVol());
        slot2PopUp.desactivateChanging();
        slot3PopUp.desactivateChanging();
        slot4PopUp.desactivateChanging();
        slot1PopUp.activateChanging();
    }
    public void pressSlotPopUp2()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG2, transform.position, _hProfile.getSoundVol());
        slot1PopUp.desactivateChanging();
        slot3PopUp.desactivateChanging();
        slot4PopUp.desactivateChanging();
        slot2PopUp.activateChanging();
    }
    public void pressSlotPopUp3()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG2, transform.position, _hProfile.getSoundVol());
        slot2PopUp.desactivateChanging();
        slot1PopUp.desactivateChanging();
        slot4PopUp.desactivateChanging();
        slot3PopUp.activateChanging();
    }
    public void pressSlotPopUp4()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG2, transform.position, _hProfile.getSoundVol());
        slot2PopUp.desactivateChanging();
        slot3PopUp.desactivateChanging();
        slot1PopUp.desactivateChanging();
        slot4PopUp.activateChanging();
    }

    /// <summary>
    /// Opening from the shop hides the buy button. Both views are refreshed before the panel
    /// appears, and popup slot 1 is preselected.
    /// </summary>
    public void openPanelPowerUpFromShop()
    {
        
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK, transform.position, _hProfile.getSoundVol());
        enablePowerUpsPopUp();
        enableInventoryPowerUps();
        if (buttonBuy != null)
        {
            buttonBuy.gameObject.SetActive(false);
        }
        PanelPowerUps.SetActive(true);
        pressSlotPopUp1();
        
    }
    public void openPanelPowerUp()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK, transform.position, _hProfile.getSoundVol());
        enablePowerUpsPopUp();
        enableInventoryPowerUps();
        if (buttonBuy != null)
        {
            // Same steps as openPanelPowerUpFromShop, except that the buy button is shown.
            buttonBuy.gameObject.SetActive(true);
        }
        PanelPowerUps.SetActive(true);
        pressSlotPopUp1();
    }
    /// <summary>
    /// Waits the given number of seconds, then selects popup slot 1.
    /// </summary>
    IEnumerator waitFunction(float wait)
    {
        yield return new WaitForSeconds(wait);
        pressSlotPopUp1();
    }
    void EnableAllInventory()
    {
        enablePowerUpsPopUp();
        enableInventoryPowerUps();
    }

    /// <summary>
    /// Indices past the manager's inventory are ignored. The popup slots are checked in order 1 to
    /// 4, and only the first pressed one is swapped. The sound plays only when interChangePowerUps
    /// returns true.
    /// </summary>
    void inventoryPressed(int i)
    {
        if (i < _hPowerUpManager.getInventoryPowerUps().Length)
        {
            if (slot1PopUp.pressed)
            {
                if (_hPowerUpManager.interChangePowerUps(0, i))
                {
                    _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG1, transform.position, _hProfile.getSoundVol());
                }
            }
            else if (slot2PopUp.pressed)
            {
                if (_hPowerUpManager.interChangePowerUps(1, i))
                {
                    _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG1, transform.position, _hProfile.getSoundVol());
                }
            }
            else if (slot3PopUp.pressed)
            {
                if (_hPowerUpManager.interChangePowerUps(2, i))
                {
                    _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG1, transform.position, _hProfile.getSoundVol());
                }
            }
            else if (slot4PopUp.pressed)
            {
                if (_hPowerUpManager.interChangePowerUps(3, i))
                {
                    _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BAG1, transform.position, _hProfile.getSoundVol());
                }
            }
            // Redraws the clicked inventory slot and all four popup slots after the swap attempt,
            // even if no popup slot was pressed.
            inventoryPowerUpsSprites[i].enableSlot(true, i);
            enablePowerUpsPopUp();
        }
    }

    /// <summary>
    /// Button handlers inventory1 to inventory24 pass their number minus one as the index.
    /// </summary>
    public void inventory1()
    {
        inventoryPressed(0);
    }
    public void inventory2()
    {
        inventoryPressed(1);
    }
    public void inventory3()
    {
        inventoryPressed(2);
    }
    public void inventory4()
    {
        inventoryPressed(3);
    }
    public void inventory5()
    {
        inventoryPressed(4);
    }
    public void inventory6()
    {
        inventoryPressed(5);
    }
    public void inventory7()
    {
        inventoryPressed(6);
    }
    public void inventory8()
    {
        inventoryPressed(7);
    }
    public void inventory9()
    {
        inventoryPressed(8);
    }
    public void inventory10()
    {
        inventoryPressed(9);
    }
    public void inventory11()
    {
        inventoryPressed(10);
    }
    public void inventory12()
    {
        inventoryPressed(11);
    }
    public void inventory13()
    {
        inventoryPressed(12);
    }
    public void inventory14()
    {
        inventoryPressed(13);
    }
    public void inventory15()
    {
        inventoryPressed(14);
    }
    public void inventory16()
    {
        inventoryPressed(15);
    }
    public void inventory17()
    {
        inventoryPressed(16);
    }
    public void inventory18()
    {
        inventoryPressed(17);
    }
    public void inventory19()
    {
        inventoryPressed(18);
    }
    public void inventory20()
    {
        inventoryPressed(19);
    }
    public void inventory21()
    {
        inventoryPressed(20);
    }
    public void inventory22()
    {
        inventoryPressed(21);
    }
    public void inventory23()
    {
        inventoryPressed(22);
    }
    public void inventory24()
    {
        inventoryPressed(23);
    }



    /// <summary>
    /// Refreshes the counts on every inventory sprite and the four main slots. The popup slots are
    /// not refreshed here.
    /// </summary>
    public void refreshQuantity()
    {
        for (int i = 0; i < inventoryPowerUpsSprites.Length; i++)
        {
            inventoryPowerUpsSprites[i].refreshQuantity();
        }
        slot1.refreshQuantity();
        slot2.refreshQuantity();
        slot3.refreshQuantity();
        slot4.refreshQuantity();
    }

    public void SaveConfig()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK, transform.position, _hProfile.getSoundVol());
        // Saves the layout through the manager, then reruns startWait so the main slots are filled
        // again from the manager's state.
        _hPowerUpManager.SavePowerUps();
        StartCoroutine(startWait());
        PanelPowerUps.SetActive(false);
    }
    /// <summary>
    /// Closes the popup without calling SavePowerUps or rerunning startWait, so the main slots are
    /// not redrawn here.
    /// </summary>
    public void ExitConfig()
    {
        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BACK, transform.position, _hProfile.getSoundVol());
        PanelPowerUps.SetActive(false);
    }
    
    
}
