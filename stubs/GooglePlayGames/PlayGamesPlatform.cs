// Stand-in for Google Play Games' PlayGamesPlatform (GPGS plugin for Unity, not rebuilt): a local player signs in; achievements and scores kept in memory; saved games in a file.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_instance;

        private readonly PlayGamesLocalUser m_localUser;
        private readonly ISavedGameClient m_savedGameClient;
        private readonly Dictionary<string, PlayGamesAchievement> m_achievements = new Dictionary<string, PlayGamesAchievement>();
        private readonly Dictionary<string, long> m_bestScores = new Dictionary<string, long>();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            m_localUser = new PlayGamesLocalUser();
            m_savedGameClient = configuration.SavedGamesEnabled ? new FileSavedGameClient(m_localUser) : null;
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                }
                return s_instance;
            }
        }

        public ISavedGameClient SavedGame
        {
            get { return m_savedGameClient; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            s_instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            List<IScore> scores = new List<IScore>();
            long best;
            if (m_localUser.authenticated && m_bestScores.TryGetValue(leaderboardId, out best) && rowCount > 0)
            {
                scores.Add(new PlayGamesScore(m_localUser.id, 1, best));
            }
            callback(new LeaderboardScoreData(leaderboardId, scores.ToArray()));
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            IUserProfile[] users = userIds
                .Where(id => m_localUser.authenticated && id == m_localUser.id)
                .Select(id => (IUserProfile)m_localUser)
                .ToArray();
            callback(users);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("[gpgs] ShowLeaderboardUI " + leaderboardId);
        }

        ILocalUser ISocialPlatform.localUser
        {
            get { return m_localUser; }
        }

        void ISocialPlatform.LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] achievements = m_localUser.authenticated ? m_achievements.Values.ToArray<IAchievement>() : new IAchievement[0];
            callback(achievements);
        }

        void ISocialPlatform.ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!m_localUser.authenticated)
            {
                callback(false);
                return;
            }
            PlayGamesAchievement achievement;
            if (!m_achievements.TryGetValue(achievementID, out achievement))
            {
                achievement = new PlayGamesAchievement { id = achievementID };
                m_achievements.Add(achievementID, achievement);
            }
            achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            callback(true);
        }

        void ISocialPlatform.ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_localUser.authenticated)
            {
                callback(false);
                return;
            }
            long best;
            if (!m_bestScores.TryGetValue(board, out best) || score > best)
            {
                m_bestScores[board] = score;
            }
            callback(true);
        }

        void ISocialPlatform.ShowAchievementsUI()
        {
            Console.WriteLine("[gpgs] ShowAchievementsUI");
        }

        void ISocialPlatform.ShowLeaderboardUI()
        {
            Console.WriteLine("[gpgs] ShowLeaderboardUI");
        }

        internal IDictionary<string, PlayGamesAchievement> Achievements
        {
            get { return m_achievements; }
        }

        internal static void Reset()
        {
            s_instance = null;
            DebugLogEnabled = false;
        }
    }

    internal sealed class PlayGamesLocalUser : ILocalUser
    {
        internal const string LocalId = "local_player";

        public string id
        {
            get { return authenticated ? LocalId : ""; }
        }

        public string userName
        {
            get { return authenticated ? "Player" : ""; }
        }

        public bool authenticated { get; private set; }

        public bool underage
        {
            get { return false; }
        }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            Console.WriteLine("[gpgs] signed in as " + LocalId);
            callback(true, null);
        }
    }

    internal sealed class PlayGamesAchievement : IAchievement
    {
        public string id { get; set; }

        public double percentCompleted { get; set; }

        public bool completed
        {
            get { return percentCompleted >= 100.0; }
        }
    }
}
