/*
 * Keeps the shop's tab buttons in hierarchy order and tracks which one is current. Initialise must
 * run before anything else, since every method uses the list it builds. Tab indexes used by
 * ForceClicOnId, SetFirstByableSelected and GetProduct all refer to that same order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ShopTabRoot : MonoBehaviour, ICollectionPastille
{
    public Text Title;

    private ShopTabButton m_lastButtonPressed;

    private List<ShopTabButton> m_buttons;


    public void Initialise()
    {
        // Only active tab buttons are collected, in child order.
        m_buttons = GetComponentsInChildren<ShopTabButton>().ToList();

        foreach (var button in m_buttons)
        {
            button.Initialise(this);
        }
    }

    public void ClicOnTab(ShopTabButton shopTabButton)
    {
        m_lastButtonPressed = shopTabButton;
        ChangeTabAction();
    }

    /// <summary>
    /// Every panel is disabled and every highlight made transparent before the current tab is
    /// restored. Exactly one panel is left enabled. A tab must already have been clicked, since the
    /// current tab is read without a null check.
    /// </summary>
    public void ChangeTabAction()
    {
        foreach (var button in m_buttons)
        {
            button.PanelToActivate.SetEnable(false);
            button.Visual.color = new Color(1, 1, 1, 0);
        }

        if (Title != null)
        {
            Title.text = m_lastButtonPressed.Title;
        }

        m_lastButtonPressed.Visual.color = Color.white;

        m_lastButtonPressed.PanelToActivate.SetEnable(true);
    }

    public bool NeedShowPastille(bool hasMagnetor)
    {
        bool needPastille = false;
        foreach (var button in m_buttons)
        {
            // The |= operator still calls every button, so each tab refreshes its badge even after
            // one returns true.
            needPastille |= button.NeedShowPastille(hasMagnetor);
        }

        return needPastille;
    }

    /// <summary>
    /// Returns the index of the first tab whose panel has a buyable button, with that button's ID
    /// as the out value. Both are -1 when no tab has one.
    /// </summary>
    public int SetFirstByableSelected(out int buttonID)
    {
        buttonID = -1;
        for (int j = 0; j < m_buttons.Count; j++)
        {
            ShopTabButton button = m_buttons[j];
            int id = button.PanelToActivate.GetFirstByable();
            if (id >= 0)
            {
                buttonID = id;
                return j;
            }
        }

        return -1;
    }

    /// <summary>
    /// Uses the same search as SetFirstByableSelected, but matches a product name instead of
    /// buyability.
    /// </summary>
    public int GetProduct(string product, out int buttonID)
    {
        buttonID = -1;
        for (int j = 0; j < m_buttons.Count; j++)
        {
            ShopTabButton button = m_buttons[j];
            int id = button.PanelToActivate.GetProduct(product);
            if (id >= 0)
            {
                buttonID = id;
                return j;
            }
        }

        return -1;
    }

    public void ForceClicOnId(int id, int btnId = 0)
    {
        // The ID must be a valid index into the collected tabs.
        m_buttons[id].OnClic(btnId);
    }

    public void Start()
    {
    }

    private void Update()
    {
    }
}
