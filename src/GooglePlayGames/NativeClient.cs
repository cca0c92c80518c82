/*
 * Declares ReportProgress, which takes an id, a double progress and a bool callback.
 */
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
