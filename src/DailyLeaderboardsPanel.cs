/*
 * Shows the top 10 daily challenge scores from Google Play Games as plain text, switching between
 * friends and global scope. The selected scope's button is disabled and the other enabled.
 * _loading guards against overlapping requests: it is set before LoadScores and cleared in its
 * callback. After scores arrive, a second request loads the user profiles for the score ids so
 * names can be shown. OnScoresListLoaded formats a Game Center result for the scope last
 * requested. Close hides the panel and runs the optional callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using SA.Common.Models;
using System.Linq;

public class DailyLeaderboardsPanel : MonoBehaviour
{
    public Text Leaderboard;
    public Button FriendsButton;
    public Button WorldButton;

    private Action m_onCloseAction;
    private bool _loading;
    private UserScope _currentUserScope;

    public void Initialise(Player player, Action onCloseAction)
    {
        this.m_onCloseAction = onCloseAction;

        // The canvas renders with the UI camera found on CameraRoot.
        this.GetComponent<Canvas>().worldCamera = FindObjectOfType<CameraRoot>().uiCamera;
        // The panel always opens on the friends view.
        this.ClicFriends();
    }

    internal void LoadUsersAndDisplay(LeaderboardScoreData data)
    {
        List<string> userIds = new List<string>();
        foreach (IScore score in data.Scores)
        {
            userIds.Add(score.userID);
        }

        // Names are resolved in a second asynchronous call, and the label is written only inside
        // its callback.
        PlayGamesPlatform.Instance.LoadUsers(userIds.ToArray(), (users) =>
        {
            string lbText = "Leaderboard loading: " + data.Id + " count = " + data.Scores.Length;
            foreach (IScore score in data.Scores)
            {
                PlayGamesScore s = (PlayGamesScore)score;
                IUserProfile user = FindUser(users, s.userID);
                // Each line reads "rank - name - formatted score"; ids with no profile show as
                // "**unk_<id>**".
                lbText += "\n" + s.rank + " - " + (user == null ? "**unk_" + s.userID + "**" : user.userName) + " - " + s.formattedValue;
            }

            Debug.Log(lbText);
            this.Leaderboard.text = lbText;
        }
        );
    }

    IUserProfile FindUser(IUserProfile[] users, string scoreUserId)
    {
        // FirstOrDefault yields null when no profile matches, which triggers the unknown-user
        // text.
        return users.FirstOrDefault(u => u.id == scoreUserId);
    }

    public void ClicFriends()
    {
        // Clicks during a load are ignored, so the button states stay as they were.
        if (_loading)
            return;
        this.FriendsButton.interactable = false;
        this.WorldButton.interactable = true;
        this.RefreshLeaderboard(UserScope.FriendsOnly);
    }

    public void ClicWorld()
    {
        if (_loading)
            return;
        this.FriendsButton.interactable = true;
        this.WorldButton.interactable = false;
        this.RefreshLeaderboard(UserScope.Global);
    }

    private void RefreshLeaderboard(UserScope userScope)
    {
        if (_loading)
            return;

        _loading = true;
        _currentUserScope = userScope;
        Leaderboard.text = "Loading...";

        // Requests the top 10 from the top of the daily leaderboard: the Social collection for
        // friends, and Public otherwise.
        PlayGamesPlatform.Instance.LoadScores(GPGSIds.leaderboard_daily_challenge,
            LeaderboardStart.TopScores, 10,
            userScope == UserScope.FriendsOnly ? LeaderboardCollection.Social : LeaderboardCollection.Public,
            LeaderboardTimeSpan.Daily,
            (data) =>
            {
                // Loading is cleared before the name lookup, so a new scope can be requested while
                // names are still loading.
                _loading = false;
                this.LoadUsersAndDisplay(data);
            });
    }

    private void OnScoresListLoaded(GK_LeaderboardResult obj)
    {
        // The handler unsubscribes itself, so it handles a single result.
        GameCenterManager.OnScoresListLoaded -= OnScoresListLoaded;

        if (obj.IsSucceeded)
        {
            GK_Leaderboard lb = obj.Leaderboard;
            GK_LeaderBoardInfo lbi = lb.Info;
            // The collection follows the scope last passed to RefreshLeaderboard.
            GK_ScoreCollection collecton = this._currentUserScope == UserScope.FriendsOnly ? lb.SocsialCollection : lb.GlobalCollection;
            string lbString = "Leaderboard loading: " + lbi.Identifier + " count = " + collecton.TodayScores.Count;
            foreach (var pair in collecton.TodayScores)
            {
                GK_Score score = pair.Value;
                lbString += "\n" + score.LongScore + " by " + (score.Player == null ? "**unk_" + score.PlayerId + "**" : score.Player.DisplayName) + "\nDate : TODO Find date\nRank:" + score.Rank;
            }

            this.Leaderboard.text = lbString;
        }
        else
        {
            Debug.LogError("[GC] Can't load leaderboard");
            Leaderboard.text = "Can't load leaderboard : " + obj.Error + " / " + obj.Error.Message;
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        if (this.m_onCloseAction != null)
        {
            this.m_onCloseAction.Invoke();
        }
    }
}
