// Stand-in for Google Play Games' GooglePlayGames.BasicApi types src names (GPGS plugin for Unity, not rebuilt).
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string id, IScore[] scores)
        {
            Id = id;
            Scores = scores;
        }

        public string Id { get; private set; }

        public IScore[] Scores { get; private set; }
    }

    public struct PlayGamesClientConfiguration
    {
        private bool m_enableSavedGames;

        internal bool SavedGamesEnabled
        {
            get { return m_enableSavedGames; }
        }

        public class Builder
        {
            private bool m_enableSavedGames;

            public Builder EnableSavedGames()
            {
                m_enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { m_enableSavedGames = m_enableSavedGames };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    internal static class OurUtilsPlaceholder
    {
    }
}
