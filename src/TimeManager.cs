/*
 * Owns Time.timeScale for the whole game. A timed SetTimeScale holds its scale for a number of real
 * (unscaled) seconds and then goes back to the default scale; float.MaxValue means until the next
 * call. Delayed calls run on real time too, so they fire even while the game is frozen at 0. A pause
 * holds the scale at 0 until SetPause(false), which resumes at the default scale. The instance is
 * created on first use and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    private class DelayedTimeScale
    {
        public float TimeScale;
        public float Delay;
        public float Duration;
    }

    public static TimeManager instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "TimeManager";
                m_instance = go.AddComponent<TimeManager>();
                DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }
    private static TimeManager m_instance;

    // Multiplier for effects that run on unscaled time (BGSpeedEffect, BorderSpeedLight): 0 stops
    // them too while a freeze such as the revive one lasts.
    public float UnscaleTimeModifier = 1f;

    private float m_defaultTimeScale = 1f;
    private bool m_paused;
    private bool m_hasTimeScaleEnd;
    private float m_timeScaleRemaining;
    private bool m_hasUnscaleEnd;
    private float m_unscaleRemaining;
    private List<DelayedTimeScale> m_delayed = new List<DelayedTimeScale>();

    public void SetTimeScale(float timeScale, float duration = float.MaxValue)
    {
        // The last call wins: it replaces the pending return to the default scale.
        m_hasTimeScaleEnd = duration != float.MaxValue;
        m_timeScaleRemaining = duration;

        if (!m_paused)
        {
            Time.timeScale = timeScale;
        }
    }

    public void SetDefaultTimeScale(float timeScale)
    {
        m_defaultTimeScale = timeScale;
    }

    public void SetTimeScaleDelayed(float timeScale, float delay, float duration)
    {
        DelayedTimeScale delayed = new DelayedTimeScale();
        delayed.TimeScale = timeScale;
        delayed.Delay = delay;
        delayed.Duration = duration;
        m_delayed.Add(delayed);
    }

    public void SetUnscaleTimeScale(float timeScale, float duration)
    {
        UnscaleTimeModifier = timeScale;
        m_hasUnscaleEnd = duration != float.MaxValue;
        m_unscaleRemaining = duration;
    }

    public void SetPause(bool paused)
    {
        m_paused = paused;
        m_hasTimeScaleEnd = false;
        Time.timeScale = paused ? 0f : m_defaultTimeScale;
    }

    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;

        if (m_hasTimeScaleEnd)
        {
            m_timeScaleRemaining -= deltaTime;
            if (m_timeScaleRemaining <= 0f)
            {
                m_hasTimeScaleEnd = false;
                if (!m_paused)
                {
                    Time.timeScale = m_defaultTimeScale;
                }
            }
        }

        if (m_hasUnscaleEnd)
        {
            m_unscaleRemaining -= deltaTime;
            if (m_unscaleRemaining <= 0f)
            {
                m_hasUnscaleEnd = false;
                UnscaleTimeModifier = 1f;
            }
        }

        for (int i = 0; i < m_delayed.Count; i++)
        {
            DelayedTimeScale delayed = m_delayed[i];
            delayed.Delay -= deltaTime;
            if (delayed.Delay <= 0f)
            {
                m_delayed.RemoveAt(i);
                i--;
                SetTimeScale(delayed.TimeScale, delayed.Duration);
            }
        }
    }
}
