/*
 * Opens and closes the calendar panel with a scale tween, and hands off to the daily leaderboard
 * canvas. Initialise must run first: it caches the camera root and player that the leaderboard
 * hand-off reads, and it leaves the object inactive with the panel at zero scale. Open grows the
 * panel from zero. Close shrinks it, then deactivates the object once the 0.2 s tween has had time
 * to finish.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

public class CalendarRoot : MonoBehaviour
{
    /// <summary>
    /// Week progression queries are passed straight through to this controller.
    /// </summary>
    public CalendarController CalendarController;

    private Player m_player;
    private CameraRoot m_cameraRoot;
    public GameObject Panel;

    public void Initialise(Player player)
    {
        if (PlanetTools.IsIphoneX())
        {
            Panel.transform.localScale = Vector3.one * 0.9f;
        }

        gameObject.SetActive(false);
        m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
        m_player = player;
        CalendarController.Initialise();
        // The panel starts collapsed, so the first Open tween grows it from nothing.
        Panel.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Requests friends-only, all-time scores for the daily_challenge board. It then shows the
    /// leaderboard canvas with Open as its callback, so the calendar can be reopened from it, and
    /// closes the calendar.
    /// </summary>
    public void OpenLeaderboards()
    {
        GameCenterManager.LoadScore("daily_challenge", 1, 10, GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS_ONLY);
        m_cameraRoot.DailyLaderboardCanvas.gameObject.SetActive(true);
        m_cameraRoot.DailyLaderboardCanvas.Initialise(m_player, () => { Open(); });
        Close();
    }

    /// <summary>
    /// The object is activated before tweening so the tween is visible; iPhone X gets a 0.9 target
    /// scale to match the reduced size used there.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        float scale = 1f;
        if (PlanetTools.IsIphoneX())
        {
            scale = 0.9f;
        }
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one * scale, 0.2f);
    }

    public void Close()
    {
        TweenScale.AddTween(Panel, Vector3.one, Vector3.zero, 0.2f);
        StartCoroutine(CloseRoutine());
    }

    /// <summary>
    /// Waits the same 0.2 s as the shrink tween before deactivating, using realtime so the wait
    /// still ends when Time.timeScale is 0.
    /// </summary>
    private IEnumerator CloseRoutine()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        gameObject.SetActive(false);
    }

    public List<int> GetWeekProgression(out int todayID)
    {
        return CalendarController.GetWeekProgression(out todayID);
    }
}
