/*
 * Hold-to-charge shooter. Pressing spawns a bullet that stays at the player's offset, and holding
 * past BigShootTreshold seconds of real time enlarges it. Releasing launches it upward with
 * strength 10 or 1. Launched bullets are listed so they are destroyed along with the power-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class Invador : BasePowerUP
{
    public InvadorBullet BulletPrefab;
    public Vector3 SpawnOffset;
    public float Speed;

    private bool m_pressed;
    private float m_pressTimer;
    public float BigShootTreshold = .5f;
    List<InvadorBullet> m_bullets;
    private InvadorBullet m_curentBullet;

    public override void Initialise(Player player)
    {
        base.Initialise(player);
        m_bullets = new List< InvadorBullet>();
    }

    public void OnDestroy()
    {
        for (int i = m_bullets.Count - 1; i >= 0; --i)
        {
            InvadorBullet IB = m_bullets[i];
            // Bullets that already hit an enemy destroyed themselves and compare equal to null.
            if (IB != null)
            {
                Destroy(IB.gameObject);
            }
        }
    }
    public void OnDown()
    {
        m_curentBullet = Instantiate(BulletPrefab, m_player.transform.position + SpawnOffset, Quaternion.identity);
        m_pressed = true;
        // Real time, so charging is unaffected by time scale changes.
        m_pressTimer = Time.realtimeSinceStartup;
    }

    public void OnUp()
    {
        if (!m_pressed)
            return;
        m_pressed = false;
        if (!m_curentBullet)
            return;
        m_curentBullet.ThrowBullet();
        m_bullets.Add(m_curentBullet);
        // With threshold 0.5, e.g. a 0.7 s hold gives strength 10 and a 0.3 s hold gives 1.
        if (Time.realtimeSinceStartup - m_pressTimer > BigShootTreshold)
        {
            m_curentBullet.Strength = 10f;
        }
        else
        {
            m_curentBullet.Strength = 1f;
        }
        m_curentBullet = null;
    }

    protected override void Update()
    {
        base.Update();
        if (m_curentBullet)
        {
            if (Time.realtimeSinceStartup - m_pressTimer >= BigShootTreshold)
            {
                m_curentBullet.transform.localScale = 2 * Vector2.one;
                m_curentBullet.OnGrowth();
            }
            // Keeps the charging bullet pinned to the player until release.
            m_curentBullet.transform.position = m_player.transform.position + SpawnOffset;
        }
    }
}
