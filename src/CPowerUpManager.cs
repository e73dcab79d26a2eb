/*
 * Keeps the player's power-ups in three arrays built from the profile: allPowerUps has one entry
 * per item type, activePowerUps holds the equipped slots, and inventoryPowerUps holds the
 * remaining configured ones. Awake makes hidden copies of four effect prefabs, and Start looks up
 * the profile, sound and event managers and launches StartConfig. StartConfig fills the arrays
 * and, after a delay, switches the manager to running. While running, Update steps each equipped
 * slot through active, cooldown and disabled states, and Press spends a unit, raises a pickup
 * event for the hero, plays effects and starts the cooldown. The arrays share PowerUp objects by
 * reference, so a change made through one array shows in the others.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CPowerUpManager : MonoBehaviour
{
    public ShopPowerUps shop;
    public SlotsPowerUps powerUpInterface;
    private bool _bPause = false;
    public GameObject fxKiller;
    /// <summary>
    /// Scene copy of fxKiller made once in Awake; effects moves and shows it, and destroyEffect
    /// hides it again, so the same object is reused for every use. The other three _effect fields
    /// work the same way.
    /// </summary>
    private GameObject _effectKiller;
    public GameObject fxFlameStorm;
    private GameObject _effectFlameStorm;
    public GameObject fxIceStorm;
    private GameObject _effectIceStorm;
    public GameObject fxFlute;
    private GameObject _effectFlute;
    /// <summary>
    /// Starts in WAIT, so Update and Press do nothing until running(), setBlock(false) or resume
    /// sets RUNNING; this also keeps Update away from the arrays before StartConfig has built them.
    /// </summary>
    private STATE_MANAGER state = STATE_MANAGER.STATE_WAIT;
    /// <summary>
    /// Number of item types that have no entry in configPowerUps, recounted by StartConfig and used
    /// to size the inventory array.
    /// </summary>
    public int nEmpty;
    /// <summary>
    /// Its CItem is retyped on each successful Press and sent as the event's item, so one object
    /// stands in as the picked-up item for every press.
    /// </summary>
    public GameObject testObject;
    private CEventManager _hEventManager;
    /// <summary>
    /// Single event object made in Awake and refilled with item, hero and time before each newEvent
    /// call in Press.
    /// </summary>
    private CEventPickupItem _hEventPickup;
    private CSoundManager _hSoundManager;
    private CProfile _hProfile;
    private GameObject hero;
    private CHero _hHero;
    /// <summary>
    /// Configured power-ups that are not equipped, built by StartConfig; interChangePowerUps swaps
    /// entries between this array and activePowerUps.
    /// </summary>
    CPowerUpManager.PowerUp[] inventoryPowerUps;
    /// <summary>
    /// Equipped slots, CProfile.MAX_ACTIVE_POWERUPS long, filled from the profile's indices into
    /// allPowerUps; a slot can be null, which the getters below turn into default values.
    /// </summary>
    CPowerUpManager.PowerUp[] activePowerUps;
    [SerializeField]
    public CPowerUpManager.PowerUp[] configPowerUps;
    [NonSerialized]
    public CPowerUpManager.PowerUp[] allPowerUps;
    public enum POWERUP_WORLD
    {
        POWERUP_WORLD01,
        POWERUP_WORLD02,
        POWERUP_WORLD03
    }
    public enum STATE_MANAGER
    {
        STATE_RUNNING,
        STATE_WAIT,
        STATE_PAUSE
    }
    /// <summary>
    /// STATE_NULL marks types missing from configPowerUps, and those never reach the inventory.
    /// STATE_EMPTY is only what the getters return for a null slot.
    /// </summary>
    public enum STATE_SLOT
    {
        STATE_ACTIVE,
        STATE_COOLDOWN,
        STATE_DISABLED,
        STATE_EMPTY,
        STATE_NULL
    }

    /// <summary>
    /// One power-up entry. The designer sets type, cooldown (in seconds), state and price.
    /// currentCooldown counts down in Update, preState is the state restored after DISABLED, and
    /// quantity is a copy of the profile's count.
    /// </summary>
    [System.Serializable]
    public class PowerUp
    {
        public CItemManager.ITEM_TYPE type;
        float _currentCooldown;
        public int cooldown;
        public STATE_SLOT state;
        STATE_SLOT _preState;
        public int priceCoins;
        public POWERUP_WORLD world;
        int _quantity;
        public float currentCooldown
        {
            get { return _currentCooldown; }
            set { _currentCooldown = value; }
        }
        public STATE_SLOT preState
        {
            get { return _preState; }
            set { _preState = value; }
        }
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }
    /// <summary>
    /// Instantiates the four effects once and hides them, so effects only has to move, scale and
    /// enable them.
    /// </summary>
    void Awake()
    {
        state = CPowerUpManager.STATE_MANAGER.STATE_WAIT;
        _hEventPickup = new CEventPickupItem();
        _effectKiller = (GameObject)Instantiate(fxKiller);
        _effectFlameStorm = (GameObject)Instantiate(fxFlameStorm);
        _effectIceStorm = (GameObject)Instantiate(fxIceStorm);
        _effectFlute = (GameObject)Instantiate(fxFlute);

        _effectKiller.SetActive(false);
        _effectFlameStorm.SetActive(false);
        _effectIceStorm.SetActive(false);
        _effectFlute.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        _hSoundManager = CGameManager.instanceSoundManager();
        _hEventManager = CGameManager.instanceEventManager();
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        // The hero is not looked up in the "menu2" scene, so hero and _hHero stay null there.
        if (Application.loadedLevelName != "menu2")
        {
            hero = CGameManager.instanceHeroManager().getHero(0);
            _hHero = hero.GetComponent<CHero>();
        }
        // Runs as a coroutine, so the arrays stay null for a while after Start; state remains WAIT
        // until StartConfig's own running() call flips it.
        StartCoroutine(StartConfig(0.0f));
    }
    /// <summary>
    /// Used as the x and z scale of the flame, ice and flute effects while y stays 1; posEffect is
    /// where those three are placed.
    /// </summary>
    public float effectSize = 1.0f;
    public Vector3 posEffect = new Vector3(0, 0, 0);

    // Update is called once per frame
    void Update()
    {
        if (state == STATE_MANAGER.STATE_RUNNING)
        {
            // Advances each equipped slot's state machine once per frame: ACTIVE goes to DISABLED
            // when stock is gone, DISABLED returns to preState when stock is back, and COOLDOWN
            // counts down back to ACTIVE.
            for (int i = 0; i < activePowerUps.Length; ++i)
            {
                switch (activePowerUps[i].state)
                {
                    case STATE_SLOT.STATE_ACTIVE:
                        // In survival mode, hourglass and both heart types are forced to DISABLED
                        // without saving preState.
                        if (_hProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
                        {
                            if (activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HOURGLASS ||
                                activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HEART ||
                                activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HEART2)
                            {
                                activePowerUps[i].state = STATE_SLOT.STATE_DISABLED;
                            }
                        }
                        // Out of stock: remember the current state, then disable. If the survival
                        // branch above has just disabled the slot, preState becomes DISABLED here.
                        if (activePowerUps[i].quantity <= 0)
                        {
                            activePowerUps[i].preState = activePowerUps[i].state;
                            activePowerUps[i].state = STATE_SLOT.STATE_DISABLED;
                        }
                        break;
                    // A disabled slot with stock returns to whatever preState holds, ACTIVE or
                    // COOLDOWN. In survival mode the three blocked types stay disabled whatever
                    // their quantity.
                    case STATE_SLOT.STATE_DISABLED:
                        if (_hProfile.getMode() == CProfile.MODE.MODE_SURVIVAL)
                        {
                            if (activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HOURGLASS ||
                                activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HEART ||
                                activePowerUps[i].type == CItemManager.ITEM_TYPE.TYPE_HEART2)
                            {
                                activePowerUps[i].state = STATE_SLOT.STATE_DISABLED;
                            }
                            else if (activePowerUps[i].quantity > 0)
                            {
                                activePowerUps[i].state = activePowerUps[i].preState;
                            }
                        }
                        else if (activePowerUps[i].quantity > 0)
                        {
                            activePowerUps[i].state = activePowerUps[i].preState;
                        }
                        break;
                    // Counts down by frame time; with cooldown 10, after about ten seconds
                    // currentCooldown drops below 0, is refilled to 10, and the slot becomes
                    // ACTIVE again. Stock is checked first, so a slot that runs out mid-cooldown
                    // goes DISABLED with preState COOLDOWN.
                    case STATE_SLOT.STATE_COOLDOWN:
                        activePowerUps[i].currentCooldown -= Time.deltaTime;
                        if (activePowerUps[i].quantity <= 0)
                        {
                            activePowerUps[i].preState = activePowerUps[i].state;
                            activePowerUps[i].state = STATE_SLOT.STATE_DISABLED;
                        }
                        else if (activePowerUps[i].currentCooldown < 0)
                        {
                            activePowerUps[i].currentCooldown = activePowerUps[i].cooldown;
                            activePowerUps[i].state = STATE_SLOT.STATE_ACTIVE;
                        }
                        break;
                }
            }
        }
    }

    IEnumerator StartConfig(float wait)
    {

        yield return new WaitForSeconds(wait);

        nEmpty = 0;

        // Builds one fresh entry per type from 0 to TYPE_MAX-1, taking quantity from the profile
        // and price, state and cooldown from the config table.
        allPowerUps = new PowerUp[(int)CItemManager.ITEM_TYPE.TYPE_MAX];
        for (int i = 0; i < (int)CItemManager.ITEM_TYPE.TYPE_MAX; ++i) {
            PowerUp aux = new PowerUp();
            aux.type = (CItemManager.ITEM_TYPE)(i);
            aux.quantity = _hProfile.getPowerUpQuantity(i);
            bool find = false;
            int findedPrice = 0;
            int cooldown = 0;
            STATE_SLOT findedState = STATE_SLOT.STATE_NULL;
            for (int j = 0; j < configPowerUps.Length; ++j)
            {
                
                if (configPowerUps[j].type == aux.type)
                {
                    find = true;
                    findedPrice = configPowerUps[j].priceCoins;
                    findedState = configPowerUps[j].state;
                    cooldown = configPowerUps[j].cooldown;
                }
            }
            if (find)
            {
                aux.priceCoins = findedPrice;
                aux.state = findedState;
                aux.cooldown = cooldown;
            }
            else {
                // A type with no config entry is counted in nEmpty and marked STATE_NULL; its
                // price and cooldown stay 0.
                nEmpty++;
                aux.state = STATE_SLOT.STATE_NULL;
            }
            allPowerUps[i] = aux;
        }

        // Each slot takes the allPowerUps entry at the profile's index. A negative index resets
        // the profile's power-ups and starts another StartConfig, while this run carries on with
        // that slot left null.
        activePowerUps = new PowerUp[CProfile.MAX_ACTIVE_POWERUPS];
        for (int i = 0; i < CProfile.MAX_ACTIVE_POWERUPS; ++i) {
            PowerUp aux = new PowerUp();
            if(_hProfile.getActivePowerUp(i) >= 0) activePowerUps[i] = allPowerUps[_hProfile.getActivePowerUp(i)];
            else {
                activePowerUps[i] = null;
                _hProfile.resetPowerUps();
                StartCoroutine(StartConfig(0.0f));
            }
        }

        // Inventory size is all types minus unconfigured ones minus equipped slots; for example,
        // 30 types with 6 unconfigured and 4 slots gives 20.
        int index = allPowerUps.Length - nEmpty - CProfile.MAX_ACTIVE_POWERUPS;
        CPowerUpManager.PowerUp[] powerUpsAux = new CPowerUpManager.PowerUp[index];
        int auxIndex = 0;
        for (int i = 0; i < allPowerUps.Length; ++i)
        {
            // Leaves out the types in slots 0 through 3 and unconfigured types. A null slot yields
            // TYPE_MAX, which matches no entry. The auxIndex test stops writes past the end if the
            // counts disagree.
            if (allPowerUps[i].type != getTypeActivePowerUp(0) &&
                allPowerUps[i].type != getTypeActivePowerUp(1) &&
                allPowerUps[i].type != getTypeActivePowerUp(2) &&
                allPowerUps[i].type != getTypeActivePowerUp(3) &&
                allPowerUps[i].state != STATE_SLOT.STATE_NULL &&
                auxIndex < powerUpsAux.Length)
            {
                powerUpsAux[auxIndex] = allPowerUps[i];
                auxIndex++;
            }
        }
        inventoryPowerUps = powerUpsAux;
        // The manager starts running after 3 seconds in play scenes and at once in "menu2".
        float auxrunning = 3.0f;
        if (Application.loadedLevelName == "menu2") auxrunning = 0.0f;
        StartCoroutine(running(auxrunning));
    }

    IEnumerator running(float wait) {
        yield return new WaitForSeconds(wait);
        // Sets RUNNING whatever the state is by then, including a pause or block made during the
        // wait.
        state = CPowerUpManager.STATE_MANAGER.STATE_RUNNING;
    }

    public STATE_MANAGER getState()
    {
        return state;
    }

    public int getPrice(CItemManager.ITEM_TYPE type)
    {
        return allPowerUps[getPowerUp(type)].priceCoins;
    }

    public int getQuantity(CItemManager.ITEM_TYPE type)
    {
        return allPowerUps[getPowerUp(type)].quantity;
    }

    /// <summary>
    /// Reads the profile directly instead of the cached quantity. The two can differ until
    /// updatePowerUp copies the profile value back.
    /// </summary>
    public int getProfileQuantity(CItemManager.ITEM_TYPE type)
    {
        return _hProfile.getPowerUpQuantity((int) type);
    }

    public int getCooldown(CItemManager.ITEM_TYPE type)
    {
        return allPowerUps[getPowerUp(type)].cooldown;
    }

    public bool addQuantity(CItemManager.ITEM_TYPE type, int i)
    {
        // Total cost is unit price times count; a price of 50 and i = 3 costs 150. Nothing is
        // refreshed unless both the affordability check and the profile's addPowerUp succeed.
        int price = allPowerUps[getPowerUp(type)].priceCoins * i;
        if (_hProfile.canAfford(price))
        {
            if (_hProfile.addPowerUp((int)type, i, price))
            {
                updatePowerUp(type);
                shop.refreshQuantity();
                return true;
            }
            else return false;
        }
        else return false;
    }

    /// <summary>
    /// Copies the profile's count into every array that holds this type. The arrays share objects,
    /// so the same entry can be written more than once.
    /// </summary>
    public void updatePowerUp(CItemManager.ITEM_TYPE type)
    {
        if (getPowerUp(type) != (int)CItemManager.ITEM_TYPE.TYPE_MAX)
            allPowerUps[getPowerUp(type)].quantity = _hProfile.getPowerUpQuantity((int)type);
        if (getPowerUpInventory(type) != (int)CItemManager.ITEM_TYPE.TYPE_MAX)
            inventoryPowerUps[getPowerUpInventory(type)].quantity = _hProfile.getPowerUpQuantity((int)type);
        if (getPowerUpActive(type) != (int)CItemManager.ITEM_TYPE.TYPE_MAX)
            activePowerUps[getPowerUpActive(type)].quantity = _hProfile.getPowerUpQuantity((int)type);
    }

    /// <summary>
    /// Linear search that returns TYPE_MAX as the not-found value; updatePowerUp compares against
    /// it. The two searches below follow the same rule.
    /// </summary>
    public int getPowerUp(CItemManager.ITEM_TYPE type)
    {
        for(int i = 0; i < allPowerUps.Length;++i){
            if(allPowerUps[i].type == type){
                return i;
            }
        }
        return (int)CItemManager.ITEM_TYPE.TYPE_MAX;
    }

    public int getPowerUpActive(CItemManager.ITEM_TYPE type)
    {
        for (int i = 0; i < activePowerUps.Length; ++i)
        {
            if (activePowerUps[i].type == type)
            {
                return i;
            }
        }
        return (int)CItemManager.ITEM_TYPE.TYPE_MAX;
    }

    public int getPowerUpInventory(CItemManager.ITEM_TYPE type)
    {
        for (int i = 0; i < inventoryPowerUps.Length; ++i)
        {
            if (inventoryPowerUps[i].type == type)
            {
                return i;
            }
        }
        return (int)CItemManager.ITEM_TYPE.TYPE_MAX;
    }

    /// <summary>
    /// Writes each equipped slot's type into the current character's power-up list, then saves
    /// through ParseManager when one exists. Returns true in every case.
    /// </summary>
    public bool SavePowerUps()
    {

        for (int i = 0; i < CProfile.MAX_ACTIVE_POWERUPS; ++i)
        {
            CProfile.CHARACTER_CONFIG charAux = _hProfile.getCharacter();
            charAux.currentInfo.powerUp[i] = ((int)activePowerUps[i].type);
        }

        if (ParseManager.Instance != null)
            ParseManager.Instance.saveGame();
        return true;

    }

    /// <summary>
    /// true stops Update and Press by setting WAIT; false sets RUNNING even if the manager was
    /// paused.
    /// </summary>
    public void setBlock(bool block)
    {
        if (block)
        {
            state = CPowerUpManager.STATE_MANAGER.STATE_WAIT;
        }
        else
        {
            state = CPowerUpManager.STATE_MANAGER.STATE_RUNNING;
        }
    }

    /// <summary>
    /// Works only while running, on a non-null ACTIVE slot with stock, and only if the profile
    /// accepts usePowerUp for that slot's index. On success it raises the pickup event, plays
    /// effects, starts a full cooldown and lowers the cached quantity to match the profile. Any
    /// failed check ends in the wrong-button sound and false.
    /// </summary>
    public bool Press(int nSlot)
    {
        if (state == STATE_MANAGER.STATE_RUNNING)
        {
            if (activePowerUps[nSlot] != null)
            {
                if (activePowerUps[nSlot].state == STATE_SLOT.STATE_ACTIVE)
                {
                    if (activePowerUps[nSlot].quantity > 0)
                    {
                        if (_hProfile.usePowerUp(_hProfile.getActivePowerUp(nSlot)))
                        {
                            testObject.GetComponent<CItem>().setType(activePowerUps[nSlot].type);
                            this._hEventPickup.goItem = testObject;
                            this._hEventPickup.goHero = hero;
                            this._hEventPickup.fTime = Time.time;
                            this._hEventManager.newEvent(this._hEventPickup, false);
                            effects(activePowerUps[nSlot].type);
                            activePowerUps[nSlot].state = STATE_SLOT.STATE_COOLDOWN;
                            activePowerUps[nSlot].currentCooldown = activePowerUps[nSlot].cooldown;
                            activePowerUps[nSlot].quantity--;
                            return true;
                        }
                        else
                        {
                            Debug.Log("RELOAD POWERUP");
                        }
                    }
                }
            }
        }

        _hSoundManager.playSound(CSoundManager.SOUND.SND_BUTTON_WRONG, this.transform.position, _hProfile.getSoundVol());
        return false;
    }

    /// <summary>
    /// Hides the effect of the given type after the wait. Every trigger starts its own timer, so an
    /// earlier timer can hide an effect that was shown again later.
    /// </summary>
    IEnumerator destroyEffect(CItemManager.ITEM_TYPE type, float wait)
    {
        yield return new WaitForSeconds(wait);
        switch (type)
        {
            case CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER:
                _effectFlameStorm.SetActive(false);
                break;
            case CItemManager.ITEM_TYPE.TYPE_FREEZER:
                _effectIceStorm.SetActive(false);
                break;
            case CItemManager.ITEM_TYPE.TYPE_FLUTE:
                _effectFlute.SetActive(false);
                break;
            case CItemManager.ITEM_TYPE.TYPE_KILLER:
                _effectKiller.SetActive(false);
                break;
        }
    }

    private void effects(CItemManager.ITEM_TYPE type)
    {
        // With effectSize 2, the flame, ice and flute effects get scale (2, 1, 2).
        Vector3 size = new Vector3(effectSize, 1.0f, effectSize);
        switch (type)
        {
            case CItemManager.ITEM_TYPE.TYPE_POTION:
            case CItemManager.ITEM_TYPE.TYPE_SKELETON:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_BAD_ITEM, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_FLAMETHROWER:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_RUNEFIRE_FX, this.transform.position, this._hProfile.getSoundVol());
                this._effectFlameStorm.transform.position = posEffect;
                this._effectFlameStorm.transform.localScale = size;
                this._effectFlameStorm.SetActive(true);
                StartCoroutine(destroyEffect(type, 5.0f));
                break;
            case CItemManager.ITEM_TYPE.TYPE_FREEZER:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_RUNEICE_FX, this.transform.position, this._hProfile.getSoundVol());
                this._effectIceStorm.transform.position = posEffect;
                this._effectIceStorm.transform.localScale = size;
                this._effectIceStorm.SetActive(true);
                StartCoroutine(destroyEffect(type, 5.0f));
                break;
            case CItemManager.ITEM_TYPE.TYPE_HEART:
            case CItemManager.ITEM_TYPE.TYPE_DEMON:
            case CItemManager.ITEM_TYPE.TYPE_TREE:
            case CItemManager.ITEM_TYPE.TYPE_BOMB:
            case CItemManager.ITEM_TYPE.TYPE_MEAT:
            case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
            case CItemManager.ITEM_TYPE.TYPE_OPTION1:
            case CItemManager.ITEM_TYPE.TYPE_HEART2:
            case CItemManager.ITEM_TYPE.TYPE_TORCH:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
            case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
            case CItemManager.ITEM_TYPE.TYPE_SHIELD3:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_SHIELD, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_DEATH:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_BAD_ITEM, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_GROWUP:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GROWUP, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_GROWDOWN:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GROWDOWN, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
            case CItemManager.ITEM_TYPE.TYPE_SPEED:
            case CItemManager.ITEM_TYPE.TYPE_JUMP:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM, this.transform.position, this._hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
            case CItemManager.ITEM_TYPE.TYPE_RUNE:
                this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM, this.transform.position, this._hProfile.getSoundVol());
                break;
            // Unlike the other effects, this one is placed at the hero's position, and its sound
            // is played without the profile volume.
            case CItemManager.ITEM_TYPE.TYPE_KILLER:
                {
                    this._hSoundManager.playSound(CSoundManager.SOUND.SND_THUNDER, hero.transform.position);
                    this._effectKiller.transform.position = hero.transform.position;
                    this._effectKiller.SetActive(true);
                    StartCoroutine(destroyEffect(type, 1.0f));
                    break;
                }
            case CItemManager.ITEM_TYPE.TYPE_FLUTE:
                {
                    this._hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_FLUTE, this.transform.position, this._hProfile.getSoundVol());
                    this._effectFlute.transform.position = posEffect;
                    this._effectFlute.transform.localScale = size;
                    this._effectFlute.SetActive(true);
                    StartCoroutine(destroyEffect(type, 5.0f));
                    break;
                }
        }

    }

    /// <summary>
    /// Shows the flute effect and sound without using a slot or spending stock.
    /// </summary>
    public void pickUpFlute()
    {
        effects(CItemManager.ITEM_TYPE.TYPE_FLUTE);
    }

    IEnumerator enablePowerUp(CPowerUpManager.PowerUp slot)
    {
        yield return new WaitForSeconds(slot.cooldown);
        slot.state = CPowerUpManager.STATE_SLOT.STATE_ACTIVE;
    }

    /// <summary>
    /// Swaps the two array entries by reference, with no check of indices or types, and always
    /// returns true. The profile only sees the change once SavePowerUps runs.
    /// </summary>
    public bool interChangePowerUps(int nactive, int ninventory)
    {
        CPowerUpManager.PowerUp pActive = activePowerUps[nactive];
        activePowerUps[nactive] = inventoryPowerUps[ninventory];
        inventoryPowerUps[ninventory] = pActive;
        return true;
    }
    /// <summary>
    /// A null slot gives TYPE_MAX, which StartConfig relies on so an empty slot excludes nothing.
    /// The getters below likewise return 0 or STATE_EMPTY for null slots.
    /// </summary>
    public CItemManager.ITEM_TYPE getTypeActivePowerUp(int i)
    {
        if (activePowerUps[i] != null)
            return activePowerUps[i].type;
        else return CItemManager.ITEM_TYPE.TYPE_MAX;
    }
    public CItemManager.ITEM_TYPE getTypeInventoryPowerUp(int i)
    {
        if (inventoryPowerUps[i] != null)
            return inventoryPowerUps[i].type;
        else return CItemManager.ITEM_TYPE.TYPE_MAX;
    }
    public int getCooldownInventoryPowerUp(int i)
    {
        if (inventoryPowerUps[i] != null)
            return inventoryPowerUps[i].cooldown;
        else return 0;
    }
    public int getQuantityInventoryPowerUp(int i)
    {
        if (inventoryPowerUps[i] != null)
            return inventoryPowerUps[i].quantity;
        else return 0;
    }

    public CPowerUpManager.PowerUp getInventoryPowerUp(int i)
    {
        return inventoryPowerUps[i];
    }
    /// <summary>
    /// Returns the manager's own array, not a copy, so changes made by callers affect the manager.
    /// </summary>
    public CPowerUpManager.PowerUp[] getInventoryPowerUps()
    {
        return inventoryPowerUps;
    }

    public CPowerUpManager.STATE_SLOT getStateInventoryPowerUp(int i)
    {
        if (inventoryPowerUps[i] != null)
            return inventoryPowerUps[i].state;
        else return CPowerUpManager.STATE_SLOT.STATE_EMPTY;
    }

    public int getCooldownActivePowerUp(int i)
    {
        if (activePowerUps[i] != null)
            return activePowerUps[i].cooldown;
        else return 0;
    }

    public float getCurrentCooldownActivePowerUp(int i)
    {
        if (activePowerUps[i] != null)
            return activePowerUps[i].currentCooldown;
        else return 0;
    }

    public int getQuantityActivePowerUp(int i)
    {
        if (activePowerUps[i] != null)
            return activePowerUps[i].quantity;
        else return 0;
    }
    public CPowerUpManager.PowerUp getActivePowerUp(int i)
    {
        return activePowerUps[i];
    }

    public CPowerUpManager.STATE_SLOT getStateActivePowerUp(int i)
    {
        if (activePowerUps[i] != null)
            return activePowerUps[i].state;
        else return CPowerUpManager.STATE_SLOT.STATE_EMPTY;
    }

    public Color cooldownBackColor = Color.blue;
    public Color cooldownColor = Color.blue;

    public void pause()
    {
        _bPause = true;
        // Update and Press stop while state is PAUSE.
        state = CPowerUpManager.STATE_MANAGER.STATE_PAUSE;
    }

    public void resume()
    {
        _bPause = false;
        // Returns to RUNNING only if still paused, so a setBlock(true) made during the pause keeps
        // the manager in WAIT.
        if (state == CPowerUpManager.STATE_MANAGER.STATE_PAUSE)
            state = CPowerUpManager.STATE_MANAGER.STATE_RUNNING;
    }
}
