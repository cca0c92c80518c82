/*
 * Moves a pickup through three phases. After SetRepulse it drifts outward along the given
 * direction for 0.2 seconds, then homes in on the player at a speed that keeps growing;
 * SetAttracked starts the homing phase directly. Touching the player does nothing while the pickup
 * is repulsed; otherwise it spawns a pooled feedback object and destroys itself. ScaleTime chooses
 * scaled or unscaled time for both the movement and the repulse wait, so a follower set to
 * unscaled time still moves when the game time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectibleFollower : MonoBehaviour, IJumperCollider, IPowerUpCllider
{
    protected enum FollowerState
    {
        Static,
        Attracted,
        Repulsed
    }

    public GameObject Visual;
    public GameObject FeedbackRecoted;

    [Header("attraction")]
    public float AttractionSpeed;

    [HideInInspector]
    public bool ScaleTime = true;
    /// <summary>
    /// Travel direction, set in SetRepulse and reused as the current heading that the attraction
    /// phase steers toward the player.
    /// </summary>
    private Vector3 m_repulseDirectop;
    protected Player m_player;

    protected FollowerState m_state;

    private float m_lerpByTime = 0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float deltaTime = ScaleTime ? Time.deltaTime : Time.unscaledDeltaTime;

        if (m_state == FollowerState.Attracted)
        {
            if (!m_player.IsAlive())
            {
                m_state = FollowerState.Static;
            }

            float moveByFrame = AttractionSpeed * (deltaTime);
            // Step is capped at the remaining distance, so the follower lands on the player
            // instead of overshooting it.
            float move = Mathf.Min(moveByFrame, (m_player.transform.position - transform.position).magnitude);
            var direc = (m_player.transform.position - transform.position).normalized;

            m_lerpByTime += deltaTime;
            AttractionSpeed += deltaTime * 25f;
            // Blend weight grows with elapsed time and reaches 1 after one second, so the heading
            // turns from its outward direction toward the player and then tracks the player
            // exactly.
            m_lerpByTime = Mathf.Clamp01(m_lerpByTime);

            m_repulseDirectop = Vector3.Lerp(m_repulseDirectop, direc, m_lerpByTime).normalized;
            transform.position += m_repulseDirectop * move;
        }

        if (m_state == FollowerState.Repulsed)
        {
            AttractionSpeed += deltaTime;
            // With a unit direction the speed equals AttractionSpeed, which rises by one unit per
            // second while repulsed.
            transform.position += m_repulseDirectop.normalized * m_repulseDirectop.magnitude * (deltaTime) * AttractionSpeed;
        }
    }

    public void SetRepulse(Vector3 direction, Player player)
    {
        m_player = player;
        m_repulseDirectop = direction;
        StartCoroutine(RepulseRoutine());
    }

    private IEnumerator RepulseRoutine()
    {
        m_state = FollowerState.Repulsed;

        if (ScaleTime)
        {
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForSecondsRealtime(0.2f);
        }

        m_state = FollowerState.Attracted;
    }

    public virtual void OnCollid(Player player)
    {
        if (m_state == FollowerState.Repulsed)
        {
            return;
        }

        PoolManager.instance.GetObject(FeedbackRecoted, gameObject.transform.position, gameObject.transform.rotation);
        // Collider and visual are switched off at once, so nothing hits or sees the object before
        // Destroy takes effect at the end of the frame.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        Visual.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    public virtual void OnPowerUpCollid(BasePowerUP powerup) { }

    public virtual void SetAttracked(Player player)
    {
        m_state = FollowerState.Attracted;
        m_player = player;
    }
}
