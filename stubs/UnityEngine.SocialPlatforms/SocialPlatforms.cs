// Stand-in for UnityEngine.SocialPlatforms (Unity engine, not rebuilt): the interfaces a social platform (Google Play Games here) implements.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        Global,
        FriendsOnly
    }

    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        bool underage { get; }

        void Authenticate(Action<bool, string> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }

        double percentCompleted { get; set; }

        bool completed { get; }
    }

    public interface IScore
    {
        string userID { get; }
    }

    // What UnityEngine.Social forwards to the active platform.
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void LoadAchievements(Action<IAchievement[]> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }
}
