/*
 * Loads and saves the daily challenge record for the current day, where the day comes from UTC
 * shifted back seven hours.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using Newtonsoft.Json;
public class DailyChallengeManager
{
    private Player _player;

    public DailyChallengeData CurrentDailyChallengeData;

    public void Initialize(Player p)
    {
        _player = p;
        Load();
    }

    public void Load()
    {
        CurrentDailyChallengeData = DailyChallengeData.LoadDailyChallengeData(GetUTC7Date());
    }

    public void Save()
    {
        ObscuredPrefs.SetString(CurrentDailyChallengeData.DateKey, CurrentDailyChallengeData.GetValue());
    }

    public static System.DateTime GetUTC7Date()
    {
        // The daily day therefore changes at 07:00 UTC.
        return System.DateTime.UtcNow.AddHours(-7);
    }
}
