/*
 * Represents one eye in the selection list and decides whether it is owned. An eye is owned if it
 * is index 0, if it is the index passed in as randomID, or if a per-eye flag is stored in obscured
 * prefs. CheckOwn redraws the head and frame from that result and from the stored selected eye ID.
 * OnClic tells the recap view about the change and shows the selection marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class EyeUIView : MonoBehaviour, IBuyableShopItem
{
    public int ID;
    public Image Head;
    public Sprite UnlockedHead;
    public Sprite LockedHead;
    public Image Visual;
    public Image Lock;
    [Header("Selected")]
    public GameObject SelectedItem;
    public Image Cadre;
    public Sprite SelectedCadre;
    public Sprite DefaultCadre;
    public Sprite LockedCadre;

    private int m_randomID;

    private SkinRecapView m_recapView;

    public void Initialise(SkinRecapView recap, int randomID)
    {
        m_randomID = randomID;
        m_recapView = recap;
        CheckOwn();
    }

    public void CheckOwn()
    {
        bool owned = IsOwned();
        // An eye counts as selected only when the stored EyeID equals this view's ID. When no
        // value is stored, 100 is compared instead.
        bool selected = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("EyeID", 100) == ID;

        Head.sprite = owned ? UnlockedHead : LockedHead;

        // Frame priority is selected first, then owned, then locked.
        if (selected)
        {
            Cadre.sprite = SelectedCadre;
        }
        else
        {
            if (owned)
            {
                Cadre.sprite = DefaultCadre;
            }
            else
            {
                Cadre.sprite = LockedCadre;
            }
        }

        // The marker is always hidden here; only OnClic turns it on.
        SelectedItem.SetActive(false);
    }

    public bool Byable()
    {
        // Always false, so eyes never take part in buying through this interface.
        return false;
    }

    public void OnClic(bool forced)
    {
        // A forced click is a programmatic selection, so it makes no click sound.
        if (!forced)
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_ClickOn_01");
        }
        m_recapView.OnEyeChange(gameObject);
        SelectedItem.SetActive(true);
    }

    public bool IsOwned()
    {
        // The key uses a three-digit ID; for example, ID 7 reads the key "Eyes_007".
        return ((ID == 0) || (ID == m_randomID) || CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Eyes_" + string.Format("{0:D3}", ID)));
    }
}
