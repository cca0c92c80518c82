/*
 * Represents one shop tab. A click asks the owning ShopTabRoot to make this tab current, and can
 * also select a button inside its panel. NeedShowPastille disables the tab unless the flag is true
 * and shows a badge when its panel reports one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTabButton : MonoBehaviour, ICollectionPastille
{
    public ShopPanel PanelToActivate;
    public GameObject Pastille;
    public string Title;
    [Header("Visual")]
    public Image Visual;
    public GameObject UnselectVisual;

    private ShopTabRoot m_root;

    public void Initialise(ShopTabRoot root)
    {
        m_root = root;
    }

    public void OnClic()
    {
        // Without an ID, the panel's first button (ID 0) is selected.
        OnClic(0);
    }

    public void ClicNoID()
    {
        m_root.ClicOnTab(this);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
    }

    public void OnClic(int id)
    {
        m_root.ClicOnTab(this);
        PanelToActivate.ForceClicOnId(id);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Tab_ClickOn_01");
    }

    public bool NeedShowPastille(bool hasMagnetor)
    {
        // The tab is clickable only when the flag is true, whatever its badge state.
        GetComponent<Button>().interactable = hasMagnetor;
        bool needPastille = PanelToActivate.NeedShowPastille(hasMagnetor);
        Pastille.SetActive(needPastille);
        return needPastille;
    }
}
