// Stand-in for Stan's Assets' Game Center types (IOS Native, global namespace, not rebuilt): inert; the build runs as Android, so nothing loads.
using System;
using System.Collections.Generic;

public enum GK_TimeSpan
{
    ALL_TIME,
}

public enum GK_CollectionType
{
    GLOBAL,
    FRIENDS_ONLY,
}

public class GK_Player
{
    public string DisplayName { get; private set; }
}

public class GK_Score
{
    public GK_Player Player { get; private set; }

    public int Rank { get; private set; }

    public long LongScore { get; private set; }

    public string PlayerId { get; private set; }
}

public class GK_ScoreCollection
{
    public Dictionary<int, GK_Score> TodayScores = new Dictionary<int, GK_Score>();
}

public class GK_LeaderBoardInfo
{
    public string Identifier { get; set; }
}

public class GK_Leaderboard
{
    public GK_ScoreCollection GlobalCollection = new GK_ScoreCollection();
    public GK_ScoreCollection SocsialCollection = new GK_ScoreCollection();

    public GK_LeaderBoardInfo Info { get; private set; }
}

public class GK_LeaderboardResult : SA.Common.Models.Result
{
    public GK_Leaderboard Leaderboard { get; private set; }
}

public class GameCenterManager
{
    public static event Action<GK_LeaderboardResult> OnScoresListLoaded;

    /// <summary>
    /// Does nothing, so OnScoresListLoaded is never raised; the real manager queries Game Center
    /// and answers through that event.
    /// </summary>
    public static void LoadScore(string leaderboardId, int startIndex, int length, GK_TimeSpan timeSpan = GK_TimeSpan.ALL_TIME, GK_CollectionType collection = GK_CollectionType.GLOBAL)
    {
    }
}
