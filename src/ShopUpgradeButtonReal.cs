/*
 * Turns an upgrade button into a real-money store item. Each of the four purchase types maps to
 * one saved purchase flag, so its level is 0 or 1 and it is buyable only while unowned. A matching
 * active promotion changes the product ID sent to the purchaser, except for the starter pack. It
 * also makes this item report a pastille. The button label shows the store price until the item is
 * owned, then the owned text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopUpgradeButtonReal : ShopUpgradeButton
{
    [Header("RealCurrency")]
    public string ItemPackage;
    public UpgradeButtonRealCurrencyType RealType;

    public override void Refresh()
    {
        // Any type outside the four checked here stays at level 0.
        m_currentLevel = 0;

        if (RealType == UpgradeButtonRealCurrencyType.AD_CLEANER)
        {
            m_currentLevel = PurchaseSaver.HasAdCleaner() ? 1 : 0;
        }
        if (RealType == UpgradeButtonRealCurrencyType.GOLD_MULTIPLIER)
        {
            m_currentLevel = PurchaseSaver.HasGoldBoot() ? 1 : 0;
        }
        if (RealType == UpgradeButtonRealCurrencyType.MEGA_LOOTBOX)
        {
            m_currentLevel = PurchaseSaver.HasTurboLoot() ? 1 : 0;
        }
        if (RealType == UpgradeButtonRealCurrencyType.STARTER_PACK)
        {
            m_currentLevel = PurchaseSaver.HasStarterPack() ? 1 : 0;
        }

        m_maxLevel = 1;

        // The label shows "0/1" before purchase and "1/1" after.
        ProgressionText.text = m_currentLevel + "/" + m_maxLevel;

        if (CompletionImage != null)
        {
            CompletionImage.gameObject.SetActive(m_currentLevel > 0);
            // The fill is the full width times level over maximum, so it is either empty and
            // hidden or full.
            CompletionImage.rectTransform.sizeDelta = new Vector2(m_defaultSize.x * m_currentLevel / m_maxLevel,
                                                                  m_defaultSize.y);
        }
    }

    public override string GetTitle()
    {
        // Returns a key built from the type name; for example, AD_CLEANER gives
        // "AD_CLEANER_title".
        return RealType.ToString() + "_title";
    }

    public override string GetDescription()
    {
        return RealType.ToString() + "_desc";
    }

    public override bool NeedShowPastille(bool hasMagnetor)
    {
        // The badge on this button is always hidden. Only the promotion result is passed up to the
        // tab and root.
        Pastille.SetActive(false);
        return IsPromotion();
    }

    public override bool Byable()
    {
        if (RealType == UpgradeButtonRealCurrencyType.AD_CLEANER)
        {
            return !PurchaseSaver.HasAdCleaner();
        }
        if (RealType == UpgradeButtonRealCurrencyType.GOLD_MULTIPLIER)
        {
            return !PurchaseSaver.HasGoldBoot();
        }
        if (RealType == UpgradeButtonRealCurrencyType.MEGA_LOOTBOX)
        {
            return !PurchaseSaver.HasTurboLoot();
        }
        if (RealType == UpgradeButtonRealCurrencyType.STARTER_PACK)
        {
            return !PurchaseSaver.HasStarterPack();
        }
        // Any other type is never buyable.
        return false;
    }

    public override string GetOwnedText()
    {
        return TranslationBase.Instance.GetTranslationFor("SHOP_OWNED");
    }

    public override bool IsPromotion()
    {
        if (!PromoManager.instance.HasPromotion())
        {
            return false;
        }

        Promotion promo = PromoManager.instance.GetCurentPromotion();

        // This matches only when the current promotion's product equals this item's package.
        return ItemPackage.Equals(promo.Product);
    }

    public string GetProductID()
    {
        if (IsPromotion() && RealType != UpgradeButtonRealCurrencyType.STARTER_PACK)
        {
            // During a matching promotion, the promo variant is requested; for example, package
            // "pack" becomes "packpromo".
            return ItemPackage + "promo";
        }
        return ItemPackage;
    }

    public override void Buy(Action Callback, Action CallbackFail)
    {
        if (Byable())
        {
            // The success callback is stored on the shared purchaser before buying, so completion
            // can reach the buy button.
            Purchaser.instance.OnPurchaseCompleteAction = Callback;
            Purchaser.instance.BuyProductID(GetProductID());
        }
    }

    public override string GetTextButton()
    {
        bool hasPurchasedItem = false;

        if (RealType == UpgradeButtonRealCurrencyType.AD_CLEANER)
        {
            hasPurchasedItem = PurchaseSaver.HasAdCleaner();
        }
        if (RealType == UpgradeButtonRealCurrencyType.GOLD_MULTIPLIER)
        {
            hasPurchasedItem = PurchaseSaver.HasGoldBoot();
        }
        if (RealType == UpgradeButtonRealCurrencyType.MEGA_LOOTBOX)
        {
            hasPurchasedItem = PurchaseSaver.HasTurboLoot();
        }
        if (RealType == UpgradeButtonRealCurrencyType.STARTER_PACK)
        {
            hasPurchasedItem = PurchaseSaver.HasStarterPack();
        }

        if (!hasPurchasedItem)
        {
            if (Purchaser.instance == null)
            {
                // Without a purchaser instance, no price can be looked up, so a dash is shown.
                return "-";
            }
            else
            {
                return Purchaser.instance.GetPricefor(GetProductID());
            }
        }
        else
        {
            return GetOwnedText();
        }
    }
}
