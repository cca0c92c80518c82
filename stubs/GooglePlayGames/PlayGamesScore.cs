// Stand-in for Google Play Games' PlayGamesScore (GPGS plugin for Unity, not rebuilt): one leaderboard entry.
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesScore : IScore
    {
        private readonly long m_value;

        internal PlayGamesScore(string userId, int rank, long value)
        {
            userID = userId;
            this.rank = rank;
            m_value = value;
        }

        public string userID { get; private set; }

        public int rank { get; private set; }

        public string formattedValue
        {
            get { return m_value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
