/*
 * Acts as a static locator for the game's managers. The first request for a manager finds the root
 * "/Managers" object, reads the matching component from it and caches it in a static field; later
 * requests return the cache. The level manager differs: if Managers carries none, one is
 * instantiated from a prefab chosen by the static gameMode, so the mode must be set before the
 * first level-manager request. setMode and getMode read and write that shared static mode.
 */
using UnityEngine;

//
// Class: CGameManager. Object that reside in the application memory and connects the others.
//
public class CGameManager : MonoBehaviour
{
    /// <summary>
    /// MODE_SURVIVAL_SP is 1, MODE_UNDERGROUND 2 and MODE_MAX 3; the three aliases all equal
    /// MODE_HISTORY (0), compare equal to it and index the same prefab.
    /// </summary>
    public enum MODES
    {
        MODE_HISTORY = 0,
        MODE_SURVIVAL_SP,
        MODE_UNDERGROUND,
        MODE_MAX,
        MODE_CAMPAIGN = MODE_HISTORY, MODE_CAMPAIGN_SP = MODE_HISTORY, MODE_NORMAL_SP = MODE_HISTORY
    }
    public enum DIFFICULTIES { DIFFICULTY_EASY, DIFFICULTY_MEDIUM, DIFFICULTY_HARD }
    /// <summary>
    /// Static, so a value set through any instance's setMode is seen everywhere, including
    /// addLevelManager's prefab choice.
    /// </summary>
    public static MODES gameMode = MODES.MODE_HISTORY;

    public enum WORLDS
    {
        // history mode
        WORLD_1,
        WORLD_2,

        WORLD_MAX
    }

    public enum LEVELS
    {
        // history mode
        LEVEL_1,
        LEVEL_2,
        LEVEL_3,
        LEVEL_4,
        LEVEL_5,
        LEVEL_6,

        LEVEL_MAX
    }
    public static LEVELS level;

    // Cached results
    private static CSoundManager _hSoundManager = null;
    private static CEventManager _hEventManager = null;
    private static CLevelManager _hLevelManager = null;
    private static CInputManager _hInputManager = null;

    private static CWeaponManager _hWeaponManager = null;
    private static CItemManager _hItemManager = null;
    private static CHeroManager _hHeroManager = null;
    private static CEnemyManager _hEnemyManager = null;
    private static CTrapManager _hTrapManager = null;
    private static CQuestManager _hQuestManager = null;

    private static CPowerUpManager _hPowerUpManager = null;


    // Reference to the game objects of the managers
    private static GameObject _goManagers = null;

    // Array of all level generators
    public GameObject[] vgoLevelManager;

    // Sets the manager of the managers.
    static void _instanceManagers()
    {
        // Unity's overloaded == treats a destroyed object as null, so after Managers is destroyed
        // the next call searches again.
        if (_goManagers == null)
        {
            // The leading slash restricts the search to a root object; if none is found the field
            // stays null and the GetComponent calls that follow throw.
            _goManagers = GameObject.Find("/Managers");
        }
    }


    // We choose the level manager and add it at beginning
    public static void addLevelManager()
    {
        // Does nothing when a level manager is already cached or gameMode is MODE_MAX; history and
        // underground both expect a CHistoryLevelManager on their prefab.
        if (_hLevelManager == null && (gameMode == MODES.MODE_HISTORY || gameMode == MODES.MODE_UNDERGROUND))
        {
            // Reads _goManagers directly, so _instanceManagers must have run first, as
            // instanceLevelManager ensures.
            GameObject[] vgo = _goManagers.GetComponent<CGameManager>().vgoLevelManager;
            // The mode's number indexes the prefab array, e.g. MODE_UNDERGROUND (2) instantiates
            // vgoLevelManager[2]; a prefab without the component leaves the field null.
            _hLevelManager = ((GameObject)Instantiate(vgo[(int)gameMode])).GetComponent<CHistoryLevelManager>() as CLevelManager;
        }
        else if (_hLevelManager == null && gameMode == MODES.MODE_SURVIVAL_SP)
        {
            GameObject[] vgo = _goManagers.GetComponent<CGameManager>().vgoLevelManager;
            // MODE_SURVIVAL_SP (1) instantiates vgoLevelManager[1] and takes its
            // CSurvivalSPLevelManager.
            _hLevelManager = ((GameObject)Instantiate(vgo[(int)gameMode])).GetComponent<CSurvivalSPLevelManager>() as CLevelManager;
        }

    }

    // Request of the SoundManager reference
    public static CSoundManager instanceSoundManager()
    {
        // Every getter below uses the same lazy pattern: locate Managers, fetch the component
        // once, and reuse the cached reference afterwards.
        if (_hSoundManager == null)
        {
            _instanceManagers();
            _hSoundManager = _goManagers.GetComponent<CSoundManager>();
        }

        return _hSoundManager;
    }

    // Request of the EventManager reference
    public static CEventManager instanceEventManager()
    {
        if (_hEventManager == null)
        {
            _instanceManagers();
            _hEventManager = _goManagers.GetComponent<CEventManager>();
        }

        return _hEventManager;
    }

    // Request of the LevelManager reference
    public static CLevelManager instanceLevelManager()
    {
        if (_hLevelManager == null)
        {
            _instanceManagers();
            // A level manager attached to Managers itself takes priority; only when none is found
            // does addLevelManager build one from a prefab.
            _hLevelManager = _goManagers.GetComponent<CLevelManager>();

            addLevelManager();
        }

        return _hLevelManager;
    }

    // Request of the InputManager reference
    public static CInputManager instanceInputManager()
    {
        if (_hInputManager == null)
        {
            _instanceManagers();
            _hInputManager = _goManagers.GetComponent<CInputManager>();
        }

        return _hInputManager;
    }

    // Request of the WeaponManager reference
    public static CWeaponManager instanceWeaponManager()
    {
        if (_hWeaponManager == null)
        {
            _instanceManagers();
            _hWeaponManager = _goManagers.GetComponent<CWeaponManager>();
        }

        return _hWeaponManager;
    }

    // Request of the ItemManager reference
    public static CItemManager instanceItemManager()
    {
        if (_hItemManager == null)
        {
            _instanceManagers();
            _hItemManager = _goManagers.GetComponent<CItemManager>();
        }

        return _hItemManager;
    }

    // Request of the HeroManager reference
    public static CHeroManager instanceHeroManager()
    {
        if (_hHeroManager == null)
        {
            _instanceManagers();
            _hHeroManager = _goManagers.GetComponent<CHeroManager>();
        }

        return _hHeroManager;
    }

    // Request of the EnemyManager reference
    public static CEnemyManager instanceEnemyManager()
    {
        if (_hEnemyManager == null)
        {
            _instanceManagers();
            _hEnemyManager = _goManagers.GetComponent<CEnemyManager>();
        }

        return _hEnemyManager;
    }

    // Request of the TrapManager reference
    public static CTrapManager instanceTrapManager()
    {
        if (_hTrapManager == null)
        {
            _instanceManagers();
            _hTrapManager = _goManagers.GetComponent<CTrapManager>();
        }

        return _hTrapManager;
    }

    // Request of the QuestManager reference
    public static CQuestManager instanceQuestManager()
    {
        if (_hQuestManager == null)
        {
            _instanceManagers();
            _hQuestManager = _goManagers.GetComponent<CQuestManager>();
        }

        return _hQuestManager;
    }

    // Request of the PowerUpManager reference
    public static CPowerUpManager instancePowerUpManager()
    {
        if (_hPowerUpManager == null)
        {
            _instanceManagers();
            _hPowerUpManager = _goManagers.GetComponent<CPowerUpManager>();
        }

        return _hPowerUpManager;
    }

    // Sets the game mode
    public void setMode(MODES m)
    {
        // Writes the static field; it changes which level manager is created only if none has been
        // cached yet.
        gameMode = m;
    }

    // Gets the game mode
    public MODES getMode()
    {
        return gameMode;
    }
}
