/*
 * Fills the purchase details panel from the selected upgrade: title, description, icon, progress
 * bar and buy button. Initialise must run first. It sets up the buy button and caches the fill
 * bar's full size, which SetUpgradeSelected scales by the upgrade's progress ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseRoot : MonoBehaviour
{
    public Text TitleItem;
    public Text DescriptionItem;
    public Image Visual;
    public BuyButton BuyButton;
    public GameObject CoinSprite;

    [Header("Progression")]
    public Text ProgressTect;
    public RectTransform FillImage;
    private Vector2 m_defaultSizeDelta;

    public void Initialise(Player player)
    {
        string lang = TranslationBase.LanguageCode();
        // For these language codes, the description auto-sizes text within 30 to 40.
        if (string.Equals(lang, "JP", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(lang, "ZH-CN", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(lang, "ZH-TW", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(lang, "RU", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(lang, "KO", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(lang, "AR", System.StringComparison.OrdinalIgnoreCase)
        )
        {
            DescriptionItem.resizeTextMinSize = 30;
            DescriptionItem.resizeTextMaxSize = 40;
        }

        BuyButton.Initialise(player);
        // This cached full size is the base for every later fill width, so it must be read before
        // any fill is applied.
        m_defaultSizeDelta = FillImage.sizeDelta;
    }

    public void SetUpgradeSelected(ShopUpgradeButton upgradeButton)
    {
        Debug.Log("Upgrade button  " + TitleItem + DescriptionItem);
        TitleItem.text = upgradeButton.GetTitle();
        DescriptionItem.text = upgradeButton.GetDescription();
        Visual.sprite = upgradeButton.Icon.sprite;

        // The coin icon is hidden for real-currency upgrades, whose label is a store price
        // instead.
        CoinSprite.SetActive(!(upgradeButton is ShopUpgradeButtonReal));
        ProgressTect.text = upgradeButton.GetProgressText();
        float ratio = upgradeButton.GetProgressRatio();
        // An empty bar is hidden. Otherwise its width is the full width times the ratio; for
        // example, 400 × 0.25 = 100.
        FillImage.gameObject.SetActive(ratio > 0);
        FillImage.sizeDelta =
            new Vector3(m_defaultSizeDelta.x * ratio,
            m_defaultSizeDelta.y);

        BuyButton.SetUpgrade(upgradeButton);
    }

    public void EnbaleDesc(bool e)
    {
        TitleItem.gameObject.SetActive(e);
        DescriptionItem.gameObject.SetActive(e);
    }
}
