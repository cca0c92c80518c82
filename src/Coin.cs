/*
 * A coin that pays the player gold when collected, scaled by the multiplier given to Initialise.
 * When attracted, it passes its id, pattern id and end-of-pattern flag to the player's run
 * information.
 */
using UnityEngine;

public class Coin : CollectibleFollower
{
    private int m_gainMultiplicator = 1;
    [HideInInspector]
    public bool IsPerfect;
    /// <summary>
    /// These stay at -1 until Initialise sets them.
    /// </summary>
    private int m_id = -1;
    private int m_patternID = -1;
    private bool m_isEndOfPattern;

    public void Initialise(int id, int patternID, bool ismaxPattern, int multiplicator)
    {
        m_id = id;
        m_patternID = patternID;
        m_isEndOfPattern = ismaxPattern;
        m_gainMultiplicator = multiplicator;
    }

    override public void OnCollid(Player player)
    {
        base.OnCollid(player);
        player.OnCollectGold(m_gainMultiplicator,IsPerfect);
    }

    public override void OnPowerUpCollid(BasePowerUP powerup)
    {
        // Power-ups react to the coin only while it is still static, not once it is following.
        if (m_state == FollowerState.Static)
        {
            powerup.OnCollidWithObject(gameObject);
        }
    }

    public override void SetAttracked(Player player)
    {
        base.SetAttracked(player);
        player.RunInformation.AttractGold(this, m_id, m_patternID,m_isEndOfPattern);
    }
}
