/*
 * Shows the preview and action button for the skin or eye picked in the shop. Tiles call
 * OnSkinChange or OnEyeChange to update preview, label and button state, and OnEyeSelect and
 * OnSkinSelected choose which kind OnBuy acts on. OnBuy equips an owned item by saving SkinID or
 * EyeID, or starts a store purchase whose callback saves the skin. A skin counts as owned when its
 * ProductName is empty or the ObscuredPrefs flag of that name is set.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.UI.Extensions;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

using GoogleMobileAds.Api;

public class SkinRecapView : MonoBehaviour
{
    public Image Skin;
    public Image Eyes;
    public Text BotName;

    [Header("Purchase")]
    public Button BuyButton;
    public TweenScale BuyAnimation;
    public Text PriceLabel;
    public Sprite ButtonEnableSprite;
    public Sprite ButtonDisableSprite;

    /// <summary>
    /// Bound by SkinPanel.Initialise to the player's ReloadSkin and ChangeEyes and invoked when the
    /// panel closes.
    /// </summary>
    public Action OnSkinChangeAction;
    public Action OnEyeChangeAction;

    [HideInInspector]
    public SkinPanelView SkinPanel;
    [HideInInspector]
    public ExpressionPanelView EyePanelView;

    public ParticleController BuyFX;

    /// <summary>
    /// Set together by OnSkinChange; OnBuy and OnBuyCallback read them, so a skin must have been
    /// shown first.
    /// </summary>
    private int m_curentSkinId;
    private Skin m_curentSkin;
    private int m_curentEye = 0;
    /// <summary>
    /// True while the skin tab is active; set by OnSkinSelected, cleared by OnEyeSelect.
    /// </summary>
    private bool m_onSkinUI = true;

    public void Awake()
    {
    }

    public void OnSkinChange(GameObject skinObj)
    {
        // Refreshing every tile clears all selected markers first; SkinUIView.OnClic then sets its
        // own marker after this returns, leaving only the clicked tile marked.
        this.SkinPanel.Refresh();
        this.BuyButton.gameObject.SetActive(true);
        PriceLabel.gameObject.SetActive(true);
        Skin curentSkin = skinObj.GetComponent<SkinUIView>().Skin;
        this.Skin.sprite = curentSkin.IdlePSprite[0];
        this.m_curentSkinId = curentSkin.ID;
        this.m_curentSkin = curentSkin;
        // Pads to three digits: ID 7 shows "SKIN007", while IDs of 1000 or more show in full.
        BotName.text = "SKIN" + string.Format("{0:D3}", curentSkin.ID);
        Eyes.color = curentSkin.EyeColor;

        // Free or owned skins get an enabled button with the equip label and return early.
        if (string.IsNullOrEmpty(curentSkin.ProductName) || ObscuredPrefs.GetBool(curentSkin.ProductName))
        {
            this.BuyButton.interactable = true;
            this.BuyAnimation.enabled = true;
            this.BuyButton.transform.localScale = Vector3.one;
            this.BuyButton.GetComponent<Image>().sprite = ButtonEnableSprite;
            PriceLabel.text = TranslationBase.Instance.GetTranslationFor("装备", new string[0]);
            return;
        }
        else
        {
            // Without a Purchaser no price is known, so the button is disabled and shows "-".
            if (Purchaser.instance == null)
            {
                PriceLabel.text = "-";
                this.BuyButton.gameObject.SetActive(true);
                this.BuyButton.interactable = false;
                this.BuyAnimation.enabled = false;
                this.BuyButton.transform.localScale = Vector3.one;
                this.BuyButton.GetComponent<Image>().sprite = ButtonDisableSprite;
                return;
            }

            if (Purchaser.instance.IsBuyableItem(curentSkin.ProductName))
            {
                // The price is fetched for the promo product ID when a matching promotion is
                // running.
                PriceLabel.text = Purchaser.instance.GetPricefor(GetProductID(curentSkin));
                this.BuyButton.interactable = true;
                this.BuyAnimation.enabled = true;
                this.BuyButton.transform.localScale = Vector3.one;
                this.BuyButton.GetComponent<Image>().sprite = ButtonEnableSprite;
            }
            else
            {
                // Skins not sold in the store show the LOOTSKIN label with a disabled button.
                PriceLabel.text = TranslationBase.Instance.GetTranslationFor("LOOTSKIN", new string[0]);
                this.BuyButton.interactable = false;
                this.BuyAnimation.enabled = false;
                this.BuyButton.transform.localScale = Vector3.one;
                this.BuyButton.GetComponent<Image>().sprite = ButtonDisableSprite;
            }
        }

        // Reached only from the two store branches above.
        this.BuyButton.gameObject.SetActive(true);
    }

    public bool IsPromotion(Skin skin)
    {
        if (!PromoManager.instance.HasPromotion())
        {
            return false;
        }
        Promotion curentPromo = PromoManager.instance.GetCurentPromotion();
        // True only when a promotion is active and its Product compares equal to the skin's
        // ProductName.
        if (string.Compare(curentPromo.Product, skin.ProductName) != 0)
        {
            return false;
        }

        return true;
    }

    public string GetProductID(Skin skin)
    {
        if (IsPromotion(skin))
        {
            // For example, product "X" under promotion becomes "Xpromo".
            return skin.ProductName + "promo";
        }

        return skin.ProductName;
    }

    public void OnEyeChange(GameObject eyeObj)
    {
        BuyButton.gameObject.SetActive(true);
        this.BuyAnimation.enabled = true;
        BuyButton.transform.localScale = Vector3.one;
        PriceLabel.gameObject.SetActive(true);
        EyeUIView view = eyeObj.GetComponent<EyeUIView>();
        Eyes.sprite = view.Visual.sprite;
        m_curentEye = view.ID;
        // Eye ID 100 means no overlay, so the eye image is hidden; SkinPanel also uses 100 as the
        // default EyeID.
        Eyes.gameObject.SetActive(m_curentEye != 100);
        // Both branches show the same label; ownership only changes whether the button is usable
        // and which sprite it has.
        if (view.IsOwned())
        {
            this.BuyButton.interactable = true;
            this.BuyAnimation.enabled = true;
            this.BuyButton.transform.localScale = Vector3.one;
            this.BuyButton.GetComponent<Image>().sprite = ButtonEnableSprite;
            this.PriceLabel.text = TranslationBase.Instance.GetTranslationFor("装备", new string[0]);
        }
        else
        {
            this.BuyButton.interactable = false;
            this.BuyAnimation.enabled = false;
            this.BuyButton.transform.localScale = Vector3.one;
            this.BuyButton.GetComponent<Image>().sprite = ButtonDisableSprite;
            this.PriceLabel.text = TranslationBase.Instance.GetTranslationFor("装备", new string[0]);
        }
        this.EyePanelView.Refresh();
    }

    public void OnBuy()
    {
        TweenScale.AddTween(this.BuyButton.gameObject, Vector3.one * 0.7f, Vector3.one, 0.15f).UnscaledTime = true;
        TweenScale.AddTween(this.PriceLabel.gameObject, Vector3.one * 0.7f, Vector3.one, 0.15f).UnscaledTime = true;

        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Item_LootBox_PickUp_01");
        // In eye mode the chosen eye ID is saved at once and the eye list refreshed.
        if (!m_onSkinUI)
        {
            ObscuredPrefs.SetInt("EyeID", m_curentEye);
            EyePanelView.Refresh();
            BuyFX.Play();
            return;
        }

        // Same ownership rule as OnSkinChange; an unowned skin that the store cannot sell leaves
        // OnBuy doing nothing beyond the feedback above.
        bool hasIt = string.IsNullOrEmpty(m_curentSkin.ProductName) || ObscuredPrefs.GetBool(m_curentSkin.ProductName);
        if (hasIt)
        {
            ObscuredPrefs.SetInt("SkinID", m_curentSkin.ID);
            SkinPanel.Refresh();
            BuyFX.Play();
        }
        else if (Purchaser.instance != null && Purchaser.instance.IsBuyableItem(m_curentSkin.ProductName))
        {
            // Replaces any earlier OnPurchaseCompleteAction before the purchase starts.
            Purchaser.instance.OnPurchaseCompleteAction = OnBuyCallback;
            Purchaser.instance.BuyProductID(m_curentSkin.ProductName);
        }
    }

    public void OnBuyCallback()
    {
        // Reads m_curentSkinId when the callback runs, then refreshes all tiles.
        ObscuredPrefs.SetInt("SkinID", m_curentSkinId);
        SkinPanel.Refresh();
    }

    public void OnEyeSelect()
    {
        this.m_onSkinUI = false;
        this.BuyButton.gameObject.SetActive(true);
        this.BuyAnimation.enabled = true;
        this.BuyButton.transform.localScale = Vector3.one;
        PriceLabel.gameObject.SetActive(true);
    }

    public void OnSkinSelected()
    {
        this.m_onSkinUI = true;
        this.BuyButton.gameObject.SetActive(true);
        this.BuyAnimation.enabled = true;
        this.BuyButton.transform.localScale = Vector3.one;
        PriceLabel.gameObject.SetActive(true);
    }
}
