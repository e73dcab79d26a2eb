/*
 * Holds a quest table set in the editor, indexed by TYPE_QUEST value, and scales each quest's
 * target and coin reward linearly with level.
 */
using UnityEngine;

public class CQuestManager : MonoBehaviour {
    public enum TYPE_QUEST
    {
        TYPE_CRYSTALS,
        TYPE_KILLS,
        TYPE_SURVIVALKILLS,
        TYPE_CONSTRUCTION_DESTROYED,
        TYPE_SCORE_SURVIVAL1,
        TYPE_SCORE_SURVIVAL2,
        TYPE_SCORE_SURVIVAL3,
        TYPE_SCORE_ARCADETOTAL,
        TYPE_MAX
    }

    [System.Serializable]
    public class Quest
    {
        public TYPE_QUEST type;
        public int valueBase;
        public float valueMultiplier;
        public int rewardCoinsBase;
        public float rewardMultiplier;

    }
    [SerializeField]
    public Quest[] quests;

    public bool isRewarded(TYPE_QUEST type, int level, int value)
    {
        // The target is valueBase times level times valueMultiplier; base 100, multiplier 1.5 and
        // level 2 give 300, so a value of 300 counts. At level 0 the target is 0.
        float multiplier = level * quests[(int)type].valueMultiplier;
        if (value >= quests[(int)type].valueBase*multiplier) return true;
        else return false;
    }

    /// <summary>
    /// Uses the same target test as isRewarded. The coins are rewardCoinsBase times level times
    /// rewardMultiplier, truncated, so 50 × 2 × 1.2 gives 120; the method returns 0 below the
    /// target.
    /// </summary>
    public int getReward(TYPE_QUEST type, int level, int value) {
        float multiplierVal = level * quests[(int)type].valueMultiplier;
        if (value >= quests[(int)type].valueBase * multiplierVal)
        {
            float multiplier = level * quests[(int)type].rewardMultiplier;
            return (int)(quests[(int)type].rewardCoinsBase * multiplier);
        }
        return 0;
    }

    /// <summary>
    /// Despite the name, returns the scaled target value, not the coins.
    /// </summary>
    public int showReward(TYPE_QUEST type, int level)
    {
        float multiplierVal = level * quests[(int)type].valueMultiplier;
        return (int)(quests[(int)type].valueBase * multiplierVal);
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
