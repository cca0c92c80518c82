/*
 * Base behaviour for enemies the player can collide with. It stores the pattern and mob ids that
 * subclasses use to find partner enemies. Hit lowers LifePoint, and at zero or below the enemy
 * spawns a pooled death effect and destroys itself a quarter second later. Initialise must run
 * first, because it sets the player reference that subclasses read every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseEnemy : MonoBehaviour, IJumperCollider
{
    public bool DestroyOnHit = true;
    public float LifePoint = 10;
    public GameObject BurstFX;
    public GameObject DeathFX;

    [HideInInspector]
    public int MobId;
    [HideInInspector]
    public int PatternId;

    /// <summary>
    /// Guards Explode so that repeated hits or chained explosions start only one death coroutine;
    /// Initialise clears it.
    /// </summary>
    bool m_dying;

    public KillReason KillReason;

    public string death_Trigger = "Death_Ennemy";

    protected Player m_player;

    public virtual void Initialise(Player player, int patternId, int mobID)
    {
        MobId = mobID;
        PatternId = patternId;
        m_player = player;
        m_dying = false;
    }

    public virtual void Explode()
    {
        if(!m_dying)
        {
            m_dying = true;
            StartCoroutine(ExplodeCoroutine());
        }
    }

    /// <summary>
    /// Set by the first delayed collision and never cleared, so later delayed collisions on the
    /// same enemy are ignored.
    /// </summary>
    bool m_hitted;

    public void OnCollid(Player player, float delay)
    {
        StartCoroutine(CollideRoutine(player, delay));
    }

    public void OnCollid(Player player)
    {
        player.CollidWithMonster(this, true);
    }

    IEnumerator CollideRoutine(Player player, float delay)
    {
        if (!m_hitted)
        {
            m_hitted = true;
            yield return new WaitForSecondsRealtime(delay);

            player.CollidWithMonster(this, false);
        }
    }

    IEnumerator ExplodeCoroutine()
    {
        PoolManager.instance.GetObject(DeathFX, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }

    public virtual void Build(List<BaseEnemy> enemies)
    {

    }

    public void Hit(float strength)
    {
        // Example: with LifePoint 10 and three hits of strength 4, the value goes 6, 2, then -2,
        // and the third hit explodes the enemy.
        LifePoint -= strength;
        if(LifePoint<=0)
        {
            Explode();
        }
    }
}
