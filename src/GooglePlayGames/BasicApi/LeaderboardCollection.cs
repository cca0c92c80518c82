/*
 * Score collections Public 1 and Social 2, so a zero value names neither.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection from which to load scores.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,

        Social = 2,
    }
}
