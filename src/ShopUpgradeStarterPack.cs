/*
 * Chooses once, at Start, between the starter pack button and an empty placeholder. The real
 * button is shown only while a promotion is active for the starter pack's package and the pack has
 * not been bought. In every other case, the placeholder is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopUpgradeStarterPack : MonoBehaviour
{
    public ShopUpgradeButtonReal StarterPackItem;
    public GameObject Button;
    public GameObject EmptyButton;

    public void Start()
    {
        if (PromoManager.instance.HasPromotion())
        {
            if (PromoManager.instance.GetCurentPromotion().Product != StarterPackItem.ItemPackage || PurchaseSaver.HasStarterPack())
            {
                Button.gameObject.SetActive(false);
                EmptyButton.gameObject.SetActive(true);
            }
            else
            {
                Button.gameObject.SetActive(true);
                EmptyButton.gameObject.SetActive(false);
            }
        }
        else
        {
            Button.gameObject.SetActive(false);
            EmptyButton.gameObject.SetActive(true);
        }
    }
}
