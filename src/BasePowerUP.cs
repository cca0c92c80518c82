/*
 * Shared behavior for timed power-ups that ride on the player. Initialise binds the player and
 * snaps it onto the pickup, StartPowerUp starts the timer sound and enables Update, and Update
 * follows the player and counts down until RemovePowerUp tears everything down. Subclasses
 * override OnLand, OnCollidWithObject and Initialise for their own effects. Obstacles react to it
 * through IPowerUpCllider on contact.
 */
using UnityEngine;

public class BasePowerUP : MonoBehaviour
{
    /// <summary>
    /// Remaining seconds, which go negative after expiry; TotalDuration keeps the value passed to
    /// SetDuration.
    /// </summary>
    protected float m_duration;
    protected float m_totalduration;

    [HeaderAttribute("PowerUP")]
    public PowerUpType PowerType;
    public GameObject EndPowerUp;

    public float JumpBonus;

    /// <summary>
    /// Guards RemovePowerUp so the end effect and the player callback happen once.
    /// </summary>
    private bool m_destroyed = false;

    [HideInInspector]
    public float Duration
    {
        get
        {
            return m_duration;
        }
    }
    [HideInInspector]
    public float TotalDuration
    {
        get
        {
            return m_totalduration;
        }
    }

	protected bool m_isStarted = false;
	protected Player m_player;
    private FMOD.Studio.EventInstance m_timerEvent;

    protected virtual void Update()
    {
        if (!m_isStarted)
            return;
		transform.position = m_player.transform.position;
		transform.rotation = m_player.transform.rotation;
        // True only on the frame the countdown crosses zero, so the warning plays once, e.g. 0.01
        // left with a 0.016 delta.
        if (m_duration > 0 && m_duration - Time.deltaTime <= 0)
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUpMode_Warning_01");
            m_timerEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        m_duration -= Time.deltaTime;
        // One second of grace past zero before removal: a 5 second power-up warns at 5s and ends
        // near 6s.
        if (Duration < -1 && !m_destroyed)
            RemovePowerUp(true);
    }

    public void StartPowerUp()
    {
        m_timerEvent = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_PowerUp_Timer_01");
        m_timerEvent.start();
        // Release lets FMOD free the instance once it stops, while the handle is still used to
        // stop it later.
        m_timerEvent.release();
        m_isStarted = true;
    }

    public void SetDuration(float duration)
    {
        m_totalduration = duration;
        m_duration = duration;
    }

    public virtual void OnLand(Planet planet)
    {

    }

    public void RemovePowerUp(bool succes)
    {
        if (m_destroyed)
            return;
        Instantiate(EndPowerUp, transform.position, Quaternion.identity);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUpMode_Off_01");
        m_timerEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        // Set before calling the player so any re-entrant RemovePowerUp returns early.
        m_destroyed = true;
        TimeManager.instance.SetTimeScale(0f, 0.2f);
        m_player.RemovePowerUp(succes);
        Destroy(gameObject);
    }

    public virtual void OnCollidWithObject(GameObject other)
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        IPowerUpCllider wall = collision.collider.GetComponent<IPowerUpCllider>();
        if (wall != null)
        {
            wall.OnPowerUpCollid(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        IPowerUpCllider wall = collider.GetComponent<IPowerUpCllider>();
        if (wall != null)
        {
            wall.OnPowerUpCollid(this);
        }
    }

    public virtual void Initialise(Player player)
    {
        m_player = player;
        
        player.transform.rotation = Quaternion.identity;
		player.transform.position = transform.position;
		player.Addforce(20);
        // Update stays idle until StartPowerUp runs, and once it does it reads the m_player set by
        // this call.
        m_isStarted = false;
    }
}
