/*
 * Runs the daily challenge button. It hides the button for players whose best wave is below 2,
 * refreshes a countdown to the next day every second, and on click either validates directly
 * (UseCheck) or first runs a forced time-cheating check. World.OnDailyClic is reached only through
 * ValidateClic, which follows UseCheck or a non-cheating result. If the save says daily mode is
 * active but the world's daily button is not, Initialise clicks once to bring them in line.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeUIBtn : MonoBehaviour
{
    public GameObject Root;
    public Text DailyChallengeTimerText;
    public Popup popupPrefab;

    public bool UseCheck;
    private World m_world;
    private bool m_clicked;

    public void Initialise(Player player)
    {
        this.m_world = FindObjectOfType<World>();
        if (player.Charac.GetBestWave() < 2)
        {
            this.Root.SetActive(false);
            this.DailyChallengeTimerText.gameObject.SetActive(false);
        }

        // The countdown keeps running even when the button is hidden.
        this.InvokeRepeating("UpdateDailyChallengeCountdown", 0f, 1f);
        if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge && this.m_world.DailyButton.GetState() != LevelState.DailyChallenge)
        {
            this.OnClic();
        }
    }
    
    private void UpdateDailyChallengeCountdown()
    {
        var dateNow = DailyChallengeManager.GetUTC7Date();
        // The target is midnight after the current date, so the span is under a day and Hours
        // stays in 0..23.
        var targetDate = dateNow.Date.AddDays(1);
        var TimeToTomorrow = targetDate - dateNow;
        // The separator blinks: odd seconds show ":" and even seconds a space. With 5 h 07 m 33 s
        // left, the text is "05:07".
        var divider = TimeToTomorrow.Seconds % 2 == 1 ? ":" : " ";
        this.DailyChallengeTimerText.text = string.Format("{0:D2}" + divider + "{1:D2}", TimeToTomorrow.Hours, TimeToTomorrow.Minutes);
    }

    public void OnClic()
    {
        TweenScale.AddTween(this.Root, Vector3.one * 0.8f, Vector3.one * 1f, 0.15f).UnscaledTime = true;
        if (this.UseCheck)
        {
            this.ValidateClic();
            return;
        }
        Handheld.StartActivityIndicator();
        // A click made while a check is already running does not start a second check.
        if (CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance.IsCheckingForCheat)
            return;
        this.m_clicked = true;
        CodeStage.AntiCheat.Detectors.TimeCheatingDetector.Instance
            .ForceCheck(TimeCheatingCallBack, ()=>TimeCheatingCallBack(true));
    }

    private void TimeCheatingCallBack(bool cheating)
    {
        Handheld.StopActivityIndicator();
        this.m_clicked = false;
        if (cheating)
        {
            // Cheating shows a single-button popup with the translated message, and validation is
            // skipped.
            var popup = Instantiate(popupPrefab);
            popup.MessageLabel.text = TranslationBase.Instance.GetTranslationFor("NO_DAILY_CHALLENGE");
            popup.Open();
            popup.SetAdMode(PopupStyle.SINGLE_BUTTON);
        }
        else
        {
            this.ValidateClic();
        }
    }

    public void ValidateClic()
    {
        Handheld.StopActivityIndicator();
        // The World is found again lazily, and nothing happens if none exists.
        if (this.m_world == null)
        {
            this.m_world = FindObjectOfType<World>();
        }

        if (this.m_world != null)
        {
            this.m_world.OnDailyClic();
        }
    }
}
