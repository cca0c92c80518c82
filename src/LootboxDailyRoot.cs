/*
 * Runs a timed free lootbox. The next availability time lives in m_nextdaily, loaded from
 * ObscuredPrefs "lootDaily" and, after an opening, set 30 minutes ahead and saved. A click starts
 * a forced time-cheating check with a blinking chrono, and only a clean result with the timer
 * elapsed opens a LootboxPanel. OpenRoutine fades out the start panel and waits for the box to be
 * opened. It then restarts the timer, waits for the panel to close, restores the start panel,
 * refreshes the shop badge and character, and invokes OnOpenLootbox. Update redraws the countdown,
 * sprite and ready animation every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class LootboxDailyRoot : MonoBehaviour
{
    public GameObject Root;
    [Header("Loot")]
    public LootboxPanel LootPanelPrefab;

    public Text Chrono;
    public Transform ChronoPosition;

    public Action<Player> OnOpenLootbox;

    public Popup popupPrefab;

    public ToShopButton ShopButton;
    public GameObject StartPanel;

    public GameObject Cartouche;

    public TweenScale Animation;

    [Header("Sprite")]
    public Sprite DefaultSprite;
    public Sprite ReadySprite;
    public Image Visual;

    private bool m_ready;

    private Player m_player;
    private DateTime m_nextdaily;
    private bool m_collecting;
    private LootboxPanel m_lootPanel;

    public void Initialise(Player player)
    {
        this.Chrono.text = string.Empty;

        if(ObscuredPrefs.GetInt("StoryProgression", 0) < 1)
        {
            Root.SetActive(false);
        }

        this.m_player = player;
        
        // With no saved value the time is "now", so the first box is available right away. The
        // value round-trips through DateTime's culture-dependent ToString and Parse.
        string timestamp = ObscuredPrefs.GetString("lootDaily", DateTime.Now.ToString());
        this.m_nextdaily = DateTime.Parse(timestamp);
        Animation.enabled = false;
    }

    public void OnClic()
    {
        if (TimeCheatingDetector.Instance.IsCheckingForCheat)
            return;
        // While collecting, Update blanks the chrono and shows the default sprite.
        m_collecting = true;
        TweenAlpha twAlpha = TweenAlpha.AddTween(Chrono.gameObject, 0.0f, 1.0f, 0.75f);
        twAlpha.DestroyOnFinish = false;
        twAlpha.Loop = true;
        TimeCheatingDetector.Instance.ForceCheck(TimeCheatingCallBack, ()=> TimeCheatingCallBack(true));
    }

    void TimeCheatingCallBack(bool cheating)
    {
        m_collecting = false;
        // The looping blink tween is removed and the chrono's opacity restored before the result
        // is acted on.
        Destroy(this.Chrono.GetComponent<TweenAlpha>());
        this.Chrono.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (!cheating)
        {
            GetLootBox();
        }
    }

    private void GetLootBox()
    {
        // If the timer has not elapsed, a clean check opens nothing.
        if (m_nextdaily < DateTime.Now)
        {
            this.m_lootPanel = Instantiate(this.LootPanelPrefab);
            this.m_lootPanel.Initialise(this.m_player);
            this.m_lootPanel.Open(true);
            // The coroutine runs on the player's MonoBehaviour, so its lifetime follows the player
            // object, not this one.
            this.m_player.StartCoroutine(OpenRoutine());
        }
    }

    IEnumerator OpenRoutine()
    {
        TweenAlpha.AddTween(StartPanel, 1, 0, 0.2f).UnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.2f);

        this.StartPanel.SetActive(false);

        // This waits while the box is still closed.
        while (m_lootPanel.BoxClosed())
        {
            yield return new WaitForEndOfFrame();
        }

        // The timer restarts only once the box has been opened.
        m_nextdaily = DateTime.Now.AddMinutes(30);
        SaveManager.instance.SetString("lootDaily", m_nextdaily.ToString());
        // The null check also ends the wait if the panel object has been destroyed.
        while (this.m_lootPanel != null && m_lootPanel.isActiveAndEnabled)
        {
            yield return new WaitForEndOfFrame();
        }

        this.StartPanel.SetActive(true);
        TweenAlpha.AddTween(StartPanel, 0, 1, 0.2f).UnscaledTime = true;

        this.ShopButton.NeedShowPastille(m_player.Charac.HasFirstUpgrade());
        m_player.LoadCharac();
        // OnOpenLootbox must be assigned before a box is opened; invoking a null delegate throws.
        OnOpenLootbox.Invoke(m_player);
    }

    public void Update()
    {
        // The cartouche shows only while waiting for the next box.
        Cartouche.SetActive(m_nextdaily > DateTime.Now);
        if(m_collecting)
        {
            Chrono.text = string.Empty;

            if(m_ready)
            {
                this.SetReady(false);
            }

            this.Visual.transform.localScale = Vector3.one;
            this.Visual.sprite = this.DefaultSprite;
        }
        else
        {
            if (m_nextdaily > DateTime.Now)
            {
                TimeSpan t = m_nextdaily - DateTime.Now;
                // Only minutes and seconds are shown, which covers the 30-minute wait; 12 m 5 s
                // left shows "12:05".
                this.Chrono.text = string.Format("{0:d2}:{1:d2}", t.Minutes, t.Seconds);

                this.Visual.sprite = this.DefaultSprite;
                this.Visual.transform.localScale = Vector3.one;
                if (m_ready)
                {
                    this.SetReady(false);
                }
            }
            else
            {
                // SetReady is called only on a change, so the animation is toggled once per
                // transition.
                if (!m_ready)
                {
                    this.SetReady(true);
                }
                this.Chrono.text = string.Empty;
                this.Visual.sprite = this.ReadySprite;
            }
        }
    }

    public void SetReady(bool ready)
    {
        this.m_ready = ready;
        // The TweenScale component runs only while the box is ready.
        Animation.enabled = ready;
    }   
}
