/*
 * Drives the shop's purchase button for whichever upgrade is currently selected. SetUpgrade must
 * run before OnClic, because OnClic hands the stored upgrade a success callback and a failure
 * callback. On success, the button plays effects and sound, redraws its sprite and price, runs the
 * consume UI and refreshes the upgrade. It then raises OnBuySomething, which ToShopButton wires to
 * its Refresh. On failure, the button flashes the gold counter instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuyButton : MonoBehaviour
{
    public Text PriceLabel;
    public ParticleController BuyFX;
    public ParticleController Hologram;
    public Button Button;
    [Header("Sprite")]
    public Image Visual;
    public Sprite BuyableSprite;
    public Sprite LockedSprite;
    public Action OnBuySomething;
    public GameObject GoldView;
    public ItemConsumeUI ConsumUI;

    /// <summary>
    /// Set by SetUpgrade and reused by every later click and callback.
    /// </summary>
    private ShopUpgradeButton m_upgradeButton;
    private Player m_player;

    public void Initialise(Player player)
    {
        m_player = player;

        PriceLabel.text = string.Empty;
    }

    public void SetUpgrade(ShopUpgradeButton upgradeButton)
    {
        // A locked sprite is shown whenever the upgrade reports it cannot be bought, including
        // after it is fully owned.
        Visual.sprite = upgradeButton.Byable() ? BuyableSprite : LockedSprite;
        m_upgradeButton = upgradeButton;
        PriceLabel.text = upgradeButton.GetTextButton();
    }

    public void OnClic()
    {
        m_upgradeButton.Buy(OnBuyCallback, OnBuyFailCallback);

        // Unscaled time is needed because ShopRoot.OpenShop sets the time scale to zero while the
        // shop is shown.
        TweenScale.AddTween(gameObject, Vector3.one * 1.2f, Vector3.one * 1.5f, 0.15f).UnscaledTime = true;
    }

    public void OnBuyFailCallback()
    {
        // The gold counter flashes red back to white and shrinks from 1.2 to 1 over 0.3 seconds.
        TweenColor.AddTween(GoldView, Color.red, Color.white, 0.3f).UnscaledTime = true;
        TweenScale.AddTween(GoldView, Vector3.one * 1.2f, Vector3.one, 0.3f).UnscaledTime = true;
    }

    public void OnBuyCallback()
    {
        BuyFX.Play();
        Hologram.Play();
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_Buy_01");
        // Calling SetUpgrade again redraws the sprite and label from the upgrade's new state after
        // the purchase.
        SetUpgrade(m_upgradeButton);
        ConsumUI.ConsumeItem(m_upgradeButton, "event:/SD/Bot/SFX_Bot_Bonus_Coins_01");
        m_upgradeButton.Refresh();
        // This is invoked without a null check, so a handler must already be assigned before any
        // purchase succeeds.
        OnBuySomething();
    }
}
