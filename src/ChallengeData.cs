/*
 * Serializable challenge definition: the action it counts, its threshold, its rewards and the best
 * wave needed before it can be drawn.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeData{

    public string Definition;
    public ChallengeAction Action;
    public int Id;
    public int StarReward;
    public int Datatreshold;
    public int LevelConstraint = 8;
    public int RewardGold = 100;
}
