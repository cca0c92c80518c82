/*
 * Drives the daily challenge side panel. It fades it in and out through its CanvasGroup and
 * rebuilds the world's progression display either as the calendar's week progression or as normal
 * progression. CanvasGroup.interactable doubles as the record of whether the panel is shown, so
 * OnGameStart and OnJumpCancel only fade when that state actually changes.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class DailyChallengePanel : MonoBehaviour
{
    [Header("DailyChallenge")]
    public CalendarRoot CalendarRoot;

    public GameObject CalendarButton;

    private World m_world;

    // Use this for initialization
    public void Initialise(Player player)
    {
        this.gameObject.SetActive(true);
        this.CalendarRoot.Initialise(player);
        this.CalendarButton.gameObject.SetActive(true);
    }

    public void OpenCalendar()
    {
        RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
        this.CalendarRoot.Open();
    }

    public void Activated(bool activated)
    {
        var cg = this.GetComponent<CanvasGroup>();
        cg.interactable = activated;
        cg.blocksRaycasts = activated;
        // The fade runs 0→1 or 1→0 over 0.25 s on unscaled time, so it still plays while the time
        // scale is 0.
        TweenAlpha.AddTween(this.gameObject, activated ? 0 : 1, activated ? 1 : 0, 0.25f).UnscaledTime = true;
        this.SetCompletion(activated);
    }

    public void OnGameStart()
    {
        var cg = this.GetComponent<CanvasGroup>();
        if (cg.interactable)
        {
            cg.interactable = false;
            TweenAlpha.AddTween(this.gameObject, 1, 0, 0.25f).UnscaledTime = true;
        }
    }

    public void OnJumpCancel()
    {
        var cg = this.GetComponent<CanvasGroup>();
        if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge && cg.interactable == false)
        {
            cg.interactable = true;
            TweenAlpha.AddTween(this.gameObject, 0, 1, 0.25f).UnscaledTime = true;
        }
    }

    public void OnJumpConfirm()
    {
        // The object is destroyed after a 0.3 s delay.
        Destroy(this.gameObject, 0.3f);
    }

    public void SetCompletion(bool daily)
    {
        if (this.m_world == null)
        {
            // The World is looked up once and cached for later calls.
            this.m_world = FindObjectOfType<World>();
        }

        if (daily)
        {
            var todayId = 0;
            // todayId is filled by the out parameter, so its initial 0 is always overwritten.
            List<int> dayProgression = this.CalendarRoot.GetWeekProgression(out todayId);
            this.m_world.ProgressionRoot.BuildDaily(dayProgression, todayId);
        }
        else
        {
            // Only the non-daily branch checks ProgressionRoot for null.
            if (this.m_world.ProgressionRoot != null)
            {
                this.m_world.ProgressionRoot.BuildProgression();
            }
        }
    }
}
