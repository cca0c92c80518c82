/*
 * Shows one calendar week: its star total, a background by tier, reward checkmarks and a progress
 * bar. On click it passes its week id and stars to the RecoverSkins callback. The current week
 * uses the overload that takes sprites, which enlarges the row to show both reward skins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class CalendarWeekItem : MonoBehaviour
{
    [Header("GD")]
    public int CheapCount = 9;
    public int GoldCount = 20;
    
    public RectTransform RootRect;
    public RectTransform StarProgressionFill;
    public Text ProgressionText;
    public GameObject SkinRoot;
    public Image CurrentCheapImg;
    public GameObject CheckCheap;
    public GameObject StarRootCheap;
    public Image CurrentGoldImg;
    public GameObject CheckGold;
    public GameObject StarRootGold;
    public Text WeekText;

    [Header("BG")]
    public Image BG;
    public Sprite DefaultBG;
    public Sprite GoldBG;
    public Sprite LockedBG;
    public Action<int, int> RecoverSkins;


    private Vector2 m_defaultLocalPosition;
    private Vector2 m_defaultSize;
    private Vector2 m_defaultProgressSize;

    private int m_weekId;
    private int m_starCount;

    /// <summary>
    /// Stores the default sizes so each fill can restore them after a larger current-week row.
    /// </summary>
    public void Awake ()
    {
        GetComponent<RectTransform>().sizeDelta = m_defaultSize = RootRect.sizeDelta;
        m_defaultProgressSize = StarProgressionFill.sizeDelta;
    }

    public void FillInformation(List<DailyChallengeData> data, int weekOrder)
    {
        RootRect.sizeDelta = m_defaultSize;
        SkinRoot.SetActive(false);
        m_weekId = weekOrder;
        this.Fill(data);
    }
    
    public void FillInformation(List<DailyChallengeData> data, int weekOrder, Sprite cheapSprite, Sprite goldtSprite)
    {
        m_weekId = weekOrder;
        // Adds room for the two reward images; the other overload resets to the default size.
        RootRect.sizeDelta = m_defaultSize + new Vector2(40, 110);
        SkinRoot.SetActive(true);
        CurrentCheapImg.sprite = cheapSprite;
        CurrentGoldImg.sprite = goldtSprite;


	    this.Fill(data);
    }

    private void Fill (List<DailyChallengeData> data)
    {
        WeekText.text = TranslationBase.Instance.GetTranslationFor("WEEK_UI", m_weekId.ToString());

        m_starCount = 0;
        //累加数量
        foreach (var dayChallenge in data)
        {
            m_starCount += dayChallenge.StarCount;
        }

        // Zero stars shows the locked background; 21 or more shows the gold one.
        if (m_starCount > 0)
        {
            if (m_starCount >= 21)
            {
                BG.sprite = GoldBG;
            }
            else
            {
                BG.sprite = DefaultBG;
            }
        }
        else
        {
            BG.sprite = LockedBG;
        }

        CheckCheap.SetActive(m_starCount >= CheapCount);
        CheckGold.SetActive(m_starCount >= GoldCount);
        StarRootCheap.SetActive(m_starCount < CheapCount);
        StarRootGold.SetActive(m_starCount < GoldCount);
        
        ProgressionText.text = m_starCount + "/21";
        // The bar width grows in proportion to the total out of 21; for example, 14 stars fills
        // two thirds of the default width.
        StarProgressionFill.sizeDelta = new Vector2(m_defaultProgressSize.x * m_starCount / 21, m_defaultProgressSize.y);
        StarProgressionFill.gameObject.SetActive(m_starCount > 0);
    }

    /// <summary>
    /// RecoverSkins must be assigned, as CreateWeekCalendar does for its clones, or this call
    /// throws.
    /// </summary>
    public void OnClic ()
    {
        RecoverSkins(m_weekId, m_starCount);
    }
}
