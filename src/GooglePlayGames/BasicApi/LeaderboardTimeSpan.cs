/*
 * Spans Daily 1, Weekly 2 and AllTime 3. Zero names none of them.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Time span of scores to load.  This parameter specifies how far back to lookup the scores.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,

        Weekly = 2,

        AllTime = 3,
    }
}
