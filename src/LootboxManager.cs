/*
 * Defines lootbox rewards and when a lootbox is due. LootboxContent is one reward entry;
 * LootboxLevel holds the entry table, applies an entry to the player through CollectContent and
 * reports its amount through GetValue. LootboxManager is a persistent singleton loaded from
 * Resources that owns one LootboxLevel and a run countdown behind NeedLootbox.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public enum Lootbox_lootType
{
    GOLD,
    SHIELD,
    REVIVE,
    CASH_MACHINE,
    FUEL,
    DRINK,
    SKIN,
    EYE
}

[System.Serializable]
public class LootboxContent
{
    public Lootbox_lootType Type;
    public bool RareItem;
    public Sprite Visual;
    /// <summary>
    /// Amount for counted rewards, or the number formatted into the skin or eye key for SKIN and
    /// EYE.
    /// </summary>
    public float Data;
   

    public float Weight;
}

[System.Serializable]
public class LootboxLevel
{
    public int DefaultLootContent;
    public int DefaultRareLootContent;
    public List<LootboxContent> Content;

    /// <summary>
    /// Indexed by best wave, so it needs an entry at every reachable best wave or the lookup
    /// throws.
    /// </summary>
    public List<int> GoldMultiplyer;

    public int ForcedItemCount = 1;
    public int RandomITemCount = 1;

    public void CollectContent(Player player, LootboxContent content)
    {
        switch (content.Type)
        {
            case Lootbox_lootType.GOLD:
                // Data is cast to int before multiplying: Data 5.7 with multiplier 3 gives 15
                // gold.
                player.Charac.AddGold((int)content.Data*GoldMultiplyer[player.Charac.GetBestWave()]);
                break;
            case Lootbox_lootType.SHIELD:
                player.Charac.AddShield((int)content.Data);
                break;
            case Lootbox_lootType.REVIVE:
                player.Charac.Addrevive((int)content.Data);
                break;
            case Lootbox_lootType.CASH_MACHINE:
                player.Charac.AddCashMachin((int)content.Data);
                break;
            case Lootbox_lootType.FUEL:
                player.Charac.AddFuelBonus((int)content.Data);
                break;
            case Lootbox_lootType.DRINK:
                player.Charac.AddEnergyDrink((int)content.Data);
                break;
            case Lootbox_lootType.SKIN:
                // Data 7 becomes the key LootSkin007; UnlockSkin also flags it as a new skin.
                PurchaseSaver.UnlockSkin("LootSkin"+string.Format("{0:D3}",(int)content.Data));
                break;
            case Lootbox_lootType.EYE:
                // Written through SaveManager, so this also queues a cloud save.
                SaveManager.instance.SetBool("Eyes_" + string.Format("{0:D3}", (int)content.Data), true);
                break;
        }
    }

    public int GetValue(LootboxContent content)
    {
        switch (content.Type)
        {
            case Lootbox_lootType.GOLD:
                // Best wave comes from the stored BestWave key, defaulting to 0.
                return (int)content.Data * GoldMultiplyer[ObscuredPrefs.GetInt("BestWave", 0)];
            case Lootbox_lootType.SHIELD:
                return (int)content.Data;
            case Lootbox_lootType.REVIVE:
                return (int)content.Data;
            case Lootbox_lootType.CASH_MACHINE:
                return (int)content.Data;
            case Lootbox_lootType.FUEL:
                return (int)content.Data;
            case Lootbox_lootType.DRINK:
                return (int)content.Data;
            default:
                return (int)content.Data;
        }
    }

    /// <summary>
    /// DefaultLootContent and DefaultRareLootContent are indexes into Content and must be in range.
    /// </summary>
    public LootboxContent GetDefaultContent()
    {
        return Content[DefaultLootContent];
    }

    public LootboxContent GetRareDefaultContent()
    {
        return Content[DefaultRareLootContent];
    }
}

public class LootboxManager : MonoBehaviour
{

    #region SINGLETON

    private static LootboxManager m_instance;

    public static LootboxManager instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = Instantiate(Resources.Load<LootboxManager>("LocalData/LootboxManager"));
            }
            return m_instance;
        }
    }

    public void Awake()
    {
        if( m_instance != null)
        {
            return;
        }

        m_instance = this;

        DontDestroyOnLoad(gameObject);
    }

    #endregion

    public LootboxLevel Content;


    [HideInInspector]
    public float LootboxSpawnPercent;
    /// <summary>
    /// Starts at 0, so a lootbox is due from the first check; collecting sets it to 3, and three
    /// OnRunEnded calls bring it back to 0. It keeps falling below 0 while none is collected.
    /// </summary>
    private int m_runCountLootbox;

    public bool NeedLootbox()
    {
        return m_runCountLootbox <= 0;
    }

    public void OnRunEnded()
    {
        m_runCountLootbox--;
    }

    public void OnCollectLootbox()
    {
        m_runCountLootbox = 3;
    }

}
