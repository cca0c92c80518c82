/*
 * Renders one skin tile in the shop list, whose frame, lock, new-item marker, tint and selection
 * marker follow ownership, store availability and the saved SkinID. SkinPanelView assigns Skin and
 * calls Build, then calls CheckOwn and CheckColor on every tile whenever a refresh is needed.
 * Clicks go to OnClic, which passes the tile to the recap view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using CodeStage.AntiCheat.ObscuredTypes;

using GoogleMobileAds.Api;

public class SkinUIView : MonoBehaviour, IBuyableShopItem
{
    public Image Visual;
    [HideInInspector]
    public Skin Skin;
    public Image Lock;
    public Image Cadre;
    public Sprite EquipedCadre;
    public Sprite DefaultCadre;
    public Sprite GoldCadre;
    public Sprite LockedCadre;
    public GameObject Pastille;

    [Header("Colors")]
    public Color EnableColor;
    public Color DisableColor;
    public Color DisableBotColor;
    public Image Eye;

    [Header("Selected")]
    public GameObject SelectedItem;

    private SkinRecapView m_recapView;

    public void Build(SkinRecapView recap, Sprite spriteVisual)
    {
        // Skin must be set before Build, because CheckOwn and the eye colour read it.
        this.m_recapView = recap;
        this.Visual.sprite = spriteVisual;
        this.CheckOwn();
        Eye.color = Skin.EyeColor;
    }

    public void CheckOwn()
    {
        Pastille.SetActive(LocalSaveData.instance.IsNewSkin(Skin.ProductName));
        bool hasIt = string.IsNullOrEmpty(Skin.ProductName) || ObscuredPrefs.GetBool(Skin.ProductName);
        int curentId = ObscuredPrefs.GetInt("SkinID", 0);
        bool selected = curentId == Skin.ID;
        Lock.gameObject.SetActive(!hasIt);

        // Frame precedence: equipped, then sold in the store (gold even if owned), then owned,
        // then locked.
        if (selected)
        {
            Cadre.sprite = EquipedCadre;
        }
        else
        {
            if (Purchaser.instance != null && Purchaser.instance.IsBuyableItem(Skin.ProductName))
            {
                Cadre.sprite = GoldCadre;
            }
            else if (hasIt)
            {
                Cadre.sprite = DefaultCadre;
            }
            else
            {
                Cadre.sprite = LockedCadre;
            }
        }
    }

    public void CheckColor()
    {
        // Every refresh clears the selected marker; OnClic sets it again for the clicked tile.
        this.SelectedItem.SetActive(false);
        // Store items are drawn white and skip the ownership tint and frame colour.
        if (Purchaser.instance != null && Purchaser.instance.IsBuyableItem(Skin.ProductName))
        {
            this.Visual.color = Color.white;
            return;
        }
        bool hasIt = string.IsNullOrEmpty(Skin.ProductName) || ObscuredPrefs.GetBool(Skin.ProductName);
        int curentId = ObscuredPrefs.GetInt("SkinID", 0);
        bool selected = curentId == Skin.ID;

        if (selected)
        {
            this.Visual.color = Color.white;
        }
        else
        {
            if (hasIt)
            {
                // Only owned, unequipped, non-store tiles set the frame colour; other tiles keep
                // whatever colour they already had.
                this.Cadre.color = EnableColor;
                this.Visual.color = Color.white;
            }
            else
            {
                this.Visual.color = DisableBotColor;
            }
        }
    }

    public bool Byable()
    {
        return false;
    }

    public void OnClic(bool forced)
    {
        Pastille.SetActive(false);
        // The click sound only plays when the click isn't forced.
        if (!forced)
        {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_ClickOn_01");
        }

        // Recorded before OnSkinChange, whose tile refresh calls IsNewSkin again in CheckOwn.
        LocalSaveData.instance.OnSkinView(Skin.ProductName);

        // Order matters: OnSkinChange refreshes every tile and clears each marker, so this tile's
        // marker must be set afterwards.
        m_recapView.OnSkinChange(gameObject);
        this.SelectedItem.SetActive(true);
    }
}
