/*
 * Drives the options screen. Awake leaves the canvas visible with the dimming fader and the panel
 * hidden, and wires a debug field that sets which world the level controller should jump to. Open
 * freezes time, fades the fader in and bump-scales the panel up. Close reverses both, then a
 * realtime coroutine hides the fader and unpauses. OnGameStart and OnJumpCancel fade the whole
 * canvas out and back in, and OnJumpConfirm destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using Stores;

public class OptionUICanvas : MonoBehaviour
{
    public CanvasGroup m_canvasFader;
    public CanvasGroup Fader;
    public GameObject Panel;
    public Text VersionLabel;
    public InputField LevelDebugField;

    [Header("Flags")]
    public GameObject FlagRoot;

    public void Initialise(Player mPlayer)
    {
        // Each button whose Lang matches the current language code, compared without regard to
        // case, shows its checkmark, and every other button's checkmark is cleared.
        ChangeLangBtn[] langBtns = FlagRoot.GetComponentsInChildren<ChangeLangBtn>();
        foreach (ChangeLangBtn child in langBtns)
            child.CheckMark.SetActive(string.Compare(TranslationBase.LanguageCode(), child.Lang, true) == 0);
    }

    public void OnGameStart()
    {
        // Tweens use unscaled time so fades still run while the time scale is 0, and turning off
        // interaction and raycasts stops the faded canvas from catching clicks.
        TweenAlpha.AddTween(m_canvasFader.gameObject, 1, 0, 0.5f).UnscaledTime = true;
        m_canvasFader.interactable = false;
        m_canvasFader.blocksRaycasts = false;
    }

    public void OnJumpCancel()
    {
        TweenAlpha.AddTween(m_canvasFader.gameObject, 0, 1, 0.5f).UnscaledTime = true;
        m_canvasFader.interactable = true;
        m_canvasFader.blocksRaycasts = true;
    }

    public void OnJumpConfirm()
    {
        // The 0.6 s delay leaves time for a 0.5 s canvas fade to finish before the object is
        // removed.
        Destroy(gameObject, 0.6f);
    }

    public void Awake()
    {
        VersionLabel.text = Application.version;
        m_canvasFader = GetComponent<CanvasGroup>();
        m_canvasFader.alpha = 1;
        m_canvasFader.interactable = true;
        m_canvasFader.blocksRaycasts = true;
        Fader.alpha = 0;
        Fader.gameObject.SetActive(false);
        // Zero scale matches the Vector3.zero start of the Open tween.
        Panel.transform.localScale = Vector3.zero;

        // Clearing the listeners first keeps a single OnLevelDebugChange subscription.
        LevelDebugField.onValueChanged.RemoveAllListeners();
        LevelDebugField.onValueChanged.AddListener(OnLevelDebugChange);
        LevelDebugField.gameObject.SetActive(false);

        GameObject.Find("OptionCanvas/Panel/FixSizePanel/Cadre/CadreCenter/button/BigButton/Achievement").gameObject.SetActive(false);
        GameObject.Find("OptionCanvas/Panel/FixSizePanel/Cadre/CadreCenter/Image/VersionLabal").gameObject.SetActive(false);
        
    }

    void OnLevelDebugChange(string value)
    {
        int world = int.Parse(value);
        FindObjectOfType<LevelControler>().GoToSpecificWorld = world;
    }
        

    public void Open()
    {
        if(!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAd();
        }

        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
        TimeManager.instance.SetTimeScale(0, float.MaxValue);
        Fader.gameObject.SetActive(true);
        TweenAlpha.AddTween(Fader.gameObject, 0, 1, 0.2f).UnscaledTime = true;
        float sizeRate = 1f;
        if (PlanetTools.IsIphoneX())
        {
            sizeRate = 0.9f;
        }
        // The panel grows from zero to full size, or to 0.9 on devices that PlanetTools.IsIphoneX
        // reports.
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one * sizeRate, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;
    }

    public void Close()
    {
        TweenScale.AddTween(Panel, Panel.transform.localScale, Vector3.zero, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;
        TweenAlpha.AddTween(Fader.gameObject, 1, 0, 0.2f).UnscaledTime = true;
        StartCoroutine(CloseRoutine());
    }

    IEnumerator CloseRoutine()
    {
        // 0.4 s of real time outlasts the 0.2 s close tweens, so the fader is hidden only after it
        // has faded out.
        yield return new WaitForSecondsRealtime(0.4f);
        Fader.gameObject.SetActive(false);
        TimeManager.instance.SetPause(false);
    }
}
