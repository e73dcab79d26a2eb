/*
 * Spawns crystals over time for four types: single ONLY crystals at random free map positions, and
 * GROUP1 to GROUP3 clusters at registered respawn points. The owner registers group points with
 * addCrystalGroupRespawner, turns spawning on with setCanSpawn and calls update every frame. Each
 * type's timers and limits live in a CrystalsRespawnData object that the level manager holds and
 * this class changes. Nothing spawns until setCanSpawn(true) is called, because the flag starts
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalsRespawner {
  CLevelManager levelManager;

  List<CrystalsGroupRespawner> crystalsGroup1Respawners = new List<CrystalsGroupRespawner>();
  List<CrystalsGroupRespawner> crystalsGroup2Respawners = new List<CrystalsGroupRespawner>();
  List<CrystalsGroupRespawner> crystalsGroup3Respawners = new List<CrystalsGroupRespawner>();

  private bool _bCanSpawn;

  public CrystalsRespawner(CLevelManager _levelManager) {   
    levelManager = _levelManager;
  }

  /// <summary>
  /// Types other than GROUP1 to GROUP3, including ONLY, are ignored, since ONLY crystals need no
  /// points.
  /// </summary>
  public void addCrystalGroupRespawner(Crystal.TYPE type, Vector3 position, float rotation) {
    switch (type) {
      case Crystal.TYPE.GROUP1: 
        crystalsGroup1Respawners.Add(new CrystalsGroupRespawner(position, rotation));
        break;
      case Crystal.TYPE.GROUP2:
        crystalsGroup2Respawners.Add(new CrystalsGroupRespawner(position, rotation));
        break;
      case Crystal.TYPE.GROUP3:
        crystalsGroup3Respawners.Add(new CrystalsGroupRespawner(position, rotation));
        break;
    }
  }

  public void update() {
    updateCrystalsRespawn(Crystal.TYPE.ONLY);
    updateCrystalsRespawn(Crystal.TYPE.GROUP1);
    updateCrystalsRespawn(Crystal.TYPE.GROUP2);
    updateCrystalsRespawn(Crystal.TYPE.GROUP3);
  }

  void updateCrystalsRespawn(Crystal.TYPE type) {
    CrystalsRespawnData data = levelManager.getCrystalsRespawnData(type);
    // Types for which the level manager has no data are skipped.
    if (data == null) return;

    if (checkCrystalRespawn(data, Time.deltaTime)) {
      respawnCrystal(type, data);
    }
  }

  bool checkCrystalRespawn(CrystalsRespawnData data, float elapsedTime) {
    // Both clocks advance before any check. Time spent blocked by the crystal cap or the spawn
    // flag still counts down the wait and raises the limit.
    data.lastRespawnTime += elapsedTime;
    data.waitingTime -= elapsedTime;
    if (levelManager.getNumCrystals() >= levelManager.getMaxRespawnCrystals()) return false;
    if (data.waitingTime > 0) return false;
    if (!_bCanSpawn) return false;
    // Start instances ignore the time-based limit until they run out.
    if (data.numStartInstances > 0) return true;
    // The limit grows linearly with time and is rounded up: max 2, max2 0.01 and max3 0 at time 50
    // give 2.5, and (int)3.499 allows 3.
    float maxInstances = data.max + (data.lastRespawnTime * data.max2) + (data.lastRespawnTime * data.max3);
    if (data.numInstances >= (int)(maxInstances + 0.999f)) return false;
    return true;
  }

  void respawnCrystal(Crystal.TYPE type, CrystalsRespawnData data) {
    // The wait restarts only if it went below zero. While start instances remain it stays expired,
    // so one spawn happens per frame: 3 start instances with 2-crystal groups take two frames.
    bool resetWaitingTime = data.waitingTime < 0;
    int numCrystals = 0;
    if (type == Crystal.TYPE.ONLY) {
      Vector3 startPosition = levelManager.map.getRandomFreePosition();
      levelManager.addCrystal(Crystal.TYPE.ONLY, startPosition.x, 0, startPosition.z);
      numCrystals++;
    } else {
      numCrystals += respawnCrystalsGroup(type);
    }
    if (data.numStartInstances > 0) {
      data.numStartInstances -= numCrystals;
      if (data.numStartInstances > 0) resetWaitingTime = false;
    }
    if (resetWaitingTime) {
      // respawnTime 10, respawnTime2 0.1 and respawnTime3 0 at time 50 set a wait of 15.
      data.waitingTime = data.respawnTime + (data.lastRespawnTime * data.respawnTime2) + (data.lastRespawnTime * data.respawnTime3);
    }
  }

  int respawnCrystalsGroup(Crystal.TYPE type) {
    CrystalsGroupRespawner respawner = getRandomGroupRespawner(type);
    Vector3 position = respawner.getPosition();
    // A crowded point spawns nothing and returns 0, so start instances are not used up.
    if (levelManager.getNumCrystalsAtPos(position, 10.0f) > 10) return 0;
    Vector2[] herbs = CrystalsGroupData.getRandomGroupCrystals(type);
    for (int l = 0; l < herbs.Length; l++) {
      // The offsets are Vector2 values whose y maps to world z, placed at height 0.
      Crystal crystal = levelManager.addCrystal(type, position.x + herbs [l].x, 0, position.z + herbs [l].y);
      crystal.setParentPosition(position);
      if (type == Crystal.TYPE.GROUP3) crystal.rotateAroundParent(respawner.getRotation());
    }
    return herbs.Length;
  }

  CrystalsGroupRespawner getRandomGroupRespawner(Crystal.TYPE type) {
    switch (type) {
      // Each list needs at least one point before its group spawns, because an empty list gives
      // Randomizer an empty range.
      case Crystal.TYPE.GROUP1: return crystalsGroup1Respawners[Randomizer.getRandom(0,crystalsGroup1Respawners.Count-1)];
      case Crystal.TYPE.GROUP2: return crystalsGroup2Respawners[Randomizer.getRandom(0, crystalsGroup2Respawners.Count - 1)];
      case Crystal.TYPE.GROUP3: return crystalsGroup3Respawners[Randomizer.getRandom(0, crystalsGroup3Respawners.Count - 1)];
      default: return null;
    }
  }

  public void setCanSpawn(bool b) {
    _bCanSpawn = b;
  }
}

public class CrystalsRespawnData {
  public float lastRespawnTime;
  public float waitingTime;
  public int numStartInstances;
  public float respawnTime;
  public float respawnTime2;  
  public float respawnTime3;
  public float max;
  public float max2;
  public float max3;
  public int numInstances;
}

class CrystalsGroupRespawner {
  private Vector3 pos;
  private float rot;

  public CrystalsGroupRespawner(Vector3 _pos, float _rot) {
    pos = _pos;
    rot = _rot;
  }

  public Vector3 getPosition() {
    return pos;
  }

  public float getRotation() {
    return rot;
  }
}
