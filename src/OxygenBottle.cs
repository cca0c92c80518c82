/*
 * Counts down an oxygen supply in seconds and reports whether any is left. When less than 1.5
 * seconds remain, it plays a warning sound once and shows the visual if the player has a reactor.
 * Refill restores the full amount and rearms the warning, Empty leaves half a second, and
 * OnUseReactor stops the warning sound. Setting ConsumeOxygen to false freezes the countdown.
 */
using UnityEngine;

public class OxygenBottle : MonoBehaviour
{
    public GameObject Visual;

    [HideInInspector]
    public float MaxFillAmount = 3f;

    [HideInInspector]
    public bool ConsumeOxygen = true;

    private float m_currentFill = 3f;
    private bool m_warning;

    private FMOD.Studio.EventInstance m_warningSound;

    public void Initialise()
    {
        Visual.SetActive(false);
    }

    // returns true if still have some oxygen
    public bool UpdateBottle(bool hasReactor)
    {
        if (!ConsumeOxygen)
        {
            return true;
        }

        // With the default 3, the warning starts after 1.5 seconds of consumption.
        bool active = m_currentFill < 1.5f;

        if (active && !m_warning)
        {
            m_warning = true;
            // Any earlier warning sound is stopped before a new one starts; release lets the new
            // instance free itself once playback ends.
            m_warningSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            m_warningSound = FMODUnity.RuntimeManager.CreateInstance("event:/SD/Bot/SFX_Bot_Death_Warning_01");
            m_warningSound.start();
            m_warningSound.release();
        }

        Visual.SetActive(active && hasReactor);

        m_currentFill -= Time.deltaTime;

        return m_currentFill > 0f;
    }

    public void OnJump()
    {
        transform.rotation = Quaternion.identity;
        ConsumeOxygen = true;
    }

    public void Refill()
    {
        m_currentFill = MaxFillAmount;
        m_warning = false;
        Visual.SetActive(false);
    }

    public void Empty()
    {
        // Leaves half a second of oxygen, which is already inside the warning range.
        m_currentFill = 0.5f;
    }

    public void OnUseReactor()
    {
        m_warningSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }
}
