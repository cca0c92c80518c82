/*
 * Two starting points, TopScores 1 and PlayerCentered 2. Neither is zero, so an uninitialized
 * value matches no member.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// User rank to center on when loading leaderboard scores.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        /**
         * Load scores centered on the current user
         */
        PlayerCentered = 2,
    }
}
