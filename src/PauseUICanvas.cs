/*
 * Drives the pause screen, which starts fully hidden and non-interactive. Initialise stores the
 * player, sets up the challenge cards and hides them until story progression reaches 3. Open
 * freezes time, pauses through TimeManager, refreshes the bot counter and the cards, and tweens
 * the fader and panel in. Close tweens them out, and a realtime coroutine then hides the fader and
 * unpauses. Restart asks for confirmation through a Popup before reloading the first scene.
 * OnGameStart and OnJumpCancel fade the canvas in and out, the opposite of the options canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseUICanvas : MonoBehaviour
{
    public CanvasGroup Fader;
    public GameObject Panel;
    public ChallengeUIRoot ChallengeRoot;
    public Popup PopupPrefab;
    public Text BotCountText;

    private Player m_player;
    private CanvasGroup m_canvasFader;

    public void Initialise(Player player)
    {
        m_player = player;
        ChallengeRoot.Initialise(m_player);
        // Stored progress below 3, including the default 0 when unset, hides the whole challenge
        // panel; the two blazons are hidden in either case.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression", 0) < 3)
        {
            ChallengeRoot.gameObject.SetActive(false);
        }
        ChallengeRoot.blazonL.gameObject.SetActive(false);
        ChallengeRoot.blazonR.gameObject.SetActive(false);
    }

    public void Awake()
    {
        m_canvasFader = GetComponent<CanvasGroup>();
        m_canvasFader.alpha = 0;
        m_canvasFader.interactable = false;
        m_canvasFader.blocksRaycasts = false;
        Fader.alpha = 0;
        Fader.gameObject.SetActive(false);
        Panel.transform.localScale = Vector3.zero;
    }

    public void Open()
    {
        // The ad hook runs on every call, even when the early return below skips opening.
        AdUtils.pauseGame();

        // A time scale already at 0 means something else has frozen the game, so the pause panel
        // does not open over it.
        if (Time.timeScale == 0)
            return;

        // D4 pads the stored count to four digits, so 7 is shown as 0007.
        BotCountText.text = $"机甲编号 :{CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0):D4}";
        ChallengeRoot.RebuildCards();
        TimeManager.instance.SetTimeScale(0, float.MaxValue);
        TimeManager.instance.SetPause(true);
        Fader.gameObject.SetActive(true);
        TweenAlpha.AddTween(Fader.gameObject, 0, 1, 0.2f).UnscaledTime = true;
        float sizeRate = 1f;
        if(PlanetTools.IsIphoneX()){
            sizeRate = 0.9f;
        }
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one*sizeRate, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;
    }

	public void Close()
    {
        TweenScale.AddTween(Panel, Panel.transform.localScale, Vector3.zero, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;
        TweenAlpha.AddTween(Fader.gameObject, 1, 0, 0.2f).UnscaledTime = true;
        StartCoroutine(CloseRoutine());
    }

    IEnumerator CloseRoutine()
    {
        // This waits in real time because the time scale is still 0, and 0.4 s covers the 0.2 s
        // close tweens.
        yield return new WaitForSecondsRealtime(0.4f);
        Fader.gameObject.SetActive(false);
        TimeManager.instance.SetPause(false);
    }

    public void Restart()
    {
        // A new popup is created for each request, and a null CancelAction means cancelling only
        // closes it.
        var popup = Instantiate(PopupPrefab);
        popup.MessageLabel.text = TranslationBase.Instance.GetTranslationFor("PAUSE_RESTART");
        popup.ValidateAction = RestartConfirmed;
        popup.CancelAction = null;
        popup.Open();
    }

    public void RestartConfirmed()
    {
        AudioControler.instance.StopMusic();
        // Unpausing, silencing the player and restoring a time scale of 1 before the load keep the
        // loaded scene from inheriting a frozen global time scale.
        TimeManager.instance.SetPause(false);
        m_player.StopAllSounds();
        TimeManager.instance.SetTimeScale(1, float.MaxValue);
        // This reloads the first currently loaded scene, by name, through the loading screen.
        LoadingScene.instance.LoadScene(SceneManager.GetSceneAt(0).name, "UI_LOADING");
    }

    public void OnGameStart()
    {
        TweenAlpha.AddTween(m_canvasFader.gameObject, 0, 1, 0.5f).UnscaledTime = true;
        m_canvasFader.interactable = true;
        m_canvasFader.blocksRaycasts = true;
    }

    public void OnJumpCancel()
    {
        TweenAlpha.AddTween(m_canvasFader.gameObject, 1, 0, 0.5f).UnscaledTime = true;
        m_canvasFader.interactable = false;
        m_canvasFader.blocksRaycasts = false;
    }

    void Start() {
        // The title is looked up by its full hierarchy path, so renaming any object on that path
        // breaks the lookup.
        GameObject PauseReTitle= GameObject.Find("PauseCanvas/Panel/FixSizePanel/Cadre/PauseTitle (3)").gameObject;
        PauseReTitle.GetComponent<UnityEngine.UI.Text>().text = "暂停";
    }
}
