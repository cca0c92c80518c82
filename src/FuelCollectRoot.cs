/*
 * Fuel gauge HUD wired to the player's tanker callbacks. The background height grows with the fuel
 * tank upgrade level. Two fill bars show each change: one snaps to the new amount while the other
 * tweens after it over 0.8 seconds. A warning shows whenever fuel reaches zero.
 */
using UnityEngine;

public class FuelCollectRoot : MonoBehaviour
{
    public GameObject Root;
    public Transform RootCenter;
    public RectTransform BG;
    public RectTransform FillImage;
    public RectTransform FillImageRed;
    public GameObject WarningRoot;
    private Player m_player;

    private float m_maxGaugeValue;
    private float m_fuelAmount;
    private Vector2 m_defaultSizeDelta;

    public void Initialise(Player player)
    {
        WarningRoot.SetActive(false);
        m_player = player;
        player.Tanker.OnCollectFuel = OnCollectFuel;
        player.Tanker.OnFuelChange = OnFuelConsume;
        player.Tanker.OnConsumeDrink = OnConsumeDrink;
        // Base height for the top upgrade level; later BuildUI calls scale from it, not from the
        // current size.
        m_defaultSizeDelta = BG.sizeDelta;
        BuildUI();
    }

    public void BuildUI(bool useDrink=false)
    {
        // Both fills restart at zero height; OnConsumeDrink redraws them from the stored amount.
        FillImageRed.sizeDelta = new Vector2(BG.sizeDelta.x, 0);
        FillImage.sizeDelta = new Vector2(BG.sizeDelta.x, 0);
        float upgradeLevelCount = m_player.Charac.FuelTankerPerLevel.Count;
        // Levels count from 1 here, so with 4 entries in FuelTankerPerLevel and upgrade level 1
        // the gauge is 2/4 of full height, or 2.5/4 when a drink applies.
        float currentLevel= m_player.Charac.GetUpgradeLevel(UpgradeButtonType.FUEL_TANKER) + 1;
        if (m_player.Charac.CurrentFuelBonus > 0)
        {
            if(useDrink)
                currentLevel += .5f;
        }
        BG.sizeDelta = new Vector2(BG.sizeDelta.x, m_defaultSizeDelta.y * currentLevel / upgradeLevelCount);
        m_maxGaugeValue = m_player.Tanker.MaxFuelCharge;
    }

    public void OnConsumeDrink()
    {
        BuildUI(true);
        FillImageRed.sizeDelta = new Vector2(BG.sizeDelta.x, BG.sizeDelta.y * m_fuelAmount / m_maxGaugeValue);
        FillImage.sizeDelta = new Vector2(BG.sizeDelta.x, BG.sizeDelta.y * m_fuelAmount / m_maxGaugeValue);
    }

    public void SetData(Player player)
    {
        FuelTanker ft = player.Tanker;
        m_maxGaugeValue = ft.MaxFuelCharge;

        OnCollectFuel(ft.CurrentFuelCharge);
    }

    public void OnCollectFuel(float fuelAmount)
    {
        // On collecting, the red bar jumps to the new level and the main bar tweens up to it; any
        // tween still on the red bar is removed so it stops resizing it.
        FillImageRed.sizeDelta = new Vector2(BG.sizeDelta.x, BG.sizeDelta.y * fuelAmount / m_maxGaugeValue);
        Destroy(FillImageRed.GetComponent<TweenRectSize>());
        TweenRectSize.AddTween(FillImage.gameObject, FillImage.sizeDelta, FillImageRed.sizeDelta, 0.8f);
        m_fuelAmount = fuelAmount;
    }


    public void OnFuelConsume(float fuelAmount)
    {
        // Consuming mirrors collecting: the main bar drops at once and the red bar trails it down.
        FillImage.sizeDelta = new Vector2(BG.sizeDelta.x, BG.sizeDelta.y * fuelAmount / m_maxGaugeValue);
        Destroy(FillImage.GetComponent<TweenRectSize>());
        TweenRectSize.AddTween(FillImageRed.gameObject, FillImageRed.sizeDelta, FillImage.sizeDelta, 0.8f);
        m_fuelAmount = fuelAmount;
        if (fuelAmount<=0 && !WarningRoot.activeInHierarchy)
        {
            WarningRoot.SetActive(true);
        }
        if (fuelAmount > 0 && WarningRoot.activeInHierarchy)
        {
            WarningRoot.SetActive(false);
        }
    }
}
