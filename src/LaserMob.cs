/*
 * Laser enemy that links to the mob with the next MobId in its own pattern and stretches a beam
 * trigger between the two. An explosion spreads along the chain in both directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserMob : BaseEnemy
{
    public SpriteRenderer Eye;

    public GameObject LaserTrigger;

    BaseEnemy m_son;
    BaseEnemy m_parent;

    /// <summary>
    /// Kept separate from the base dying flag so that the chained calls to the son and parent stop
    /// at a mob that has already exploded, instead of bouncing back and forth.
    /// </summary>
    bool m_destroyed;

    public virtual void Update()
    {
        var delta = m_player.transform.position - transform.position;
        // Offsets the eye 0.15 units toward the player; m_player is set in Initialise.
        Eye.transform.localPosition = delta.normalized * 0.15f;
    }

    public override void Build(List<BaseEnemy> enemies)
    {
        // The beam stays hidden unless a partner with a MobId one higher exists in the same
        // pattern.
        LaserTrigger.gameObject.SetActive(false);
        foreach (var enemy in enemies)
        {
            if (enemy.MobId == MobId + 1&& enemy.PatternId == PatternId)
            {
                m_son = enemy;
                (enemy as LaserMob).SetOther(this);

                LaserTrigger.gameObject.SetActive(true);
                var delta = transform.position - enemy.transform.position;
                var line = LaserTrigger.GetComponentInChildren<LineRenderer>();
                line.positionCount = 2;
                line.SetPosition(0, transform.position);
                line.SetPosition(1, enemy.transform.position);
                // The trigger's y scale equals the distance between the two mobs and it is rotated
                // to the direction of delta, while the line renderer draws between the two world
                // positions.
                LaserTrigger.transform.localScale = new Vector3(1, delta.magnitude, 1);
                LaserTrigger.transform.rotation = Quaternion.Euler(0, 0, MelleriaTools.GetAngle(delta));
            }
        }
    }

    void SetOther(LaserMob laserMob)
    {
        m_parent = laserMob;
    }

    public override void Explode()
    {
        if (!m_destroyed)
        {
            m_destroyed = true;
            base.Explode();
            if (m_son!=null)
            {
                m_son.Explode();
            }
            if (m_parent != null)
            {
                m_parent.Explode();
            }
        }
    }
}
