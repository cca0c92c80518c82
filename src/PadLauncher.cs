/*
 * Runs the launch gauge for the player's takeoff. Without the start-jump upgrade, the first click
 * skips the gauge and launches at once with value 0.5. With the upgrade, the first click runs the
 * player's charge coroutine; once it ends, the value bounces between 0 and 1 at GaugeSpeed and is
 * sent to PadValueChange each frame, and the next click launches with the current value. After
 * launch the launcher is destroyed 1.3 seconds later, and m_released blocks further launches
 * meanwhile.
 */
using UnityEngine;
using System.Collections;

public class PadLauncher : MonoBehaviour
{
    public float GaugeSpeed;

    public PadElements PadElements;
    public PadElements.OnPadValueChange PadValueChange;

    private Player m_player;
    private float m_value = -1f;
    private float m_fillDirection = 1f;

    private bool m_pressed;
    private bool m_released;

    private Coroutine m_pressedCoroutine;

    private FMOD.Studio.EventInstance m_gaugeSound;

    public void Initialise(Player player)
    {
        m_player = player;
        PadElements = FindObjectOfType<PadElements>();

        if(PadElements != null)
        {
            PadElements.Initialise(player);
        }
    }

    public void Advance(float deltaTime)
    {
        if (Input.GetMouseButtonDown(0) && !m_player.IsUIClic())
        {
            // No upgrade: the value is fixed at 0.5, and the next check launches on this same
            // click.
            if (!m_pressed && m_player.Charac.GetUpgradeLevel(UpgradeButtonType.STARTJUMP) == 0)
            {
                m_pressed = true; m_released = false;
                m_value = 0.5f;

                m_player.SkipJump();
            }

            if (m_pressed && !m_released)
            {
                FXsUtilities.Play(m_player.TakeOffFX);

                if(m_gaugeSound.isValid())
                {
                    m_gaugeSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                }

                m_player.OnPadTakeOff(m_value);
                Destroy(gameObject, 1.3f);
                m_released = true;
            }

            // Upgrade path: the coroutine handle ensures the charge runs only once, and m_pressed
            // turns on only after the charge finishes.
            if (!m_pressed && m_pressedCoroutine == null)
            {
                m_pressedCoroutine = StartCoroutine(PressedCoroutine());
            }
        }

        if (m_pressed && !m_released)
        {
            m_value += m_fillDirection * GaugeSpeed * Time.deltaTime;

            // At the top the value is clamped to 1 and turns downward; at the bottom it is clamped
            // to 0, replays the gauge sound and turns upward.
            if (m_value > 1)
            {
                m_value = 1;
                m_fillDirection = -1;
            }

            if (m_value < 0)
            {
                PlayGaugeSound();
                m_value = 0;
                m_fillDirection = 1;
            }

            if (PadValueChange != null)
            {
                PadValueChange(m_value);
            }
        }
    }

    private IEnumerator PressedCoroutine()
    {
        yield return StartCoroutine(m_player.OnChargeTakeOffCoroutine());
        m_pressed = true;
    }

    private void PlayGaugeSound()
    {
        if (m_gaugeSound.isValid())
        {
            m_gaugeSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }

        m_gaugeSound = FMODUnity.RuntimeManager.CreateInstance("event:/SD/Bot/SFX_Bot_LaunchingJauge_01");
        m_gaugeSound.start();
        m_gaugeSound.release();
    }

    public void OnFilledBonus()
    {
        // Awards the character's punching-coin gold, then spawns ten coin pieces from the right
        // side of the screen at 60% height.
        m_player.RunInformation.ModifyGold(m_player.Charac.GetPunchingCoin(), false);

        for (int i = 0; i < 10; ++i)
        {
            m_player.GivePiecesOffset(Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.6f, 0f)), new Vector3(-Random.value, 1f, 0f) * 0.5f, false, true);
        }
    }

    public float GetValue()
    {
        return m_value;
    }

    public void Cancel()
    {
        // Returns to the uncharged state so the next click can start charging again;
        // PadValueChange is called with no null check, so it must be set.
        m_pressed = false;
        m_value = 0f;
        StopCoroutine(m_pressedCoroutine);
        m_pressedCoroutine = null;
        PadValueChange(m_value);
    }
}
