/*
 * Coin magnet whose child circle collider pulls coins toward the player, at full radius while
 * jumping and two thirds of it after landing, e.g. 1.5 to 1.
 */
using UnityEngine;

public class Magnetor : BasePowerUP
{
    [HeaderAttribute("Magnetor")]
    public bool IsInfinit;
    private float m_defaultRadius;
    private CircleCollider2D m_collider;

    /// <summary>
    /// Replaces base Initialise: it snaps the player without the push, and an infinite Magnetor
    /// sets duration to int.MaxValue so it effectively never runs out.
    /// </summary>
    public override void Initialise(Player player)
    {
        m_collider = GetComponentInChildren<CircleCollider2D>();
        m_defaultRadius = m_collider.radius;
        m_player = player;
        player.transform.rotation = Quaternion.identity;
        player.transform.position = transform.position;
        if (IsInfinit)
            m_duration = int.MaxValue;
    }

    public override void OnCollidWithObject(GameObject other)
    {
        Coin coin = other.GetComponent<Coin>();
        if(coin!=null)
        {
            coin.SetAttracked(m_player);
        }
    }

    public void OnJump()
    {
        m_collider.radius = m_defaultRadius;
    }

    public void OnDefaultLand()
    {
        m_collider.radius = 2 * m_defaultRadius / 3;
    }
}
