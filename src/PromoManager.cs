/*
 * Schedules which promotion is live and keeps that schedule in PlayerPrefs as date strings, plus
 * the current index under "CurentPromotion". Only players with at least two bots and a ready
 * Purchaser get a schedule. The starter pack runs for its Duration in hours from first launch, and
 * after that CheckPromotion rotates through PromotionOrder. The chosen promotion is pushed into
 * both the popup and the button, the popup opens by itself when LocalSaveData asks for it, and
 * RemoveLocker enables the button after one second. The popup reads the current promotion through
 * the static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class Promotion
{
    /// <summary>
    /// ID is what GetPromoById matches against PromotionOrder entries. Duration and StartDelay are
    /// hours, passed to AddHours.
    /// </summary>
    public int ID;
    public float Duration;
    public float StartDelay;
    public string Product;
    public int GoldBonus;
    public Sprite Visual;
    public String Title;
    public String Desc;
}

public class PromoManager : MonoBehaviour
{
    public CosmoPromoPopup Popup;
    public CosmoPromoViewButton PromoButton;
    public GameObject ClicLocker;

    /// <summary>
    /// StarterPackID is used as a direct index into Promotions, not matched against ID.
    /// </summary>
    public int StarterPackID;
    [Header("Gift")]
    public string GiftProduct;
    public DateTime LimitGiftDate;

    private DateTime m_firstTimeDate;
    private DateTime m_promotionEndDate;
    /// <summary>
    /// Holds an index into PromotionOrder, and -1 means no promotion is active.
    /// </summary>
    public int m_curentPromotionID = 0;

    private static PromoManager m_instance;
    public static PromoManager instance
    {
        get { return m_instance; }
    }

    public List<Promotion> Promotions;
    public List<int> PromotionOrder;

    public void Awake()
    {
        // The gift skin is granted only while the current date is before this fixed date, and it
        // is checked on every Awake.
        LimitGiftDate = new DateTime(2018,10,1);
        CheckGiftSkin();

        Popup.SetDefault();
        PromoButton.SetEnable(false);
        StartCoroutine(RemoveLocker());

        // The instance is set before the early return below, so the popup can still reach the
        // manager on players who get no schedule.
        m_instance = this;

        // If this returns, m_promotionEndDate stays at its default, so HasPromotion is false and
        // RemoveLocker never shows the button.
        if (ObscuredPrefs.GetInt("BotCount") < 2 || Purchaser.instance == null || !Purchaser.instance.IsReady())
        {
            return;
        }

        // Dates are saved with ToString and read back with DateTime.Parse. A missing key yields
        // MinValue, which is taken to mean first launch.
        m_firstTimeDate = DateTime.Parse(PlayerPrefs.GetString("firstTimeDate", DateTime.MinValue.ToString()));

        if (m_firstTimeDate == DateTime.MinValue)
        {
            m_firstTimeDate = DateTime.Now;
            PlayerPrefs.SetString("firstTimeDate", m_firstTimeDate.ToString());

            // Example: with a starter Duration of 48 and a first ordered StartDelay of 24, the
            // next promotion date is now + 72 h and the end date is now + 48 h.
            DateTime promo = DateTime.Now.AddHours(Promotions[StarterPackID].Duration + Promotions[PromotionOrder[0]].StartDelay);
            DateTime endDate = DateTime.Now.AddHours(Promotions[StarterPackID].Duration);
            PlayerPrefs.SetString("NextPromotionDate", promo.ToString());
            PlayerPrefs.SetString("PromotionEndDate", endDate.ToString());
        }

        if (DateTime.Now < m_firstTimeDate.AddHours(Promotions[StarterPackID].Duration))
        {
            m_curentPromotionID = PlayerPrefs.GetInt("CurentPromotion", -1);
            m_promotionEndDate = DateTime.Parse(PlayerPrefs.GetString("PromotionEndDate", DateTime.MinValue.ToString()));

            m_curentPromotionID = StarterPackID;
            FillInformation(Promotions[StarterPackID], m_promotionEndDate);

            // The popup opens automatically only when requested and the starter pack is not owned.
            // The request flag is cleared in both branches, so one request opens the popup at most
            // once.
            if (LocalSaveData.instance.NeedPromoPopup && !PurchaseSaver.HasStarterPack())
            {
                StartCoroutine(OpenPopup());
            }
            LocalSaveData.instance.NeedPromoPopup = false;
        }
        else
        {
            CheckPromotion();

            if (HasPromotion())
            {
                FillInformation(GetCurentPromotion(), m_promotionEndDate);
            }

            if (LocalSaveData.instance.NeedPromoPopup)
            {
                StartCoroutine(CheckOpenPopup());
            }
            LocalSaveData.instance.NeedPromoPopup = false;
        }
    }

    public void CheckGiftSkin()
    {
        if (DateTime.Now < LimitGiftDate)
        {
            if (!PurchaseSaver.HasSkin(GiftProduct))
            {
                PurchaseSaver.UnlockSkin(GiftProduct);
            }
        }
    }

    private void FillInformation(Promotion promo, DateTime endDate)
    {
        Popup.FillInformation(promo);
        PromoButton.FillInformation(promo, endDate);
    }

    private void CheckPromotion()
    {
        m_curentPromotionID = PlayerPrefs.GetInt("CurentPromotion",-1);
        m_promotionEndDate = DateTime.Parse(PlayerPrefs.GetString("PromotionEndDate", DateTime.MinValue.ToString()));
        var m_NextPromotion = DateTime.Parse(PlayerPrefs.GetString("NextPromotionDate", DateTime.MinValue.ToString()));

        if (m_promotionEndDate == DateTime.MinValue)
        {
            m_NextPromotion = DateTime.Now.AddHours(Promotions[m_curentPromotionID].Duration);
            PlayerPrefs.SetString("NextPromotionDate", m_NextPromotion.ToString());
            PlayerPrefs.SetString("PromotionEndDate", m_NextPromotion.ToString());
        }

        //CHANGE PROMOTION
        if (m_NextPromotion < DateTime.Now)
        {
            // The index wraps around PromotionOrder. With three entries, 2 goes to 0, and -1 goes
            // to 0.
            m_curentPromotionID = (m_curentPromotionID + 1) % PromotionOrder.Count;
            PlayerPrefs.SetInt("CurentPromotion", m_curentPromotionID);

            m_promotionEndDate = DateTime.Now.AddHours(GetPromoById(PromotionOrder[m_curentPromotionID]).Duration);
            PlayerPrefs.SetString("PromotionEndDate", m_promotionEndDate.ToString());

            // The next switch is timed from now by the StartDelay of the following entry, not by
            // the current promotion's Duration.
            m_NextPromotion = DateTime.Now.AddHours(GetPromoById(PromotionOrder[(m_curentPromotionID+1) % PromotionOrder.Count]).StartDelay);
            PlayerPrefs.SetString("NextPromotionDate", m_NextPromotion.ToString());
        }
        else
        {
            TimeSpan delta = m_NextPromotion - DateTime.Now;
            Debug.Log("Promo delta: " + delta.Hours + ":" + delta.Minutes);

            // Between a promotion's end and the next switch there is a gap with no offer, marked
            // by index -1.
            if (m_promotionEndDate < DateTime.Now)
            {
                m_curentPromotionID = -1;
            }
        }
    }

    public IEnumerator CheckOpenPopup()
    {
        if (HasPromotion())
        {
            if (!OwnItem())
            {
                FillInformation(GetCurentPromotion(), m_promotionEndDate);

                // Yielding the nested IEnumerator makes Unity run OpenPopup to completion inside
                // this coroutine.
                yield return OpenPopup();
            }
        }
    }

    public IEnumerator RemoveLocker()
    {
        // This uses scaled time, unlike the popup's close delay.
        yield return new WaitForSeconds(1);

        ClicLocker.SetActive(false);

        if (ObscuredPrefs.GetInt("BotCount") >= 2 && HasPromotion() && !OwnItem())
        {
            PromoButton.SetEnable(true);
        }
    }

    /// <summary>
    /// Known product ids map to dedicated purchase checks. Any other product is treated as a skin
    /// id.
    /// </summary>
    private bool OwnItem()
    {
        switch (GetCurentPromotion().Product)
        {
            case "com.pelnerix.cosmobot.starterpack":
                return PurchaseSaver.HasStarterPack();
            case "com.pelnerix.cosmobot.goldmultiplier":
                return PurchaseSaver.HasGoldBoot();
            case "com.pelnerix.cosmobot.turbolootbox":
                return PurchaseSaver.HasTurboLoot();
            case "com.pelnerix.cosmobot.adcleaner":
                return PurchaseSaver.HasAdCleaner();
            case "com.pelnerix.cosmobot.krosmozpack":
                return PurchaseSaver.HasKrospack();
        }

        return PurchaseSaver.HasSkin(GetCurentPromotion().Product);
    }

    IEnumerator OpenPopup()
    {
        Popup.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        Popup.Open();
    }

    /// <summary>
    /// Linear search by ID. If nothing matches, it logs an error and returns null.
    /// </summary>
    public Promotion GetPromoById(int id)
    {
        foreach(Promotion promo in Promotions)
        {
            if (promo.ID == id)
                return promo;
        }
        
        Debug.LogError("no promo for Id: " + id);
        return null;
    }

    /// <summary>
    /// This also resets the index to -1 once the end date has passed, so calling it changes state.
    /// </summary>
    public bool HasPromotion()
    {
        if(m_promotionEndDate < DateTime.Now)
        {
            m_curentPromotionID = -1;
        }

        return m_curentPromotionID >= 0 && m_curentPromotionID < PromotionOrder.Count;
    }

    public Promotion GetCurentPromotion()
    {
        // The starter window takes precedence over the rotation, whatever the stored index is.
        if (DateTime.Now < m_firstTimeDate.AddHours(Promotions[StarterPackID].Duration))
        {
            return Promotions[StarterPackID];
        }
        else if (HasPromotion())
        {
            return GetPromoById(PromotionOrder[m_curentPromotionID]);
        }
        return null;
    }

    public void OnBuy()
    {
        PromoButton.SetEnable(false);
    }
}
