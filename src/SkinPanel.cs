/*
 * Runs the full-screen skin and eye shop: Initialise wires the recap view to the player and builds
 * both lists, Open pauses time and animates the panel in before scrolling to the saved skin, and
 * Close reapplies the player's look and fades out. Because time is stopped while open, every tween
 * here uses unscaled time and every delay waits in real time. Completion is recomputed on
 * Initialise, Close and Refresh, and OnClose lets the opening button react.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using GoogleMobileAds.Api;

public class SkinPanel : MonoBehaviour
{
    public CanvasGroup m_canvasFader;

    public CanvasGroup Fader;

    public GameObject Panel;

    public SkinRecapView RecapView;
    public ShopTabRoot TabRoot;
    public ShopPanelRoot PanelRoot;
    public SkinPanelView SkinPanelView;
    public ExpressionPanelView EyePanelView;
    public GameObject StartCanvas;

    [Header("Completion")]
    public Text CompletionText;
    public Image CompletionImg;

    public Action OnClose;

    private bool m_isOpen = false;
    private Vector2 m_defaultSize;

    public void Awake()
    {
        // The root group stays visible and interactive; showing and hiding is done through Fader
        // alpha and Panel scale instead.
        m_canvasFader = GetComponent<CanvasGroup>();
        m_canvasFader.alpha = 1;
        m_canvasFader.interactable = true;
        m_canvasFader.blocksRaycasts = true;

        Fader.alpha = 0;
        Fader.gameObject.SetActive(false);

        Panel.transform.localScale = Vector3.zero;

        m_defaultSize = CompletionImg.GetComponent<RectTransform>().sizeDelta;
    }

    public void Initialise(Player player)
    {
        // Close calls both actions, so Initialise must run before any Close.
        RecapView.OnSkinChangeAction = player.ReloadSkin;
        RecapView.OnEyeChangeAction = player.ChangeEyes;

        this.SkinPanelView.Initialise(RecapView);
        this.EyePanelView.Initialise(RecapView, player);
        this.PanelRoot.Initialise(null);
        this.TabRoot.Initialise();
        this.ComputeCompletion();

        this.RecapView.SkinPanel = SkinPanelView;
        this.RecapView.EyePanelView = EyePanelView;
    }

    private void ComputeCompletion()
    {
        // max accumulates by ref across both views while pass sums owned items. Integer division
        // truncates: 3 owned of 8 gives 300 / 8 = 37, shown as "37%". max must be above zero.
        int max = 0;
        int pass = SkinPanelView.GetCompletion(ref max);

        pass += this.EyePanelView.GetCompletion(ref max);

        int percentage = (100 * pass) / max;
        CompletionText.text = percentage + "%";
    }

    public void Open()
    {
        StartCanvas.SetActive(false);
        this.m_isOpen = true;
        this.gameObject.SetActive(true);

        // Stopping time here is why every tween below sets UnscaledTime and the coroutine waits in
        // real time.
        TimeManager.instance.SetTimeScale(0, float.MaxValue);
        TimeManager.instance.SetPause(true);

        Fader.gameObject.SetActive(true);
        TweenAlpha.AddTween(Fader.gameObject, 0, 1, 0.2f).UnscaledTime = true;

        float panelSize = 1f;
        if (PlanetTools.IsIphoneX())
        {
            panelSize = 0.9f;
        }
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one * panelSize, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;

        // EyeID defaults to 100, the ID SkinRecapView treats as no eye overlay; the saved SkinID
        // becomes a list position through GetID, which falls back to position 0.
        int eyeId = ObscuredPrefs.GetInt("EyeID", 100);
        int skinPosId = this.SkinPanelView.GetID(ObscuredPrefs.GetInt("SkinID", 0));
        TabRoot.ForceClicOnId(0, skinPosId);
        // The skin list starts transparent and OpenRoutine fades it in only after scrolling, so
        // the jump is hidden.
        this.SkinPanelView.GetComponent<CanvasGroup>().alpha = 0;
        StartCoroutine(OpenRoutine(skinPosId));
        EyePanelView.ForceScroll(eyeId);
    }

    private IEnumerator OpenRoutine(int skinID)
    {
        // 0.2 s matches the open fade and scale tweens.
        yield return new WaitForSecondsRealtime(0.2f);
        this.SkinPanelView.ForceScroll(skinID);
        TweenAlpha.AddTween(SkinPanelView.gameObject, 0.0f, 1.0f, 0.2f).UnscaledTime = true;
    }

    public void Close()
    {
        // Close does nothing unless Open has set m_isOpen.
        if (!this.m_isOpen)
        {
            return;
        }

        StartCanvas.SetActive(true);
        this.SkinPanelView.SetEnable(false);
        // Calls the player's ReloadSkin and ChangeEyes, bound in Initialise.
        RecapView.OnSkinChangeAction();
        RecapView.OnEyeChangeAction();
        TweenScale.AddTween(Panel, Panel.transform.localScale, Vector3.zero, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;
        TweenAlpha.AddTween(Fader.gameObject, 1, 0, 0.2f).UnscaledTime = true;
        StartCoroutine(CloseRoutine());

        ComputeCompletion();

        if (OnClose != null)
        {
            OnClose();
        }
    }

    private IEnumerator CloseRoutine()
    {
        // 0.4 s outlasts the 0.2 s scale and fade, so the fader is hidden and the pause lifted
        // only after the panel has gone.
        yield return new WaitForSecondsRealtime(0.4f);
        Fader.gameObject.SetActive(false);
        TimeManager.instance.SetPause(false);
    }

    public void GoToProduct(string productName)
    {
    }

    public void Refresh()
    {
        // Called after loot (SplashCanvas.RefreshAfterLoot) so completion and the opening button's
        // marker update without opening the panel.
        this.ComputeCompletion();
        if (OnClose != null)
        {
            OnClose();
        }
    }
}
