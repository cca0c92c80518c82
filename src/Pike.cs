/*
 * Enemy whose eye sprite moves 0.15 units toward the player each frame.
 */
using UnityEngine;

public class Pike : BaseEnemy
{
    public SpriteRenderer Eye;

    public virtual void Update()
    {
        var delta = m_player.transform.position - transform.position;
        Eye.transform.localPosition = delta.normalized * 0.15f;
    }

}
