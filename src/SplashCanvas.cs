/*
 * Controls the start-screen canvas. Initialise wires gold, daily challenge, shop, daily loot box,
 * gift count and challenge panel to the player, leaving out the shop, loot box and challenge panel
 * in daily challenge mode. The other methods fade the whole canvas through its CanvasGroup as the
 * game starts, a jump is cancelled or confirmed, or the hide toggle is pressed, and switch between
 * the endless and daily challenge scenes. Every frame it also hides a button found by name under
 * StartCanvas.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

using GoogleMobileAds.Api;

public class SplashCanvas : MonoBehaviour
{
    public GoldUIView GoldView;
    public ToShopButton ShopButton;
    public LootboxDailyRoot DailyBox;
    public ChallengeOpenButton ChallengeButton;
    public LootGiftPanel GiftPanel;
    public GameObject InvisibleButton;
    public GameObject JumpText;
    public SkinPanel Skins;
    public DailyChallengeUIBtn DailyBtn;

    [Header("Prefab")]
    public ChallengeViewPanel ChallengePanelPrefab;

    private ChallengeViewPanel m_challengePanel;

    private Player m_player;

    private LevelState _state;
    private bool _invisble;

    public void Initialise(Player player, LevelState state)
    {
        // The jump hint is removed once BotCount reaches 1.
        if (ObscuredPrefs.GetInt("BotCount", 0) >= 1)
        {
            Destroy(JumpText);
        }

        m_player = player;
        GoldView.Initialise(player);
        _state = state;
        DailyBtn.Initialise(player);

        // Daily challenge mode creates no challenge panel, so OpenChallenge depends on the other
        // branch having run.
        if (state == LevelState.DailyChallenge)
        {
            ShopButton.gameObject.SetActive(false);
            DailyBox.gameObject.SetActive(false);
        }
        else
        {
            this.ShopButton.Initialise(player);
            this.DailyBox.Initialise(player);
            // After a loot box opens, the gift count and skin panel are refreshed.
            this.DailyBox.OnOpenLootbox = this.RefreshAfterLoot;
            GiftPanel.RefreshLootCount(player);

            m_challengePanel = Instantiate(ChallengePanelPrefab);
            m_challengePanel.Initialise(m_player);
            this.ChallengeButton.Initialise(player, m_challengePanel);
        }

        InvisibleButton.SetActive(false);
    }

    public void RefreshAfterLoot(Player player)
    {
        GiftPanel.RefreshLootCount(player);
        Skins.Refresh();
    }

    public void InvisibleButtonClick()
    {
        // The first click sets _invisble and fades from 1 to 0; the next click fades back.
        _invisble = !_invisble;
        TweenAlpha.AddTween(gameObject, _invisble ? 1 : 0, _invisble ? 0 : 1, 0.25f).UnscaledTime = true;
    }

    public void OpenChallenge()
    {
        this.m_challengePanel.ChallengeRoot.RebuildCards(false);
        this.m_challengePanel.Open(true);
    }

    public void SwitchModeDaily()
    {
        SceneManager.LoadScene(_state == LevelState.DailyChallenge ? "Endless" : "DailyChallenge");
    }

    public void OnJumpCancel()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();

        // The unbraced if governs the next one: the canvas only returns outside daily challenge
        // mode, and only if it was hidden.
        if (LocalSaveData.instance.GameMode != LevelState.DailyChallenge)
        if (!group.interactable)
        {
            group.interactable = true;
            group.blocksRaycasts = true;
            TweenAlpha.AddTween(gameObject, 0.0f, 1.0f, 0.25f).UnscaledTime = true;
        }
    }

    public void OnGameStart()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        // Checking interactable keeps the fade from re-running when the canvas is already hidden.
        if (group.interactable)
        {
            group.interactable = false;
            group.blocksRaycasts = false;
            TweenAlpha.AddTween(gameObject, 1, 0, 0.25f).UnscaledTime = true;
        }
    }

    public void OnJumpConfirm()
    {
        // 0.3 s outlasts the 0.25 s fades used by this canvas.
        Destroy(gameObject, 0.3f);
    }

    public void Activated(bool activated)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.interactable = activated;
        group.blocksRaycasts = activated;
        // Fades 0 to 1 when activated and 1 to 0 otherwise, with input enabled to match.
        TweenAlpha.AddTween(gameObject, activated ? 0 : 1, activated ? 1 : 0, 0.25f).UnscaledTime = true;
    }

    private void Update()
    {
        // Runs every frame; each Find in the chain must succeed for the next step to run.
        GameObject.Find("StartCanvas").transform.Find("Panel").transform.Find("SubButton").transform.Find("FBButton").gameObject.SetActive(false);
    }
}
