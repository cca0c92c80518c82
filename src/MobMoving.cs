/*
 * A Pike that patrols between two marker enemies of its own pattern. Build records the positions
 * of MobId 1 and 2 and destroys every non-zero mob in the pattern. Update then moves back and
 * forth along that segment and lights the reactors that point away from the direction of travel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobMoving : Pike
{
    public float Speed = 10;
    public List<GameObject> Reactors;
    float m_lerpValue;

    Vector3 m_firstSpot;
    Vector3 m_secondSpot;

    public override void Build(List<BaseEnemy> enemies)
    {
        foreach (var enemy in enemies)
        {
            if(enemy.PatternId == PatternId)
            {
                if (enemy.MobId == 1)
                { m_firstSpot = enemy.transform.position; }
                if (enemy.MobId == 2)
                { m_secondSpot = enemy.transform.position; }
                if (enemy.MobId != 0)
                { Destroy(enemy.gameObject); }
            }
        }

        // The starting fraction is the distance from the first spot divided by the segment length,
        // so 3 units along a 12-unit segment gives 0.25.
        m_lerpValue = (transform.position - m_firstSpot).magnitude / (m_firstSpot - m_secondSpot).magnitude;
    }

    public override void Update()
    {
        // Speed is measured in fractions of the segment per second, and its sign flips at each
        // end.
        m_lerpValue += Speed * Time.deltaTime;
        if (m_lerpValue > 1) { m_lerpValue = 1; Speed *= -1; }
        if (m_lerpValue < 0) { m_lerpValue = 0; Speed *= -1; }
        var prevPos = transform.position;
        transform.position = Vector3.Lerp(m_firstSpot, m_secondSpot, m_lerpValue);

        var delta = transform.position - prevPos;

        for (int i = 0; i < Reactors.Count; i++)
        {
            // A reactor turns on when its direction from the mob is more than 120 degrees from the
            // motion, meaning it sits behind the mob.
            if (Vector3.Dot((Reactors[i].transform.position - transform.position).normalized,delta.normalized)<-0.5f)
            {
                Reactors[i].SetActive(true);
            }
            else
            {
                Reactors[i].SetActive(false);
            }
        }
    }

}
