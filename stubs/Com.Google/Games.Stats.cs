// Stand-in for the Google Play services JNI wrappers in Com.Google.Android.Gms.Games.Stats (GPGS plugin, not rebuilt): types src's own interfaces name.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
