/*
 * Collectible that acts as its base on player contact, and passes its game object to a power-up
 * only while it is Attracted.
 */
using UnityEngine;

public class ReactorChargeCollectible : CollectibleFollower
{
    #region IJumperCollider implementation
    public override void OnCollid(Player player)
    {
        base.OnCollid(player);
    }

    public override void OnPowerUpCollid(BasePowerUP powerup)
    {
        if (m_state == FollowerState.Attracted)
        {
            // Feed powerup with gameobject
            powerup.OnCollidWithObject(gameObject);
        }
    }
    #endregion

}
