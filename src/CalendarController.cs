/*
 * Builds the daily-challenge calendar: a 7×6 grid of date cells and four rows of weeks, each
 * showing its star total and the weekly skin rewards. Weeks start on Saturday, and pages move four
 * weeks at a time. FillCalendar finds the ISO week of the page's Saturday, loads each day's
 * challenge data, and passes it to the week rows. Skins are split once into premium and free
 * lists, and the week number picks one skin from each list. That pick drives the reward images,
 * the skin offered once enough stars are earned, and the unlock done when a week row is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// 日历面板控制
/// </summary>
public class CalendarController : MonoBehaviour
{
    public GameObject _calendarPanel;           //日历面板
    public RectTransform _itemsPanel;             //日期格子面板
    public Text _yearNumText;                   //年份
    public Text _monthNumText;                  //月份
    public Text Target;
    public GameObject _item;                    //日期格子

    /// <summary>
    /// 7 columns × 6 rows of cells, enough for any month layout.
    /// </summary>
    const int _totalDateNum = 42;               //每个月的日历格子数
    /// <summary>
    /// Reference date for the page shown; the previous and next buttons move it by 28 days, and
    /// GetWeekProgression resets it to now.
    /// </summary>
    DateTime _dateTime;
    public List<GameObject> _dateItems = new List<GameObject>();

    [Header("Week")]
    public CalendarWeekItem WeekPrefab;
    public Text WeekIndicator;
    public SkinPanelView SkinRoot;
    public GameObject PreviousButton;
    public GameObject NextButton;
    public CanvasGroup WeekPanel;
    public VerticalLayoutGroup VerticalGrid;

    /// <summary>
    /// The four week rows made by CreateWeekCalendar; FillCalendar fills them by index 0–3, so
    /// Start must create them first.
    /// </summary>
    private List<CalendarWeekItem> m_weekItems;
    private List<Skin> m_premiumSkins;
    private List<Skin> m_freeSkin;

    public static CalendarController _calendarInstance;

    /// <summary>
    /// Sorts skins into premium and free lists, used as rotating weekly rewards. The loop skips the
    /// first and last entries of SkinRoot.Skins. A skin is premium if Purchaser reports it as
    /// buyable or its product name contains the fixed fragment; without a Purchaser, only the
    /// fragment counts. Other methods call this lazily when the lists are still null.
    /// </summary>
    public void Initialise ()
    {
        m_premiumSkins = new List<Skin>();
        m_freeSkin = new List<Skin>();
        for (int i = 1; i < SkinRoot.Skins.Count - 1; i++)
        {
            var skin = SkinRoot.Skins[i];

            if (Purchaser.instance != null)
            {
                if (Purchaser.instance.IsBuyableItem(skin.ProductName) || skin.ProductName.Contains("com.pelnerix"))
                {
                    m_premiumSkins.Add(skin);
                }
                else
                {
                    m_freeSkin.Add(skin);
                }
            }
            else
            {
                if (skin.ProductName.Contains("com.pelnerix"))
                {
                    m_premiumSkins.Add(skin);
                }
                else
                {
                    m_freeSkin.Add(skin);
                }
            }
        }
    }

    void Start ()
    {
        _calendarInstance = this;

        RectTransform itemRect = _item.GetComponent<RectTransform>();
        // Places the first cell three widths left of and three heights above the panel's position,
        // which is the top-left cell of a 7×6 grid centred there.
        Vector3 itemPos = _itemsPanel.position + new Vector3(-3.5f * itemRect.sizeDelta.x + itemRect.sizeDelta.x / 2, 3.5f * itemRect.sizeDelta.y - itemRect.sizeDelta.y / 2);
        _item.transform.localPosition = itemPos;
        _dateItems.Clear();
        _dateItems.Add(_item);
        for (int i = 1; i < _totalDateNum; i++)
        {
            GameObject item = Instantiate(_item);
            item.name = "Item" + (i + 1);
            item.transform.SetParent(_itemsPanel);
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            // Cell i goes to column i % 7 and row i / 7; for example, cell 9 lands in column 2,
            // row 1.
            item.transform.localPosition = new Vector3(i % 7 * itemRect.sizeDelta.x + itemPos.x, itemPos.y - (i / 7) * itemRect.sizeDelta.y, itemPos.z);
            _dateItems.Add(item);
        }
        _dateTime = DateTime.Now;

        // The week rows must exist before FillCalendar indexes m_weekItems.
        CreateWeekCalendar();
        FillCalendar(_dateTime);
    }

    /// <summary>
    /// Fills the four week rows of the page that contains refDate. The weeks are grouped in fours
    /// by ISO week number: quad picks the page label and quadWeek is refDate's slot within that
    /// group. For example, week 10 gives the label "3/13" and slot 2. The rows then start 14 and 7
    /// days before, on, and 7 days after the base Saturday, with week ids 8 to 11.
    /// </summary>
    void FillCalendar (DateTime refDate)
    {
        if (m_premiumSkins == null) Initialise();

        // Moves back to the Saturday on or before refDate; the time of day is kept.
        var baseDate = refDate.AddDays(-GetDays(refDate.DayOfWeek));
        var week = GetIso8601WeekOfYear(baseDate);

        var quad = week / 4;
        WeekIndicator.text = (quad + 1) + "/13";

        var quadWeek = week % 4;

        for (var i = 0; i < 4; i++)
        {
            var weekStart = baseDate.AddDays(-7 * (quadWeek - i));

            var isCurrentWeek = DateTime.Now >= weekStart && DateTime.Now < weekStart.AddDays(7);

            var data = new List<DailyChallengeData>();

            for (var j = 0; j < 7; j++)
            {
                var date = weekStart.AddDays(j);
                var challenge = DailyChallengeData.LoadDailyChallengeData(date);

                data.Add(challenge);
            }

            var weekId = week + i - quadWeek;

            // Only the row containing the current moment gets the reward sprites, which makes that
            // row taller.
            if (isCurrentWeek)
            {
                var goldSprite = GetGoldSkin().IdlePSprite[0];
                var cheapSprite = GetFreeSkin().IdlePSprite[0];

                m_weekItems[i].FillInformation(data, weekId, cheapSprite, goldSprite);
            }
            else
            {
                m_weekItems[i].FillInformation(data, weekId);
            }
        }
        // Rebuilds the layout at once so the enlarged current-week row is placed correctly in this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(VerticalGrid.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Gets the premium reward for the week containing today, counted from that week's Saturday.
    /// </summary>
    public Skin GetGoldSkin()
    {
        DateTime weekStart = DateTime.Today.AddDays(-GetDays(DateTime.Today.DayOfWeek));
        int weekId = GetIso8601WeekOfYear(weekStart);
        return GetGoldSkin(weekId);
    }

    /// <summary>
    /// Rotates through the premium skins by week id; for example, 3 skins and week 10 give index 1.
    /// An empty list throws DivideByZeroException.
    /// </summary>
    public Skin GetGoldSkin(int weekID)
    {
        if (m_premiumSkins == null) Initialise();
        Debug.Log(weekID);
        return m_premiumSkins[weekID % m_premiumSkins.Count];
    }

    public Skin GetFreeSkin()
    {
        DateTime weekStart = DateTime.Today.AddDays(-GetDays(DateTime.Today.DayOfWeek));
        int weekId = GetIso8601WeekOfYear(weekStart);
        return GetFreeSkin(weekId);
    }

    /// <summary>
    /// Uses the same week-id rotation as GetGoldSkin, over the free list.
    /// </summary>
    public Skin GetFreeSkin(int weekID)
    {
        if (m_freeSkin == null) Initialise();
        return m_freeSkin[weekID % m_freeSkin.Count];
    }

    /// <summary>
    /// Goes back one four-week page. The button's x scale stays negative, so the tween keeps it
    /// mirrored while it pops.
    /// </summary>
    public void PreviousClic ()
    {
        RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
        _dateTime = _dateTime.AddDays(-28);

        TweenScale.AddTween(PreviousButton, new Vector3(-1,1,0) * 0.75f, new Vector3(-1, 1, 0), 0.2f);
        StartCoroutine(ReloadCalendar(_dateTime));
    }

    public void NextWeek ()
    {
        RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
        _dateTime = _dateTime.AddDays(28);

        TweenScale.AddTween(NextButton, Vector3.one * 0.75f, Vector3.one, 0.2f);
        StartCoroutine(ReloadCalendar(_dateTime));
    }

    /// <summary>
    /// Fades the week panel out over 0.1 s, refills it while hidden, then fades it back in. The
    /// wait uses real time, so it also runs when the time scale is zero.
    /// </summary>
    IEnumerator ReloadCalendar (DateTime dateTime)
    {
        TweenAlpha.AddTween(WeekPanel.gameObject, WeekPanel.alpha, 0, 0.1f);
        yield return new WaitForSecondsRealtime(0.1f);
        FillCalendar(dateTime);
        TweenAlpha.AddTween(WeekPanel.gameObject, WeekPanel.alpha, 1, 0.1f);
    }

    /// <summary>
    /// Clones the prefab four times under the same parent and wires each clone's click to
    /// RecoverWeekSkin. The hidden template stays referenced for its CheapCount and GoldCount
    /// thresholds.
    /// </summary>
    private void CreateWeekCalendar ()
    {
        m_weekItems = new List<CalendarWeekItem>();

        for (var i = 0; i < 4; i++)
        {
            var itemInstance = Instantiate(WeekPrefab, WeekPrefab.transform.parent);
            itemInstance.RecoverSkins = RecoverWeekSkin;
            m_weekItems.Add(itemInstance);
        }

        WeekPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据表头依次获取需要向左偏移的天数
    /// </summary>
    /// <param name="day"></param>
    private int GetDays (DayOfWeek day)
    {
        switch (day)
        {
            case DayOfWeek.Monday: return 2;
            case DayOfWeek.Tuesday: return 3;
            case DayOfWeek.Wednesday: return 4;
            case DayOfWeek.Thursday: return 5;
            case DayOfWeek.Friday: return 6;
            case DayOfWeek.Saturday: return 0;
            case DayOfWeek.Sunday: return 1;
            default: return 0;
        }
    }

    /// <summary>
    /// 点击选取某天
    /// </summary>
    /// <param name="day"></param>
    public void OnDateItemClick(string day)
    {
        Target.text = _yearNumText.text + "Year" + _monthNumText.text + "Month" + day + "Day";
    }

    /// <summary>
    /// Shifts Monday to Wednesday forward three days before asking for the FirstFourDayWeek week
    /// number, with weeks starting on Monday. A Saturday passes through unshifted.
    /// </summary>
    public static int GetIso8601WeekOfYear(DateTime time)
    {
        DayOfWeek day = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(time);
        if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
        {
            time = time.AddDays(3);
        }

        return System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(time, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
    }

    /// <summary>
    /// Returns the star counts of the current week's seven days, Saturday first, and resets the
    /// page date to now. todayId is the slot that matches the weekday of the UTC+7 date from
    /// DailyChallengeManager; the week itself comes from local time.
    /// </summary>
    public List<int> GetWeekProgression (out int todayId)
    {
        todayId = 0;
        _dateTime = DateTime.Now;
        DateTime weekStart = _dateTime.AddDays(-GetDays(_dateTime.DayOfWeek));
        List<int> dayProgression = new List<int>();

        for (int i = 0; i < 7; i++)
        {
            DateTime date = weekStart.AddDays(i);
            var dailyChallenge = DailyChallengeData.LoadDailyChallengeData(date);

            if (GetDays(DailyChallengeManager.GetUTC7Date().DayOfWeek) == i)
            {
                todayId = i;
            }

            dayProgression.Add(dailyChallenge.StarCount);
        }

        return dayProgression;
    }

    /// <summary>
    /// Returns the reward this week's stars have earned and the player doesn't yet own; gold is
    /// checked first. With thresholds 9 and 20, a total of 12 stars offers the free skin if it
    /// isn't owned. Returns null if neither reward applies.
    /// </summary>
    public Skin GetUnlockedSkin ()
    {
        DateTime weekStart = DateTime.Today.AddDays(-GetDays(DateTime.Today.DayOfWeek));
        List<DailyChallengeData> data = new List<DailyChallengeData>();
        for (int i = 0; i < 7; i++)
        {
            DateTime date = weekStart.AddDays(i);
            DailyChallengeData dailyChallenge = DailyChallengeData.LoadDailyChallengeData(date);
            data.Add(dailyChallenge);
        }

        var score = 0;
        foreach (var challenge in data)
        {
            score += challenge.StarCount;
        }

        if (score >= WeekPrefab.GoldCount)
        {
            var goldSkin = this.GetGoldSkin();
            if (!PurchaseSaver.HasSkin(goldSkin.ProductName))
            {
                return goldSkin;
            }
        }

        if (score >= WeekPrefab.CheapCount)
        {
            var freeSkin = this.GetFreeSkin();
            if (!PurchaseSaver.HasSkin(freeSkin.ProductName))
            {
                return freeSkin;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlocks every reward that the given week's star total reaches, using that week's rotation,
    /// so past weeks can still grant their own skins.
    /// </summary>
    void RecoverWeekSkin (int weekId, int starCount)
    {
        if (starCount >= WeekPrefab.CheapCount)
        {
            PurchaseSaver.UnlockSkin(GetFreeSkin(weekId).ProductName);
        }
        if (starCount >= WeekPrefab.GoldCount)
        {
            PurchaseSaver.UnlockSkin(GetGoldSkin(weekId).ProductName);
        }
    }
}
