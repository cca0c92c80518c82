/*
 * Drives the end-of-run screen for both normal runs and the daily challenge. Initialise must run
 * first: it caches the player and the gauge size, hides both panels, and creates the loot and
 * challenge panels. One of the two PlayGameOverAnimation methods then starts a coroutine. That
 * coroutine chains popups, count-up animations, death tips and the button reveal, each waiting on
 * the one before. A shared skip flag, set in Update on a click, shortens waits and ends count
 * loops early. Restart and Continue are the button handlers, and Continue may route through a
 * rewarded ad before resuming play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Component that holds the end-of-run UI and runs its reveal sequence; nothing appears until
/// Initialise and a PlayGameOverAnimation call have run.
/// </summary>
public class GameOverView : MonoBehaviour
{
    public GameObject RestartBtn;

    public ToShopButton ShopButton;
    public GameObject AdButton;

    public GameObject BestRun;
    public GameObject PanelRoot;

    public ParticleSystem FXBestDistance;

    [Header("Ttitle")]
    public Text BotCount;

    [Header("Coin")]
    public Text coinRunText;

    public Text CoinTotalText;
    public GoldMultiplierFeedback multiplierFeedback;

    [Header("Meters")]
    public Text MeterProgression;

    public Text BestMeterText;
    public Text BestFixText;

    [Header("Death")]
    public Text DeathReason;

    public GameObject DeathRoot;
    public GameObject TutoFuel;

    [Header("Loot")]
    public LootboxPanel LootPanelPrefab;

    [Header("Challenge")]
    public ChallengeViewPanel Challenge;

    [Header("DailyChallenge")]
    public CanvasGroup SuccesGroup;

    public Text coinRunText_Daily;
    public Text boulonText_Daily;
    public Text CoinTotalText_Daily;
    public RectTransform ProgressGauge;
    /// <summary>
    /// Only indices 0 to 2 are addressed directly, so at least three entries are needed: start,
    /// half and full collection.
    /// </summary>
    public List<GameObject> Stars;
    public Text MidText;
    public Text FullText;
    public GameObject RestartBtn_daily;
    public GameObject AdButton_daily;
    public Text DeathReason_Daily;
    public GameObject DeathRoot_Daily;
    public GameObject PanelRoot_Daily;

    [Header("Card")]
    public GameObject CardRoot;

    public LootboxCard Card;
    public Text CardTitle;
    public Image SkinVisual;
    public Image EyeSkinCard;
    public Image CardLocker;
    private Player m_player;
    /// <summary>
    /// Set true by Update on a click while m_inAnimation is set. The count loops and waits check
    /// it, and several routines clear it so a click in one stage does not skip the next.
    /// </summary>
    private bool m_skiped;
    private bool m_inAnimation;
    public CalendarController Calendar;
    /// <summary>
    /// Best distance read in Initialise. AnimationRoutine compares it with the run's meters to
    /// decide whether to show the best-run effect.
    /// </summary>
    private float m_bestRun;
    private List<Vector3> m_waveToPos;
    private LootboxPanel m_lootPanel;
    /// <summary>
    /// Stored by PlayGameOverAnimation so ContinueAccepted can set music progression for the same
    /// distance.
    /// </summary>
    private int m_runMeter;
    /// <summary>
    /// Captured in Initialise before any resize, so the daily gauge always scales from the layout's
    /// own width. If Initialise has not run, this stays zero and the gauge collapses.
    /// </summary>
    private Vector2 m_defaultProgressGauge;

    public void Awake()
    {
        BestFixText.text = "最佳距离";
        // Stars start inactive here; Initialise also resets their scale and alpha for later
        // reveals.
        for (int i = 0; i < Stars.Count; i++) { Stars[i].SetActive(false); }
    }

    public void Restart()
    {
        AdUtils.finishSession();
        // Shows an interstitial only when no ad-removal purchase exists and the manager allows
        // one. The scene reload is passed as the callback, so it runs after the ad; otherwise it
        // runs at once.
        if (!PurchaseSaver.HasAdCleaner() && AdManager.Instance != null && AdManager.Instance.CanHaveInterstitial())
        { AdManager.Instance.ShowInterstitial(RestartValidate); }
        else { RestartValidate(); }
    }

    public void RestartValidate()
    {
        // Reloads whatever scene sits at index 0 of the loaded scenes. A run started in "Tuto"
        // restarts in "Endless" instead.
        string sceneToLoad = SceneManager.GetSceneAt(0).name;
        if (sceneToLoad == "Tuto") { sceneToLoad = "Endless"; }
        AudioControler.instance.StopMusic();
        LoadingScene.instance.LoadScene(sceneToLoad, "UI_LOADING");

        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_ClickOn_01");
    }

    public void Continue()
    {
        Debug.Log("CONTINUE " + gameObject.name);
        Debug.Log(new System.Diagnostics.StackTrace());
        // Players with either ad-removal flag resume at once. Otherwise ContinueAccepted runs only
        // as the rewarded-video success callback.
        if (PurchaseSaver.HasAdCleaner() || AdUtils.getIsRemoveAd()) { ContinueAccepted(); return; }
        AdManager.Instance.ShowRewardedVideo(ContinueAccepted, null, AdUtils.AdType.Restart.ToString());
    }

    public void ContinueAccepted()
    {
        Debug.Log(new System.Diagnostics.StackTrace());
        // Hides this view before resuming play. A fresh loot panel is instantiated because the one
        // from Initialise may already have been used during the report.
        gameObject.SetActive(false);

        m_player.OnContinue();

        m_lootPanel = Instantiate(LootPanelPrefab);
        m_lootPanel.Initialise(m_player);
        m_lootPanel.forceAd = true;

        AudioControler.instance.PlayMusic("event:/MUSIC/MUS_Cosmobot_01");
        // Wave index is zero-based from PlanetTools.WaveFromMeter, hence the +1 for the audio
        // progression value.
        AudioControler.instance.SetProgression(PlanetTools.WaveFromMeter(m_runMeter) + 1);
    }

    public void Initialise(Player player)
    {
        m_player = player;
        // Must be read here, before any daily animation changes sizeDelta.
        m_defaultProgressGauge = ProgressGauge.sizeDelta;
        var lang = TranslationBase.LanguageCode();
        // For these language codes, the death-reason text's auto-size bounds are raised to 45 to
        // 50.
        if (
            String.Equals(lang, "JP", StringComparison.OrdinalIgnoreCase)
            || String.Equals(lang, "ZH-CN", StringComparison.OrdinalIgnoreCase)
            || String.Equals(lang, "ZH-TW", StringComparison.OrdinalIgnoreCase)
            || String.Equals(lang, "RU", StringComparison.OrdinalIgnoreCase)
            || String.Equals(lang, "KO", StringComparison.OrdinalIgnoreCase)
            || String.Equals(lang, "AR", StringComparison.OrdinalIgnoreCase)
        )
        {
            DeathReason.resizeTextMinSize = 45;
            DeathReason.resizeTextMaxSize = 50;
        }

        int botid = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);
        // D4 pads the bot number to four digits, so bot 7 shows as 0007.
        BotCount.text = string.Format("机甲编号: {0:D4}", botid);

        //Can take too much time to load, hide before
        PanelRoot.transform.localScale = Vector3.zero;
        PanelRoot_Daily.transform.localScale = Vector3.zero;

        GetComponent<CanvasGroup>().alpha = 0;
        // Read before this run is judged, so it still holds the previous record when
        // AnimationRoutine compares against it.
        m_bestRun = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("BestRun", 0);

        // Bot 0 means no run has been recorded yet, so a dash replaces the stored distance.
        if (botid == 0) { BestMeterText.text = "-"; }
        else { BestMeterText.text = m_bestRun + " m"; }

        RestartBtn.SetActive(false);
        AdButton.SetActive(false);

        RestartBtn_daily.SetActive(false);
        AdButton_daily.SetActive(false);

        ShopButton.gameObject.SetActive(false);
        BestRun.SetActive(false);
        ShopButton.Initialise(player);
        DeathReason.text = string.Empty;

        m_lootPanel = Instantiate(LootPanelPrefab);
        m_lootPanel.Initialise(player);
        m_lootPanel.forceAd = true;

        // The field is replaced by its instantiated copy, so every later use of Challenge acts on
        // that scene instance.
        Challenge = Instantiate(Challenge);
        Challenge.Initialise(player);

        CardRoot.SetActive(false);

        //Hide Stars daily challenge
        Stars[0].transform.localScale = 4 * Vector3.one;
        // Large, fully transparent stars let a later tween shrink and fade them in. They are also
        // deactivated below.
        Stars[1].transform.localScale = 4 * Vector3.one;
        Stars[2].transform.localScale = 4 * Vector3.one;

        Stars[0].GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Stars[1].GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Stars[2].GetComponent<Image>().color = new Color(1, 1, 1, 0);

        for (int i = 0; i < Stars.Count; i++) { Stars[i].SetActive(false); }
    }

    public void PlayGameOverAnimation(LevelControler world, int run, int goldRun, int totalgold, string deathreason, Player player)
    {
        PanelRoot.SetActive(true);
        PanelRoot_Daily.SetActive(false);

        m_runMeter = run;
        m_inAnimation = true;

        coinRunText.text = "0";
        // The total starts without this run's gold so the count-up can appear to add it. With
        // totalgold 500 and goldRun 120, it shows 380.
        CoinTotalText.text = (totalgold - goldRun).ToString();

        if (deathreason == null) { DeathReason.text = ". . ."; }
        else { DeathReason.text = deathreason; }

        // Starts the reveal sequence; the checks below run in the same frame, before the
        // coroutine's first wait.
        StartCoroutine(AnimationRoutine(player, run, goldRun, totalgold));

        ShopButton.Initialise(player);


        int botCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);
        // Checks are cumulative, so a count of 50 reports the 15, 30 and 50 achievements together.
        if (botCount >= 15) { SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_BOTS_15", 100); }
        if (botCount >= 30) { SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_BOTS_30", 100); }
        if (botCount >= 50) { SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_BOTS_50", 100); }
        if (botCount >= 100) { SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_BOTS_100", 100); }

        bool haveAds = false;
        // && binds tighter than ||. Ads count as available when the manager exists and has one, or
        // when ad removal is owned and more than two bots have been used.
        haveAds = (AdManager.Instance != null && AdManager.Instance.IsAdAvailable() || (PurchaseSaver.HasAdCleaner() && botCount > 2));
        AdButton.GetComponent<Button>().interactable = player.RunInformation.CanContinue && haveAds;
        AdButton_daily.GetComponent<Button>().interactable = player.RunInformation.CanContinue && haveAds;

        if (LocalSaveData.instance.GameMode != LevelState.DailyChallenge)
        {
            //Unlock the restart button after the player pass the tutorial
            bool hasFirstUpgrade = player.Charac.HasFirstUpgrade();
            int costfuelTanker = player.Charac.GetUpgradesInfo(UpgradeButtonType.FUEL_TANKER)[1].Cost;
            // When the first upgrade is missing but the player can afford the fuel tanker's second
            // tier, Restart is disabled, leaving the shop as the way on. The start-jump check
            // below follows the same rule.
            if (!hasFirstUpgrade && totalgold >= costfuelTanker)
            { RestartBtn.GetComponent<Button>().interactable = false; }

            bool NeedstartJump = player.Charac.NeedStartJump();
            int costStartJump = player.Charac.GetUpgradesInfo(UpgradeButtonType.STARTJUMP)[1].Cost;
            if (NeedstartJump && (totalgold >= costStartJump))
            { RestartBtn.GetComponent<Button>().interactable = false; }
        }
        else
        {
            ShopButton.GetComponent<Button>().interactable = false;
        }
    }

    private IEnumerator AnimationRoutine(Player player, int run, int goldRun, int totalgold)
    {
        int storyProgression = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression", 0);
        int currentbot = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);
        // The first bot's death reason is replaced by a tutorial key, overriding what
        // PlayGameOverAnimation set.
        if (currentbot == 1)
        { DeathReason.text = "TUTO_UPGRADE"; }

        ShopButton.transform.parent.gameObject.SetActive(true);

        // Progression 1 triggers the one-time tutorial end step; the value is advanced to 2 below,
        // so it runs once.
        if (storyProgression == 1) //अगर tutorial पूरा हो गया है
        {
            //Fade in
            TweenAlpha.AddTween(this.gameObject, 0, 1, 0.2f);

            TutoCanvas tuto = null;

            // Without a tagged tutorial canvas, tuto stays null and the click-wait loop below is
            // skipped.
            if (GameObject.FindGameObjectWithTag("TutoCanvas") != null)
            { tuto = GameObject.FindGameObjectWithTag("TutoCanvas").GetComponent<TutoCanvas>(); tuto.Tips.text = "TUTO_FIN_ASTEROID"; tuto.Appears(true); }

            yield return new WaitForSecondsRealtime(0.3f); //フェードが完了するまで待ってください

            SaveManager.instance.SetInt("StoryProgression", 2);
            // Waits frame by frame until the mouse button is held, then hides the tutorial canvas.
            while (!Input.GetMouseButtonDown(0) && tuto != null)
            {
                yield return new WaitForEndOfFrame();
                if (Input.GetMouseButton(0))
                {
                    if (tuto.gameObject != null) { tuto.gameObject.SetActive(false); }
                    break;
                }
            }

            m_skiped = false;
            TweenScale.AddTween(TutoFuel, Vector3.one, Vector3.zero, 0.2f, TweenTools.GetBumpOutFrames());

            yield return new WaitForSecondsRealtime(0.3f); //フェードが完了するまで待ってください
            tuto = null;
        }

        if (LocalSaveData.instance.GameMode != LevelState.DailyChallenge)
        {
            // These stages run in order, and each yields until its popup closes. The challenge
            // report gets the progression read at the start, before it was set to 2.
            yield return PlayChallengeReport(storyProgression);
            yield return PlayLootReport(player);
            yield return RatePopup();
        }

        //If mobile and iphoneX -> smaller
        float scale = 1;
        if (PlanetTools.IsIphoneX())
        { scale = 0.9f; }
        // The panel grows from the zero scale set in Initialise, to 0.9 when PlanetTools.IsIphoneX
        // reports true.
        TweenScale.AddTween(PanelRoot, Vector3.zero, Vector3.one * scale, 0.2f, TweenTools.GetBumpFrames());

        TweenAlpha.AddTween(this.gameObject, 0, 1, 0.2f);
        MeterProgression.text = string.Empty;
        DeathRoot.transform.localScale = Vector3.zero;
        DeathRoot.GetComponent<CanvasGroup>().alpha = 0;


        DeathReason.color = new Color(1, 1, 1, 1);
        //Meters
        if (currentbot > 1)
        {
            FMOD.Studio.EventInstance meterascend = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_Count_Lp_01");
            meterascend.start();
            // Thirty steps at 1/60 s of scaled time. Integer division shows i*run/30; with run
            // 900, step 15 shows 450. i stops at 29, so the exact value is written after the loop.
            for (int i = 0; i < 30; i++)
            {
                MeterProgression.text = PlanetTools.GetReadableInt((i * run) / 30) + " m"; // i * run / 30 = 距離の連続成長 // "m"追加
                if (m_skiped) { break; }
                yield return new WaitForSeconds(1f / 60f); // 1/60秒
            }
            meterascend.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            MeterProgression.text = PlanetTools.GetReadableInt(run) + " m"; // 停止
        }
        else { MeterProgression.text = "-"; BestMeterText.text = "-"; }
        yield return new WaitForSecondsRealtime(0.2f);

        // Strictly greater, so equalling the record does not count.
        if (m_bestRun < run) //先に新記録を確認する必要があります
        {
            BestRun.SetActive(true);
            FXBestDistance.Play();
            // Copies the displayed text, which after the loop is already the formatted full
            // distance.
            BestMeterText.text = MeterProgression.text;
            BestFixText.text = "最佳距离";
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_NewBestScore_01");
            if (!m_skiped)
            {
                yield return new WaitForSecondsRealtime(0.5f);
            }
        }

        if (goldRun > 0)
        {
            // ゴールドカウント

            FMOD.Studio.EventInstance goldascend = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_Count_Lp_01");
            goldascend.start();
            for (int i = 0; i < 30; i++)
            {

                coinRunText.text = PlanetTools.GetReadableInt((i * goldRun) / 30); // i * goldRun / 30 = 連続ゴールド成長
                if (m_skiped) { break; }
                yield return new WaitForSeconds(1f / 60f); // 1/60秒
            }
            goldascend.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

            coinRunText.text = PlanetTools.GetReadableInt(goldRun); // 停止
            // With the gold boost, goldRun is subtracted here so the total can be completed by the
            // multiplier step below.
            int totalAmount = player.Charac.CurrentGold - (PurchaseSaver.HasGoldBoot() ? goldRun : 0);
            CoinTotalText.text = PlanetTools.GetReadableInt(totalAmount);

            if (!m_skiped) { yield return new WaitForSeconds(0.25f); }
        }

        //Multiplier Montant
        if (PurchaseSaver.HasGoldBoot())
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_CosmoPoule_01");
            yield return multiplierFeedback.PlayAnimation();
            FMOD.Studio.EventInstance goldascendmulti = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_Count_Lp_01");
            goldascendmulti.start();
            for (int i = 0; i < 30; i++)
            {
                // Counts from goldRun up toward double, since i*goldRun/30 adds up to just under
                // another goldRun. The exact doubled value is set after the loop.
                coinRunText.text = PlanetTools.GetReadableInt(goldRun + (i * goldRun) / 30);  // i * goldRun / 30 = 連続ゴールド成長
                if (m_skiped) { break; }
                yield return new WaitForSeconds(1f / 60f);
            }

            goldascendmulti.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            coinRunText.text = PlanetTools.GetReadableInt(goldRun * 2);


            // Shows the full total, which includes the doubled share withheld earlier.
            CoinTotalText.text = PlanetTools.GetReadableInt(totalgold);
        }

        yield return DeathTipsRoutine();
        yield return ShowButtonRoutine();
    }

    public void PlayGameOverAnimation_Daily(LevelControler world, int goldRun, int totalgold, string deathreason, Player player, int collectibleCount, bool win)
    {
        SuccesGroup.alpha = 0;
        // Integer half: 7 collectibles gives 3 as the midpoint label. The same half is the
        // second-star threshold below.
        MidText.text = (collectibleCount / 2).ToString();
        FullText.text = collectibleCount.ToString();
        PanelRoot.SetActive(false);
        PanelRoot_Daily.SetActive(true);
        m_inAnimation = true;

        coinRunText_Daily.text = "0";
        CoinTotalText_Daily.text = (totalgold - goldRun).ToString();

        if (deathreason == null) { DeathReason_Daily.text = ". . ."; }
        else { DeathReason_Daily.text = deathreason; }

        // Started before the ad-button check below, which therefore runs in the same frame as the
        // routine's first steps.
        StartCoroutine(AnimationRoutine_daily(player, goldRun, totalgold, collectibleCount, win));

        int botCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);

        bool haveAds = false;
        haveAds = (AdManager.Instance != null && AdManager.Instance.IsAdAvailable() || (PurchaseSaver.HasAdCleaner() && botCount > 2));
        AdButton_daily.GetComponent<Button>().interactable = player.RunInformation.CanContinue && haveAds;
    }

    private IEnumerator AnimationRoutine_daily(Player player, int goldRun, int totalgold, int collectibleCount, bool win)
    {
        int currentbot = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);
        if (currentbot == 1)
        { DeathReason.text = "TUTO_UPGRADE"; }

        float scale = 1;
        if (PlanetTools.IsIphoneX())
        { scale = 0.9f; }
        TweenScale.AddTween(PanelRoot_Daily, Vector3.zero, Vector3.one * scale, 0.2f, TweenTools.GetBumpFrames());
        TweenAlpha.AddTween(this.gameObject, 0, 1, 0.2f);

        DeathRoot_Daily.transform.localScale = Vector3.zero;
        DeathRoot_Daily.GetComponent<CanvasGroup>().alpha = 0;
        DeathReason_Daily.color = new Color(1, 1, 1, 1);

        //Gold
        if (goldRun > 0)
        {
            // ゴールドカウント

            FMOD.Studio.EventInstance goldascend = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_Count_Lp_01");
            goldascend.start();
            for (int i = 0; i < 30; i++)
            {
                coinRunText_Daily.text = PlanetTools.GetReadableInt((i * goldRun) / 30); // i * goldRun / 30 = 連続 成長
                if (m_skiped) { break; }
                yield return new WaitForSeconds(1f / 60f);
            }
            goldascend.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

            coinRunText_Daily.text = PlanetTools.GetReadableInt(goldRun);
            // Unlike the normal routine, the total jumps straight to totalgold, with no multiplier
            // stage.
            CoinTotalText_Daily.text = PlanetTools.GetReadableInt(totalgold);

            if (!m_skiped) { yield return new WaitForSeconds(0.25f); }
            goldascend.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }

        // Cleared so a click during the gold count does not skip the star reveal.
        m_skiped = false;
        // boulon

        if (win)
        {
            yield return new WaitForSeconds(0.5f);

            Stars[0].SetActive(true);
            TweenAlpha.AddTween(SuccesGroup.gameObject, 0, 1, 0.2f);

            FMOD.Studio.EventInstance boulonascend = FMODUnity.RuntimeManager.CreateInstance("event:/SD/UI/SFX_UI_Count_Lp_01");
            boulonascend.start();

            // Fraction of the collectibles gathered; the gauge width during the loop is this
            // fraction times i/30 of the cached width.
            float progression = ((float)player.DailyCollectibleCount / collectibleCount);

            for (int i = 0; i < 30; i++)
            {
                boulonText_Daily.text = PlanetTools.GetReadableInt((i * player.DailyCollectibleCount) / 30); // i * DailyCollectibleCount / 30 = 連続 成長

                ProgressGauge.sizeDelta = new Vector2((progression * m_defaultProgressGauge.x) * i / 30, m_defaultProgressGauge.y);

                // Turns the second star on once the counted value reaches half. With 10 collected
                // out of 10, it happens at step 15, where (int)(0.5*10) is 5, which is at least 5.
                if (((int)((i / 30f) * player.DailyCollectibleCount)) >= collectibleCount / 2) { Stars[1].SetActive(true); }
                if (m_skiped) { break; }
                yield return new WaitForSeconds(1f / 60f);
            }
            boulonascend.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

            // Final checks use the real count, so the stars are right even when a skip broke the
            // loop early.
            if (player.DailyCollectibleCount >= collectibleCount / 2) { Stars[1].SetActive(true); }
            if (player.DailyCollectibleCount >= collectibleCount) { Stars[2].SetActive(true); }
            boulonText_Daily.text = PlanetTools.GetReadableInt(player.DailyCollectibleCount);
            ProgressGauge.sizeDelta = new Vector2(m_defaultProgressGauge.x * ((float)player.DailyCollectibleCount / collectibleCount), m_defaultProgressGauge.y);
            yield return new WaitForSeconds(0.5f);

            //スキンカードを公開
            Skin unlockedSkin = Calendar.GetUnlockedSkin();
            // A null result means no skin is unlocked and the card step is skipped.
            if (unlockedSkin != null)
            {
                PurchaseSaver.UnlockSkin(unlockedSkin.ProductName);

                // The locker ignores raycasts during the 0.8 s reveal and receives them again once
                // the card is shown.
                CardLocker.raycastTarget = false;
                yield return new WaitForSecondsRealtime(0.3f);
                SkinVisual.sprite = unlockedSkin.IdlePSprite[0];
                EyeSkinCard.color = unlockedSkin.EyeColor;
                Card.Initialise(0);
                CardRoot.SetActive(true);
                CardTitle.text = TranslationBase.Instance.GetTranslationFor("NEW_SKIN");
                Card.Reveal(true);
                yield return new WaitForSecondsRealtime(0.5f);
                CardLocker.raycastTarget = true;

                // Blocks until the card is deactivated or destroyed, for example through
                // OnCloseCard.
                while (Card != null && Card.gameObject.activeInHierarchy) { yield return new WaitForEndOfFrame(); }

                Destroy(CardLocker.gameObject);
            }
        }
        else { yield return DeathTipsRoutine(); }

        yield return ShowButtonRoutine();
    }

    public void OnCloseCard()
    {
        Card.Reset();
        // Destroyed after 0.3 s. The daily routine's wait loop ends when the card is gone or
        // inactive.
        Destroy(Card.gameObject, 0.3f);
    }

    private IEnumerator PlayLootReport(Player player)
    {
        // HasLootbox returns a count; the panel opens only for a positive one.
        if (player.RunInformation.HasLootbox() > 0)
        {
            m_lootPanel.SetBoxCount(player.RunInformation.HasLootbox());
            m_lootPanel.Open(true);
        }

        while (m_lootPanel != null && m_lootPanel.isActiveAndEnabled)
        {
            yield return new WaitForEndOfFrame();
            // Clearing the flag every frame keeps clicks made inside the loot panel from skipping
            // the animations that follow.
            m_skiped = false;
        }
    }

    private IEnumerator PlayChallengeReport(int previousProgression)
    {
        Challenge.ChallengeRoot.RebuildCards(true);
        // The challenge panel opens and collects automatically only when progression was above 2
        // before this run's tutorial step. Otherwise the wait below ends at once unless the panel
        // was already open.
        if (previousProgression > 2)
        {
            Challenge.CloseBtn.SetActive(false);
            Challenge.Open(false);
            yield return new WaitForSecondsRealtime(0.35f);
            Challenge.OnChallengeCollect();
        }

        while (Challenge != null && Challenge.isActiveAndEnabled && !Challenge.IsClosed)
        { yield return new WaitForEndOfFrame(); }

        m_skiped = false;
    }

    private IEnumerator RatePopup()
    {
        if (!SaveManager.instance.HasRated() && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression") >= 3)
        {
            // Adds the "null" scene on top and then blocks until SaveManager reports a rating. The
            // prompt appears only once progression reaches 3.
            SceneManager.LoadScene("null", LoadSceneMode.Additive);
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (!SaveManager.instance.HasRated())
            { yield return wait; }
        }
    }

    public void Update()
    {
        if (!m_inAnimation) { return; }

        // Only the press frame counts, so holding the button sets the flag once.
        if (Input.GetMouseButtonDown(0)) { m_skiped = true; }
    }

    private IEnumerator ShowButtonRoutine()
    {
        List<Keyframe> frames = new List<Keyframe>();
        // Keyframes go from 0 to 1 with an out-tangent of 1. Each button shrinks from three times
        // its size to normal over 0.2 s along this curve.
        frames.Add(new Keyframe(0, 0, 0, 1));
        frames.Add(new Keyframe(1, 1, 0, 1));


        if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge)
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_Apparition_01");
            TweenScale.AddTween(RestartBtn_daily.gameObject, Vector3.one * 3, Vector3.one, 0.2f, frames.ToArray());
            RestartBtn_daily.gameObject.SetActive(true);

            // A skip removes the gaps between button appearances; the tweens still play.
            if (!m_skiped) { yield return new WaitForSecondsRealtime(0.25f); }

            AdButton_daily.gameObject.SetActive(true);
            TweenScale.AddTween(AdButton_daily.gameObject, Vector3.one * 3, Vector3.one, 0.2f, frames.ToArray());
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_Apparition_01");
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_Apparition_01");
            ShopButton.gameObject.SetActive(true);
            TweenScale.AddTween(ShopButton.gameObject, Vector3.one * 3, Vector3.one, 0.2f, frames.ToArray());
            if (!m_skiped) { yield return new WaitForSecondsRealtime(0.25f); }

            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_Apparition_01");
            TweenScale.AddTween(RestartBtn.gameObject, Vector3.one * 3, Vector3.one, 0.2f, frames.ToArray());
            RestartBtn.gameObject.SetActive(true);
            if (!m_skiped) { yield return new WaitForSecondsRealtime(0.25f); }

            // The ad button stays hidden when ads are removed, though the tween is still applied
            // to it.
            if (!AdUtils.getIsRemoveAd()) { AdButton.gameObject.SetActive(true); }
            TweenScale.AddTween(AdButton.gameObject, Vector3.one * 3, Vector3.one, 0.2f, frames.ToArray());
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Button_Apparition_01");
        }
    }

    private IEnumerator DeathTipsRoutine()
    {
        //si on a pas skip, attendre avant de faire les choses

        if (!m_skiped) { yield return new WaitForSecondsRealtime(0.3f); }

        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_TutoBox_On_01");
        if (LocalSaveData.instance.GameMode != LevelState.DailyChallenge)
        {
            // The death panel scales up from zero and fades in. The normal panel is assumed
            // active, while the daily one is activated first.
            TweenScale.AddTween(DeathRoot, Vector3.one * 0, Vector3.one, 0.2f, TweenTools.GetBumpFrames());
            TweenAlpha.AddTween(DeathRoot.gameObject, 0, 1, 0.2f);
        }
        else
        {
            DeathRoot_Daily.SetActive(true);
            TweenScale.AddTween(DeathRoot_Daily, Vector3.one * 0, Vector3.one, 0.2f, TweenTools.GetBumpFrames());
            TweenAlpha.AddTween(DeathRoot_Daily.gameObject, 0, 1, 0.2f);
        }
        if (!m_skiped) { yield return new WaitForSeconds(0.75f); }
    }

    public void Start() { }
}
