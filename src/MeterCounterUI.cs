/*
 * Turns the player's climb into a meter score that never decreases and that the label eases
 * toward. SetProgressionInformation, called repeatedly, maps the current height between the last
 * two pattern-best heights onto the meter range of the current pattern step, adds cheat meters and
 * collectible bonuses, keeps the running best and forwards it to the progression bar.
 * OnWaveChange, AddMeters, SetAddPattern and FinishedGame adjust the inputs, and GetBestScore
 * reports the result.
 */
using System;
using FMODUnity;
using OBDEZA.DataManagement;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MeterCounterUI : MonoBehaviour
{
    public Text MeterTExt;
    public ProgressionUIRoot ProgressionRoot;

    private bool m_addPatternSize;
    private int m_lastPatternSolved;
    private int m_previousStepScore;

    private int m_previousMaxScore;
    private float m_bestY = -1f;
    private float m_lastY = -1f;
    private int m_cheatedMeters;
    private bool m_finishedGame;

    private int m_bestScore = -1;
    private float m_writtenScore = -1f;
    private int m_patternCount = 5;

    public void Awake()
    {
        MeterTExt.text = string.Empty;
    }


    public void SetProgressionInformation(int wave, int resolvePattern, float yposition, float currentYPattern,
        int collectibleCount)
    {
        // When a new pattern is solved, the previous best height becomes the lower bound of the
        // new segment.
        if (m_lastPatternSolved != resolvePattern)
        {
            m_lastY = m_bestY;
        }

        m_bestY = Mathf.Max(currentYPattern, m_bestY);

        m_lastPatternSolved = resolvePattern;


        float ratio = 0f;
        if (m_lastY != m_bestY)
        {
            yposition = Math.Max(yposition, m_lastY);
            // Fraction of the segment covered: with lastY 10, bestY 20 and yposition 15 the ratio
            // is 1 - 5/10 = 0.5; yposition is floored at lastY, and Mathf.Lerp below clamps any
            // ratio above 1.
            ratio = 1f - (m_bestY - yposition) / (m_bestY - m_lastY);
        }

        var patternScore = PlanetTools.MeterfromPattern(wave, m_lastPatternSolved, m_patternCount);
        if (m_addPatternSize)
        {
            patternScore += PlanetTools.GetPatternLength(wave, m_patternCount);
        }

        if (m_previousMaxScore != patternScore)
        {
            m_previousStepScore = m_previousMaxScore;
            m_previousMaxScore = patternScore;
        }


        var oldScore = m_writtenScore;
        var writtenScore = Mathf.Lerp(m_previousStepScore, m_previousMaxScore, ratio);

        // The best is kept monotonic, and each collectible adds 2500.
        m_bestScore = Math.Max((int) writtenScore + m_cheatedMeters + collectibleCount * 2500, m_bestScore);

        // The shown value moves a fifth of the remaining gap per call and is capped at the best:
        // going from 0 toward 1000 it reads 200, 360, 488.
        m_writtenScore = Math.Min(m_bestScore, m_writtenScore + (m_bestScore - m_writtenScore) / 5);
        if (m_writtenScore != oldScore)
        {
            MeterTExt.text = $"{Mathf.Round(m_writtenScore)}{(collectibleCount > 0 ? string.Empty : " m")}";
            ProgressionRoot.SetProgression(m_bestScore - m_cheatedMeters);
        }
    }

    public void OnWaveChange(int waveid, int patternCount)
    {
        m_patternCount = patternCount;
        ProgressionRoot.BuildWave(waveid, patternCount);
    }

    public int GetBestScore()
    {
        // A finished game reports 50000; otherwise the daily challenge returns the raw best and
        // other modes are clamped to 0..49000.
        if (m_finishedGame)
        {
            return 50000;
        }
        if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge)
        {
            return m_bestScore;
        }
        else
        {
            return Mathf.Clamp(m_bestScore, 0, 49000);
        }
    }

    public void SetAddPattern(bool add)
    {
        m_addPatternSize = add;
    }

    public void AddMeters(int meters)
    {
        m_cheatedMeters += meters;
    }

    public void FinishedGame()
    {
        m_finishedGame = true;
    }
}
