/*
 * Shows the remaining power-up time. Over all but the last 1.5 seconds the stars fade out one by
 * one; after that the background flashes between white and red every 0.1 seconds. Reset restores
 * the white background and leaves the flashing phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUPVisual : MonoBehaviour
{
    public List<SpriteRenderer> Stars;
    public SpriteRenderer BG;

    private float m_timer;
    private bool m_white;
    private bool m_onEnd;

	public void Update()
    {
        transform.rotation = Quaternion.identity;
    }

    public void SetRemaingTime(float remining, float total)
    {
        var comeBackCurr = remining - 1.5f;
        // For example, total 11.5 and remaining 6.5 give 0.5; with four stars the alphas are 2, 1,
        // 0 and -1, so the first two show fully and the last two are hidden.
        var percent =  comeBackCurr / (total - 1.5f);

        if (comeBackCurr < 0f && !m_onEnd)
        {
            // Once set, the flashing phase lasts until Reset, even if the remaining time rises
            // again.
            m_onEnd = true;
        }

        if (m_onEnd)
        {
            m_timer -= Time.deltaTime;

            if(m_timer < 0f)
            {
                m_timer = 0.1f;
                m_white = !m_white;

                if(m_white)
                {
                    BG.color = Color.white;
                }
                else
                {
                    BG.color = Color.red;
                }
            }
        }
        else
        {
            for (int i = 0; i < Stars.Count; ++i)
            {
                Stars[i].color = new Color(1f, 1f, 1f, percent * Stars.Count - i);
            }
        }
    }


    public void Reset()
    {
        BG.color = Color.white;
        m_timer = 0.1f;
        m_onEnd = false;
    }
}
