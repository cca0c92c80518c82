/*
 * Shows a modal offer dialog for the promotion that PromoManager reports as current. Open fills in
 * the sprite, translated texts and store prices, then fades in the dark fader and pops the panel
 * in with a bump scale. Close plays the tweens in reverse and deactivates the object after a
 * real-time delay. Confirming starts a purchase through Purchaser, and its completion callback
 * tells PromoManager and closes the dialog. Awake has to run before Open because it hides the
 * fader, sets the panel's scale and alpha to zero, and caches the CanvasGroup the tweens start
 * from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CosmoPromoPopup : MonoBehaviour
{
    public Image Fader;
    public GameObject Panel;

    [Header("PanelReference")]
    public ShopRoot ShopPanel;
    public SkinPanel SkinPanel;

    [Header("referenceRoot")]
    public GameObject PromoRoot;
    public Image ItemVisual;
    public Text promoChrono;
    public Text OldPrice;
    public Text NewPrice;
    public Text Title;
    public Text Desc;

    private float m_jamerTimer;
    private CanvasGroup m_group;
    
    private bool AdMode = false;

    private bool m_isOpen;

    /// <summary>
    /// Puts dashes in the price fields until real store prices arrive. PromoManager calls this in
    /// its Awake, and the dashes remain if Purchaser.instance is null, because FillInformation then
    /// leaves both price fields untouched.
    /// </summary>
    public void SetDefault()
    {
        OldPrice.text = "-";
        NewPrice.text = "-";
    }

    public void Awake()
    {
        Fader.gameObject.SetActive(false);
        Fader.color = new Color(0, 0, 0, 0);
        Panel.transform.localScale = Vector3.zero;
        // Panel must have a CanvasGroup. Zero alpha here and zero scale above keep the panel
        // invisible until Open tweens it in.
        m_group = Panel.GetComponent<CanvasGroup>();
        m_group.alpha = 0;

        GetComponent<Canvas>().worldCamera = FindObjectOfType<CameraRoot>().uiCamera;

        string language = TranslationBase.LanguageCode();
        // For these six language codes the best-fit size range is narrowed: the title to 30–40 and
        // the description to 20–25.
        if (language.Equals("JP", StringComparison.OrdinalIgnoreCase)
            || language.Equals("ZH-CN", StringComparison.OrdinalIgnoreCase)
            || language.Equals("ZH-TW", StringComparison.OrdinalIgnoreCase)
            || language.Equals("RU", StringComparison.OrdinalIgnoreCase)
            || language.Equals("KO", StringComparison.OrdinalIgnoreCase)      
            || language.Equals("AR", StringComparison.OrdinalIgnoreCase)      )
        {
            Title.resizeTextMinSize = 30;
            Title.resizeTextMaxSize = 40;
            Desc.resizeTextMinSize = 20;
            Desc.resizeTextMaxSize = 25;
        }
    }


    public void Open()
    {
        // The data is filled in before activation, so the first visible frame already shows the
        // current offer.
        FillInformation(PromoManager.instance.GetCurentPromotion());

        gameObject.SetActive(true);
        m_isOpen = true;
        Fader.gameObject.SetActive(true);

        // Unscaled time lets these 0.1 second tweens play even when Time.timeScale is zero. The
        // fader stops at half alpha to darken the scene behind the panel.
        TweenAlpha.AddTween(Fader.gameObject, 0, 0.5f, 0.1f).UnscaledTime = true;
        TweenAlpha.AddTween(Panel.gameObject, 0, 1f, 0.1f).UnscaledTime = true;

        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one, 0.1f, TweenTools.GetBumpFrames()).UnscaledTime = true;
    }

    public void FillInformation(Promotion promo)
    {
        Debug.Log(promo.Visual.name);

        ItemVisual.sprite = promo.Visual;
        Title.text = TranslationBase.Instance.GetTranslationFor(promo.Title);

        if (!string.IsNullOrEmpty(promo.Desc))
        {
            Desc.text = TranslationBase.Instance.GetTranslationFor(promo.Desc);
        }
        else
        {
            Desc.text = string.Empty;
        }

        if (Purchaser.instance != null)
        {
            // For this bundle, NewPrice is the store's localized pack price and the old price is
            // the sum of three items sold separately.
            if (string.Equals(promo.Product, "com.pelnerix.cosmobot.starterpack"))
            {
                NewPrice.text = Purchaser.instance.GetPricefor(promo.Product);

                float oldPrice = 0;
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_adCleaner);
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_skinAstrobot);
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_skinLicornobot);

                // The pack's float price is converted to a string and its decimal separator is
                // matched to the localized string. For example, "$4.99" with a float of 4.99 gives
                // "4.99", which Replace swaps for the sum, say "$9.97". If that number does not
                // appear in NewPrice, Replace changes nothing and the bare sum is shown without a
                // currency symbol.
                string price = Purchaser.instance.GetfloatPricefor(promo.Product) + "";
                if (NewPrice.text.Contains("."))
                {
                    price = price.Replace(",", ".");
                }
                else
                {
                    price = price.Replace(".", ",");
                }
                
                string result = NewPrice.text.Replace(price, oldPrice+"");
                if (result.Equals(NewPrice.text))
                {
                    result = oldPrice+"";
                }
                
                OldPrice.text = result;
            }
            else if (string.Equals(promo.Product, "com.pelnerix.cosmobot.krosmozpack"))
            {
                // Same old/new price computation as the bundle above, but summed over a different
                // set of three items.
                NewPrice.text = Purchaser.instance.GetPricefor(promo.Product);

                float oldPrice = 0;
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_skinXelobot);
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_skinIopBot);
                oldPrice += Purchaser.instance.GetfloatPricefor(Purchaser.s_noxineBot);

                string price = Purchaser.instance.GetfloatPricefor(promo.Product) + "";
                if (NewPrice.text.Contains("."))
                {
                    price = price.Replace(",", ".");
                }
                else
                {
                    price = price.Replace(".", ",");
                }
                
                string result = NewPrice.text.Replace(price, oldPrice+"");
                if (result.Equals(NewPrice.text))
                {
                    result = oldPrice+"";
                }
                
                OldPrice.text = result;
            }
            else
            {
                // A non-bundle offer shows the normal product price as the old price, and the
                // discounted price comes from a separate store id with "promo" appended.
                // OnPopupValidate buys that suffixed id.
                OldPrice.text = Purchaser.instance.GetPricefor(promo.Product);

                NewPrice.text = Purchaser.instance.GetPricefor("" + promo.Product + "promo");
            }
        }
    }

    public void Close()
    {
        TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0, 0.1f).UnscaledTime = true;
        TweenAlpha.AddTween(Panel.gameObject, 1f, 0, 0.1f).UnscaledTime = true;

        TweenScale.AddTween(Panel, Vector3.one, Vector3.zero, 0.1f).UnscaledTime = true;

        // The delay is 0.2 real seconds, twice the tween length, so the fade-out ends before
        // deactivation. WaitForSecondsRealtime matches the unscaled tweens.
        StartCoroutine(DisableDelay(0.2f));
    }

    IEnumerator DisableDelay(float f)
    {
        yield return new WaitForSecondsRealtime(f);
        gameObject.SetActive(false);
    }

    public void OnPopupValidate()
    {
        // The two bundles are bought under their own ids. Any other offer buys the
        // "promo"-suffixed id, which matches the price shown in NewPrice.
        var product = PromoManager.instance.GetCurentPromotion().Product;
        if (!string.Equals(product, Purchaser.s_starterPack) && !string.Equals(product, Purchaser.s_KrosPack))
        {
            product += "promo";
        }

        // The callback is assigned before buying so completion comes back here. This replaces
        // whatever callback Purchaser held before.
        Purchaser.instance.OnPurchaseCompleteAction = OnBuyCallback;
        Purchaser.instance.BuyProductID(product);
    }

    void OnBuyCallback()
    {
        // OnBuy hides the promotion button, and Close then removes the dialog.
        PromoManager.instance.OnBuy();
        Close();
    }

    public void OnCancel()
    {
        Close();
    }
}
