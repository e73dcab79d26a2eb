/*
 * Spawns items and enemies inside a spherical zone while a tracked target is near it. Each frame,
 * a general zone measures the distance from the level manager's target to itself. It then switches
 * itself and its child subzones on or off together, and it also forwards respawn permission and
 * mission resets to every subzone. While a zone is enabled it advances its own clock and, per item
 * and enemy type, spawns a set number after a start time. After that it refills up to a
 * time-dependent maximum at a time-dependent interval, and releaseItem and enemyDead lower the
 * counts so refills can resume.
 */
using UnityEngine;

public class CSpawnZone : MonoBehaviour
{
    public static int MAX_GROUPS = 64;
    public static bool bPause = false;

    public int iIdZone;
    public bool bGeneral;

    /// <summary>
    /// Subzones stored by their iIdZone; only a general zone fills this array.
    /// </summary>
    CSpawnZone[] _vSpawnSubZones = null;

    private float _fRadius;

    private bool _bEnabled;
    /// <summary>
    /// Seconds spent enabled and unpaused since the last config or mission reset; drives every A +
    /// B*t + C*t*t curve below.
    /// </summary>
    private float _fCurrentTime;

    // Item
    private CLevelManager.STRITEMCONFIG[] _strItemConfig;
    private int _iMaxItems;
    private bool _bCanRespawnItems = false;
    private int _iNumItems = 0;

    // Enemy
    private CLevelManager.STRENEMYCONFIG[] _strEnemyConfig;
    private int _iMaxEnemies;
    private bool _bCanRespawnEnemies = false;
    private int _iNumEnemies = 0;

    // References
    private CLevelManager _hLevelManager;
    private CItemManager _hItemManager;
    private CEnemyManager _hEnemyManager;
    private CHeroManager _hHeroManager;
    private CHero _hHero;

    //---------- Functions ----------

    void Awake()
    {
        _hLevelManager = CGameManager.instanceLevelManager();
        _hItemManager = CGameManager.instanceItemManager();
        _hEnemyManager = CGameManager.instanceEnemyManager();
        _hHeroManager = CGameManager.instanceHeroManager();

        // Get number of subzones
        int iSubzones = 0;
        // Counted first so the array can be sized exactly before it is filled.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            CSpawnZone zone = this.transform.GetChild(i).GetComponent<CSpawnZone>();
            if (zone != null)
            {
                iSubzones++;
            }
        }
        _vSpawnSubZones = new CSpawnZone[iSubzones];
        // Requires a SphereCollider on this object; its radius becomes the activation distance,
        // and the collider is then disabled so it takes no part in physics.
        _fRadius = ((SphereCollider)this.collider).radius; 
        this.collider.enabled = false;
        _iNumItems = 0;
        _bCanRespawnItems = false;
        _bCanRespawnEnemies = false;
        _bEnabled = false;

        if (!bGeneral)
        {
            return;
        }

        // Fill array
        for (int i = 0; i < this.transform.childCount; i++)
        {
            CSpawnZone zone = this.transform.GetChild(i).GetComponent<CSpawnZone>();
            if (zone != null)
            {
                // Children are stored by their own id, not by child order, so subzone ids must be
                // 0 to count-1 with each one used once.
                _vSpawnSubZones[zone.getId()] = zone;
            }
        }
    }

    //  Update
    //------------------------------------
    void Update()
    {
        // Subzones keep their own clock and spawning, but only their general zone switches them on
        // and off.
        if (_bEnabled && !bPause)
        {
            _fCurrentTime += Time.deltaTime;
            _respawnItems();
            _respawnEnemies();
        }

        if (!bGeneral)
        {
            return;
        }
        // Activation uses a plain distance test against the stored radius rather than trigger
        // events.
        GameObject go = _hLevelManager.getTarget(false, false, this.transform.position);
        if (go == null)
        {
            return;
        }
        if (Vector3.Distance(go.transform.position, this.transform.position) < _fRadius)
        {
            setEnabled(true);
        }
        else
        {
            setEnabled(false);
        }
    }

    public void setEnabled(bool bEnabled)
    {
        _bEnabled = bEnabled;
        if (!bGeneral)
        {
            return;
        }
        for (int i = 0; i < _vSpawnSubZones.Length; i++)
        {
            _vSpawnSubZones[i].setEnabled(bEnabled);
        }
    }

    //------------------------------------
    // Items
    //------------------------------------
    //  _respawnItems
    //------------------------------------
    private void _respawnItems()
    {
        // Both the respawn permission and the zone-wide cap are checked once, before the loop over
        // types.
        if (!_bCanRespawnItems || _iNumItems >= _iMaxItems)
        {
            return;
        }
        // Walks item types 0 to 44, and each index is also the CItemManager.ITEM_TYPE value, so
        // the config array needs at least 45 entries.
        for (int i = 0; i < 45; i++)
        {
            // The allowed maximum for a type is fMaxA + fMaxB*t + fMaxC*t*t, and types whose
            // maximum is not positive at this time are skipped; for example, A 2, B 0.1 and C 0 at
            // t 10 give 3.
            if (_strItemConfig[i].fMaxA + (_fCurrentTime * _strItemConfig[i].fMaxB) + (_fCurrentTime * _fCurrentTime * _strItemConfig[i].fMaxC) <= 0)
            {
                continue;
            }
            // First phase: once fStartTime has passed, the inumStart items are spawned one per
            // frame, and only a successful respawn uses one up.
            if (_strItemConfig[i].inumStart > 0) // Still items to start ?
            {
                if (_fCurrentTime > _strItemConfig[i].fStartTime)
                {
                    // Passes a random hero's position, with 4 and 30 as the range arguments.
                    if (_hItemManager.respawnItem((CItemManager.ITEM_TYPE)i, _strItemConfig[i], this, _hHeroManager.getRandomHero().transform.position, 4f, 30f))
                    {
                        _strItemConfig[i].inumStart--;
                        _strItemConfig[i].iNumItems++;
                        _iNumItems++;
                    }
                }
            }
            else if (_strItemConfig[i].iNumItems < (int)(_strItemConfig[i].fMaxA + (_fCurrentTime * _strItemConfig[i].fMaxB) + (_fCurrentTime * _fCurrentTime * _strItemConfig[i].fMaxC)))
            {
                // Refill phase: while fewer than the truncated maximum are alive, wait time builds
                // up. With fRespawnTimeA 5 and B and C at 0, one item is added for every 5 seconds
                // spent below the cap.
                _strItemConfig[i].fWait += Time.deltaTime;
                if (_strItemConfig[i].fWait >= _strItemConfig[i].fRespawnTimeA + (_fCurrentTime * _strItemConfig[i].fRespawnTimeB) + (_fCurrentTime * _fCurrentTime * _strItemConfig[i].fRespawnTimeC))
                {
                    if (_hItemManager.respawnItem((CItemManager.ITEM_TYPE)i, _strItemConfig[i], this, _hHeroManager.getRandomHero().transform.position, 4f, 30f))
                    {
                        _strItemConfig[i].iNumItems++;
                        _iNumItems++;
                        // The wait restarts only after a successful spawn, so a failed attempt is
                        // retried on the next frame.
                        _strItemConfig[i].fWait = 0f;
                    }
                }
            }
        }
    }

    //  setItemConfig
    //------------------------------------
    public void setItemConfig(CLevelManager.STRITEMCONFIG[] strItemConfig, int iMaxItems, CLevelManager.STRITEMCONFIG[] strCrystalConfig, int iMaxCrystals)
    {
        // Restarts the zone clock so the curves begin from t 0 with the new configuration.
        _fCurrentTime = 0.0f;
        _strItemConfig = strItemConfig;
        _iMaxItems = iMaxItems;
    }

    //  resetMission
    //------------------------------------
    public void resetMission()
    {
        // Every zone restarts its clock, but only a general zone goes on to reset its subzones and
        // item counts.
        _fCurrentTime = 0.0f;
        if (!bGeneral)
        {
            return;
        }
        // Reset subzones
        for (int i = 0; i < _vSpawnSubZones.Length; i++)
        {
            _vSpawnSubZones[i].resetMission();
        }

        // Reset item configurations
        for (int i = 0; i < 45; i++)
        {
            // Clears the live item counts per type and for the zone, so refilling starts from
            // empty.
            _strItemConfig[i].iNumItems = 0;
            _iNumItems = 0;
        }
    }

    //  releaseItem
    //------------------------------------
    public void releaseItem(CItemManager.ITEM_TYPE type)
    {
        // Undoes the increment made on spawn; the type's enum value indexes the config array.
        _strItemConfig[(int)type].iNumItems--;
        _iNumItems--;
    }

    //  setCanRespawnItems
    //------------------------------------
    public void setCanRespawnItems(bool bCanRespawnItems)
    {
        _bCanRespawnItems = bCanRespawnItems;
        if (!bGeneral)
        {
            return;
        }
        for (int i = 0; i < _vSpawnSubZones.Length; i++)
        {
            _vSpawnSubZones[i].setCanRespawnItems(bCanRespawnItems);
        }
    }

    //------------------------------------
    // Enemy
    //------------------------------------
    //  _respawnEnemies
    //------------------------------------
    void _respawnEnemies()
    {
        // These defaults are replaced per enemy type in the loop below.
        Vector3 vCenter = this.gameObject.transform.position;
        float fRadialMin = 0.0f;
        float fRadialDist = this.transform.GetComponent<SphereCollider>().radius;

        // Hero 0 is fetched on each call, even when spawning is not currently allowed.
        _hHero = _hHeroManager.getHero(0).GetComponent<CHero>();
        if (!_bCanRespawnEnemies || _iNumEnemies >= _iMaxEnemies)
        {
            return;
        }
        uint i;
        // Walks enemy types 0 to 21, casting each index to CEnemyManager.ENEMY_TYPE; the zone cap
        // is rechecked per type, so spawning stops as soon as the cap is reached.
        for (i = 0; i < 22; i++)
        {
            if (_iNumEnemies >= _iMaxEnemies)
            {
                return;
            }
            if (_strEnemyConfig[i].fMaxA + (_fCurrentTime * _strEnemyConfig[i].fMaxB) + (_fCurrentTime * _fCurrentTime * _strEnemyConfig[i].fMaxC) <= 0)
            {
                continue;
            }

            // INZONE, CHANGE_ZONE and any other type pass the zone's centre with a range of 0 to
            // the sphere radius; AROUND_PLAYER passes hero 0's position with a range of 4 to 30.
            switch (_strEnemyConfig[i].respawnType)
            {
            case CBehaviorFactory.RESPAWN_TYPE.INZONE:
            case CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE:
                vCenter = this.gameObject.transform.position;
                fRadialMin = 0.0f;
                fRadialDist = this.transform.GetComponent<SphereCollider>().radius;
                break;
            case CBehaviorFactory.RESPAWN_TYPE.AROUND_PLAYER:
                vCenter = _hHero.transform.position;
                fRadialMin = 4f;
                fRadialDist = 30f;
                break;
            default:
                vCenter = this.gameObject.transform.position;
                fRadialMin = 0.0f;
                fRadialDist = this.transform.GetComponent<SphereCollider>().radius;
                break;
            }

            // Same start-then-refill scheme as for items, using the enemy config and the centre
            // and range chosen above.
            if (_strEnemyConfig[i].inumStart > 0) // Still enemies to start ?
            {
                if (_fCurrentTime > _strEnemyConfig[i].fStartTime)
                {
                    if (_hEnemyManager.respawnEnemy((CEnemyManager.ENEMY_TYPE)i, _strEnemyConfig[i], this, vCenter, fRadialMin, fRadialDist))
                    {
                        _strEnemyConfig[i].inumStart--;
                        _strEnemyConfig[i].iNumEnemies++;
                        _iNumEnemies++;
                    }
                }
            }
            else if (_strEnemyConfig[i].iNumEnemies < (int)(_strEnemyConfig[i].fMaxA + (_fCurrentTime * _strEnemyConfig[i].fMaxB) + (_fCurrentTime * _fCurrentTime * _strEnemyConfig[i].fMaxC)))
            {
                _strEnemyConfig[i].fWait += Time.deltaTime;
                if (_strEnemyConfig[i].fWait >= _strEnemyConfig[i].fRespawnTimeA + (_fCurrentTime * _strEnemyConfig[i].fRespawnTimeB) + (_fCurrentTime * _fCurrentTime * _strEnemyConfig[i].fRespawnTimeC))
                {
                    if (_hEnemyManager.respawnEnemy((CEnemyManager.ENEMY_TYPE)i, _strEnemyConfig[i], this, vCenter, fRadialMin, fRadialDist))
                    {
                        _strEnemyConfig[i].iNumEnemies++;
                        _iNumEnemies++;
                        _strEnemyConfig[i].fWait = 0f;
                    }
                }
            }
        }
    }

    //  setEnemyConfig
    //------------------------------------
    public void setEnemyConfig(CLevelManager.STRENEMYCONFIG[] strEnemyConfig, int iMaxEnemies)
    {
        // Unlike setItemConfig, this leaves the zone clock running.
        _strEnemyConfig = strEnemyConfig;
        _iMaxEnemies = iMaxEnemies;
    }

    //  enemyDead
    //------------------------------------
    public void enemyDead(CEnemyManager.ENEMY_TYPE type)
    {
        // Frees a slot under both the per-type cap and the zone-wide cap, so refilling can spawn
        // again.
        _strEnemyConfig[(int)type].iNumEnemies--;
        _iNumEnemies--;
    }

    //  setCanRespawnEnemies
    //------------------------------------
    public void setCanRespawnEnemies(bool bCanRespawnEnemies)
    {
        _bCanRespawnEnemies = bCanRespawnEnemies;

        if (!bGeneral)
        {
            return;
        }
        for (int i = 0; i < _vSpawnSubZones.Length; i++)
        {
            _vSpawnSubZones[i].setCanRespawnEnemies(bCanRespawnEnemies);
        }
    }

    //------------------------------------
    //  Encapsulation
    //------------------------------------
    public int getId()
    {
        return iIdZone;
    }

    public void setSubZoneConfig(CLevelManager.STRSUBZONECONFIG[] subZones)
    {

        for (int i = 0; i < subZones.Length; i++)
        {
            // Each entry is routed to the subzone whose id matches idSubZone, so this works only
            // on a general zone.
            int iZoneId = subZones[i].idSubZone;
            _vSpawnSubZones[iZoneId].setEnemyConfig(subZones[i].enemiesData, subZones[i].iMaxEnemies);
        }
    }
}
