/*
 * Tracks runtime progress for one challenge definition: a running count plus a snapshot taken at
 * run start. Each is turned into a 0–1 completion rate against the definition's threshold.
 */
using UnityEngine;

public class Challenge
{
    public ChallengeData Data;
    public int curentDataCount;
    public int StartRunData;

    public Challenge(ChallengeData data)
    {
        this.Data = data;
    }

    public void OnStartRun()
    {
        StartRunData = curentDataCount;
    }

    public void AddData(int i)
    {
        curentDataCount += i;
    }
    public void SetData(int i)
    {
        curentDataCount = i;
    }
    public float GetCompletionRate()
    {
        // For example, 15 against a threshold of 20 gives 0.75, and 30 gives 1.
        return Mathf.Clamp01((float)curentDataCount / Data.Datatreshold);
    }
    public float GetInitialCompletionRate()
    {
        return Mathf.Clamp01((float)StartRunData / Data.Datatreshold);
    }
}
