/*
 * Top of the shop: gathers every child page, initialises each one and leaves only the first
 * visible, forwards upgrade clicks to the purchase view while remembering the last one, and
 * combines the pages' pastille flags.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Purchasing;

public class ShopPanelRoot : MonoBehaviour , ICollectionPastille
{
    public PurchaseRoot PurchaseRoot;

    List<ShopPanel> m_panel;
    ShopUpgradeButton m_lastClickedUpgrade;
    Player m_player;

    public void Initialise(Player player)
    {
        m_panel = GetComponentsInChildren<ShopPanel>().ToList();
        for (int i = 0; i < m_panel.Count; i++)
        {
            var panel = m_panel[i];
            panel.Initialise(this, player);
            // Only page 0 stays enabled.
            if (i > 0)
                panel.SetEnable(false);
        }

    }

    public void ClicOnButton(ShopUpgradeButton shopUpgradeButton)
    {
        shopUpgradeButton.Refresh();
        this.PurchaseRoot.SetUpgradeSelected(shopUpgradeButton);
        m_lastClickedUpgrade = shopUpgradeButton;
    }

    public bool NeedShowPastille(bool hasMagnetor)
    {
        bool needPastille = false;
        foreach (var item in m_panel)
        {
            needPastille |= item.NeedShowPastille(hasMagnetor);
        }

        // Re-clicking the last upgrade refreshes it and the purchase view after the pastilles
        // change.
        if (m_lastClickedUpgrade != null)
            ClicOnButton(m_lastClickedUpgrade);

        return needPastille;
    }
}
