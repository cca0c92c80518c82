/*
 * Shakes its own transform. Shake(index) starts the preset Shakes[index] (MegaMeteor: 0 strike,
 * 1 death); presets already running keep going and their offsets add up. The offset is applied on
 * top of the local position each frame and taken back the next, so other movers are not fought.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackableShakeController : MonoBehaviour
{
    public List<StackableShakeParam> Shakes;

    private List<StackableShake> m_running = new List<StackableShake>();
    private Vector3 m_appliedOffset;

    public void Shake(int index = 0)
    {
        m_running.Add(new StackableShake(Shakes[index]));
    }

    void Update()
    {
        Vector3 offset = Vector3.zero;
        for (int i = m_running.Count - 1; i >= 0; i--)
        {
            offset += m_running[i].Update(Time.deltaTime);
            if (m_running[i].IsFinished())
            {
                m_running.RemoveAt(i);
            }
        }

        transform.localPosition = transform.localPosition - m_appliedOffset + offset;
        m_appliedOffset = offset;
    }
}
