/*
 * Opens and closes the shop overlay and decides which tab and button are selected on opening.
 * NeedShowPastille must run before OpenShop and OnPlayClic, because it stores the flag they use.
 * That flag also switches between a locked-down mode (hand shown, no close button, no
 * descriptions) and normal mode. Opening freezes time and tweens in unscaled time. Closing goes
 * through the replaceable PlayAction, whose default fades the shop out, deactivates it after 0.5
 * seconds and restores the time scale to 1.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopRoot : MonoBehaviour, ICollectionPastille
{
    [Header("Canvas")]
    public CanvasGroup CanvaFader;
    public Image Fader;
    public GameObject Root;

    [Header("Tabs")]
    public ShopTabRoot TabRoot;

    [Header("Upgrade")]
    public ShopPanelRoot PanelRoot;

    [Header("Purchase")]
    public PurchaseRoot PurchaseRoot;
    public GameObject Hand;
    public BuyButton BuyButton;
    public GoldUIView GoldView;

    [Header("Other")]
    public GameObject CloseBtn;
    public CanvasGroup LootCount;
    public Text Title;
    [Header("IphoeX")]
    public GameObject BackPrice;

    public System.Action PlayAction;

    /// <summary>
    /// Set only by NeedShowPastille. It gates the play button and overrides the opening selection.
    /// </summary>
    private bool m_hasMagnetor;
    private bool m_isOpen;
    private Player m_player;

    public void Initialise(Player player)
    {
        GoldView.Initialise(player);
        TabRoot.Initialise();
        PanelRoot.Initialise(player);
        PurchaseRoot.Initialise(player);

        // The shop starts hidden, with a transparent fader and zero scale, so that OpenShop can
        // tween it in.
        Fader.color = new Color(0, 0, 0, 0);
        Root.SetActive(false);
        Fader.gameObject.SetActive(false);
        Root.transform.localScale = Vector3.zero;

        PlayAction = DefaultPlayAction;

        LootCount.alpha = 0;
        m_player = player;
    }

    public void OpenShop()
    {
        AdUtils.loadInterstitialAdBetweenScreens("CollectionCanvas");

        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAd();
        }

        BackPrice.SetActive(false);
        Fader.gameObject.SetActive(true);
        TimeManager.instance.SetTimeScale(0.0f, float.MaxValue);
        var tween = TweenAlpha.AddTween(Fader.gameObject, 0, 0.5f, 0.2f);
        TweenAlpha.AddTween(LootCount.gameObject, 0, 1, 0.2f).UnscaledTime = true;
        tween.UnscaledTime = true;
        Root.SetActive(true);
        float size = 1;
        // Devices detected as iPhone X open the shop at 90% scale instead of full size.
        if (PlanetTools.IsIphoneX())
        {
            size = 0.9f;
        }

        TweenScale.AddTween(Root, Vector3.zero, Vector3.one * size, 0.2f, TweenTools.GetStampKeys()).UnscaledTime = true;

        int buttonId;
        int tabId = TabRoot.SetFirstByableSelected(out buttonId);
        if (tabId >= 0)
        {
            // When the flag is false and some item is buyable, selection is forced to tab 0,
            // button 3.
            if (!m_hasMagnetor)
            {
                tabId = 0;
                buttonId = 3;
            }

            TabRoot.ForceClicOnId(tabId, buttonId);
        }
        else
        {
            // When nothing is buyable, the first button of the first tab is selected.
            TabRoot.ForceClicOnId(0, 0);
        }

        if (m_player.Charac.NeedStartJump())
        {
            // The cost comes from entry 1 of the start-jump upgrade info. If gold is at least that
            // cost (for example, 150 against 100), pastilles are hidden, tab 0, button 2 is
            // selected and the hand pointer is shown.
            int cost = m_player.Charac.GetUpgradesInfo(UpgradeButtonType.STARTJUMP)[1].Cost;
            if (m_player.Charac.CurrentGold >= cost)
            {
                TabRoot.NeedShowPastille(false);
                PanelRoot.NeedShowPastille(false);
                tabId = 0;
                buttonId = 2;

                TabRoot.ForceClicOnId(tabId, buttonId);
                Hand.SetActive(true);
            }
        }

        m_isOpen = true;
    }

    public void ClicOnProduct(string productName)
    {
        int btn = 0;
        // When no tab offers the product, nothing is selected.
        int tabId = TabRoot.GetProduct(productName, out btn);
        if (tabId >= 0)
        {
            TabRoot.ForceClicOnId(tabId, btn);
        }
    }

    public void OnPlayClic()
    {
        // Closing is ignored while the shop is locked down or already closed.
        if (m_hasMagnetor && m_isOpen)
        {
            PlayAction();
        }
    }

    private void DefaultPlayAction()
    {
        BackPrice.SetActive(true);
        m_isOpen = false;
        var tween = TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0f, 0.2f);
        TweenAlpha.AddTween(LootCount.gameObject, 1, 0, 0.2f).UnscaledTime = true;
        tween.UnscaledTime = true;
        // The root is kept active during the shrink tween; the coroutine deactivates it once the
        // tween is over.
        Root.SetActive(true);
        TweenScale.AddTween(Root, Vector3.one, Vector3.zero, 0.2f, TweenTools.GetStampKeys()).UnscaledTime = true;

        StartCoroutine(OnPlayClicRoutine());
        // Time resumes at once, while the real-time coroutine finishes hiding the overlay.
        TimeManager.instance.SetTimeScale(1f, float.MaxValue);
    }

    private IEnumerator OnPlayClicRoutine()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        Fader.color = new Color(0, 0, 0, 0);
        Root.SetActive(false);
        Fader.gameObject.SetActive(false);
    }


    public bool NeedShowPastille(bool hasMagnetor)
    {
        m_hasMagnetor = hasMagnetor;
        if (!hasMagnetor)
        {
            PurchaseRoot.EnbaleDesc(false);
        }
        else
        {
            PurchaseRoot.EnbaleDesc(true);
        }
        Hand.SetActive(!hasMagnetor);
        CloseBtn.SetActive(hasMagnetor);

        // A non-short-circuit OR is used so that both the tabs and the panels update their
        // pastilles even when the first returns true.
        return TabRoot.NeedShowPastille(hasMagnetor) |
        PanelRoot.NeedShowPastille(hasMagnetor);
    }
}
