/*
 * One page of the shop, holding every buyable item found among its children. Initialise registers
 * each upgrade button with this page and the player. Clicks are passed up to the ShopPanelRoot,
 * and then only the clicked button is marked as selected. The page is shown or hidden through its
 * CanvasGroup. Index lookups return -1 when nothing matches, and when every button on the page is
 * at max level, the achievement for the page type is reported.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShopPanel : MonoBehaviour , ICollectionPastille
{
	public ShopPageType PageType;

	[HideInInspector]
	public CanvasGroup Group;

    ShopPanelRoot m_panelRoot;
    List<IBuyableShopItem> m_buttons;

    public void Initialise(ShopPanelRoot shopPanelRoot, Player player)
    {
        Group = GetComponent<CanvasGroup>();

        m_panelRoot = shopPanelRoot;
        m_buttons = GetComponentsInChildren<IBuyableShopItem>().ToList();
        foreach (var item in m_buttons)
        {
            ShopUpgradeButton upgrade = item as ShopUpgradeButton;
            if (upgrade != null)
                upgrade.Initialise(this, player);
        }
    }

    public void ClicOnButton(ShopUpgradeButton shopUpgradeButton)
    {
        m_panelRoot.ClicOnButton(shopUpgradeButton);

        // A button without a Visual image leaves the selection state unchanged.
        if (shopUpgradeButton.Visual == null)
            return;
        foreach (ShopUpgradeButton item in m_buttons)
        {
            item.SetSelected(false);
        }
        shopUpgradeButton.SetSelected(true);
    }

    public bool NeedShowPastille(bool hasMagnetor)
    {
        bool needPastille = false;
        foreach (ShopUpgradeButton item in m_buttons)
        {
            // Every button is still queried and its pastille updated, because only the right side
            // of && can be skipped; real-money buttons never raise the page flag.
            needPastille |= item.NeedShowPastille(hasMagnetor) && !(item is ShopUpgradeButtonReal);
        }
        return needPastille;
    }

    public void ForceClicOnId(int i)
    {
        // The index comes from GetFirstByable or GetProduct, and a forced click plays no sound.
        m_buttons[i].OnClic(true);
    }

    public int GetFirstByable()
    {
        for (int i = 0; i < m_buttons.Count; i++)
        {
            // Returns the first affordable index in child order, for example 2 if items 0 and 1
            // cannot be bought.
            if (m_buttons[i].Byable())
                return i;
        }
        return -1;
    }

    public int GetProduct(string product)
    {

        for (int i = 0; i < m_buttons.Count; i++)
        {
            var real = m_buttons[i] as ShopUpgradeButtonReal;
            if (real != null && real.ItemPackage == product)
                return i;
        }
        return -1;
    }

    public virtual void SetEnable(bool active)
    {
        Group.alpha = active ? 1 : 0;
        Group.blocksRaycasts = active;
        Group.interactable = active;
    }

	public void CheckAchievment()
	{
		// One button below max level stops the check, so the achievement is reported only when all
		// are maxed; a button not yet initialised counts as not maxed.
		foreach (ShopUpgradeButton item in m_buttons) 
		{
			if (!item.IsMaxLevel ())
				return;
		}

		switch (PageType) {
		case ShopPageType.ATELIER:
			SocialManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_ATELIER", 100);
			break;
		case ShopPageType.POWERUP:
			SocialManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_POWERUP", 100);
			break;
		case ShopPageType.MYSTERYBOX:
			SocialManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_MYSTERYBOX", 100);
			break;
		case ShopPageType.SKIN:
			SocialManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_SKIN", 100);
			break;
		case ShopPageType.EXPRESSION:
			SocialManager.Instance.ReportAchievement ("ACHIEVEMENT_ID_EXPRESSION", 100);
			break;
		}
	}
}
