/*
 * Holds the daily challenge score and stars for one date, stored as "key;score;stars" under a key
 * built from the date.
 */
using UnityEngine;

using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

public class DailyChallengeData
{
    public string DateKey;
    public int Score;
    public int StarCount;

    public string GetValue()
    {
        if (ObscuredTypes.ObscuredPrefs.HasKey(DateKey))
        {
            // Merges with the stored record by keeping the higher score and star count, and writes
            // both back into this instance.
            DailyChallengeData old = Create(ObscuredTypes.ObscuredPrefs.GetString(DateKey));
            StarCount = Mathf.Max(old.StarCount, StarCount);
            Score = Mathf.Max(Score, old.Score);
        }
        return DateKey + ";" + Score + ";" + StarCount;
    }

    public static DailyChallengeData LoadDailyChallengeData(System.DateTime date)
    {
        string key = GetDateKey(date);

        if (ObscuredTypes.ObscuredPrefs.HasKey(key))
            return Create(ObscuredTypes.ObscuredPrefs.GetString(key));
        else
        {
            DailyChallengeData d = new DailyChallengeData();
            d.DateKey = key;
            return d;
        }
    }

    public static string GetDateKey(System.DateTime date)
    {
        // Uses month and day only, e.g. "3.5" for March 5, so the same day in every year shares
        // one key.
        return date.Month + "." + date.Day;
    }

    private static DailyChallengeData Create(string data)
    {
        DailyChallengeData d = new DailyChallengeData();
        string[] fields = data.Split(new[] { ';' });
        d.DateKey = fields[0];
        // A malformed score throws, while a bad star field leaves StarCount at 0.
        d.Score = int.Parse(fields[1]);
        int.TryParse(fields[2], out d.StarCount);
        return d;
    }
}
