/*
 * Holds the run's cash multiplier and moves a floating visual that trails the player. LoadCharac
 * must run before Update, since Update reads m_player. In Endless state the multiplier comes from
 * the character; otherwise it is 1 and the visual is hidden.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class CashMachine : MonoBehaviour
{
    public float Multiplicator;

    private Player m_player;

    public Vector3 Offset = new Vector3(0, -2.5f, 0);
    private Vector3 m_localOffset = Vector3.zero;
    private float m_nextLocalTimer = 0;

    public GameObject Visual;
    private bool m_isActive;

    public void LoadCharac(Player player, LevelState state)
    {
        m_isActive = state == LevelState.Endless;
        Multiplicator = !m_isActive ? 1 : player.Charac.GetCurrentCash();
        Visual.SetActive(Multiplicator > 1);
        m_player = player;
    }

    public bool FirstJump(Player player)
    {
        // The sign flips on every call, so -2.5 becomes 2.5 after one call and returns to -2.5
        // after a second.
        Offset.y = Offset.y * -1f;
        // Spends one cash machine only in Endless state and only while any remain.
        if(player.Charac.CurrentCashMachin > 0 && m_isActive)
        {
            Visual.transform.SetParent(null);
            player.Charac.AddCashMachin(-1);
            return true;
        }
        else
        {
            return false;
        }
        
    }

    public void Update()
    {
        if(Multiplicator > 1)
        {
            transform.rotation = Quaternion.identity;
        }
        

        m_nextLocalTimer -= Time.deltaTime;

        if (m_nextLocalTimer < 0)
        {
            m_nextLocalTimer = 5f;
            // Each axis of the new jitter lies between -0.5 and 0.5, and it is renewed every 5
            // seconds.
            m_localOffset = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0f);
        }

        // Covers 5% of the remaining gap each frame, so the visual eases toward the target instead
        // of snapping.
        Visual.transform.position = Vector3.Lerp(Visual.transform.position, m_player.transform.position + Offset + m_localOffset, 0.05f);
    }

    public void DestroyVisual()
    {
        Visual.SetActive(false);
    }
}
