/*
 * Holds the player's persistent progress: held consumable counts, gold, and a current level for
 * each UpgradeButtonType, alongside per-level UpgradeInfo tables filled in the asset. Either
 * LoadStatistics or ResetForDailyChallenge must run first, because both build m_typeToInfo and
 * m_typeToLevel, which nearly all the getters index. Getters read a value as table[level].data, so
 * every stored level must stay between 0 and that table's Count - 1. The Add methods and SetLevel
 * change a value and then call SaveStatistics, which writes through SaveManager under the same
 * keys the load methods read with ObscuredPrefs, unless a daily challenge has turned saving off.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
[CreateAssetMenu(fileName = "PlayerStatistique", menuName = "ScriptableObjects/PlayerStatistique", order = 1)]
public class PlayerStatistique : ScriptableObject
{
    /// <summary>
    /// CurrentGold and CurrentPunchingLevel are not serialized into the asset, unlike the hidden
    /// counts below; both load methods overwrite all seven. CurrentPunchingLevel is separate from
    /// the PUNCHING_LEVEL entry in m_typeToLevel and is stored under its own key, "Punch".
    /// </summary>
    [HideInInspector]
    [System.NonSerialized]
    public int CurrentGold = 0;

    [HideInInspector]
    [System.NonSerialized]
    public int CurrentPunchingLevel = 0;
    /// <summary>
    /// These hidden counts are consumables the player holds. Their Add methods clamp them at zero,
    /// and GetCurrentCash, GetCurrentDrinkBonus and GetBonusFuelLevel treat a count of zero as
    /// holding none of that bonus.
    /// </summary>
    [HideInInspector]
    public int CurrenShield = 0;

    [HideInInspector]
    public int CurrentFuelBonus = 0;

    [HideInInspector]
    public int CurrentCashMachin = 0;

    [HideInInspector]
    public int CurrentEnergyDrink = 0;

    [HideInInspector]
    public int CurrentRevive = 0;


    /// <summary>
    /// Each list is indexed by upgrade level, with element i holding the value for level i. A list
    /// of n entries therefore allows levels 0 to n - 1, which is what GetMaxUpgradeLevel returns.
    /// </summary>
    [Header ("Bonus")]
    public List<UpgradeInfo> CashMachinMulPerLevel;
    public List<UpgradeInfo> EnergyDrinkPerLevel;
    public List<UpgradeInfo> ShieldPerLevel;
    public List<UpgradeInfo> FuelBoostPerLevel;
    public List<UpgradeInfo> RevivePerLevel;

    [Header("Reactor")]
    public List<UpgradeInfo> ReactorPerLevel;
    public List<UpgradeInfo> ReactorAmpliPerLevel;
    [Header("Bottle")]
    public List<UpgradeInfo> BottlePerLevel;

    [Header("PwerUps")]
    public List<UpgradeInfo> MagnetorPerLevel;
    public List<UpgradeInfo> EclatorPerLevel;
    public List<UpgradeInfo> DestructorPerLevel;
    public List<UpgradeInfo> PropulsorPerLevel;
    public List<UpgradeInfo> MeteorPerLevel;
    public List<UpgradeInfo> EsquivPerLevel;
    public List<UpgradeInfo> InvadorPerLevel;


    [Header("Fuel")]
    public List<UpgradeInfo> FuelTankerPerLevel;
    public List<UpgradeInfo> FuelStarterPerLevel;
    public List<UpgradeInfo> FuelAmplificatorPerLevel;

    [Header("Jump")]
    public List<UpgradeInfo> StartJumpPerLevel;
    public List<UpgradeInfo> PunchingPerLevel;

    /// <summary>
    /// m_typeToInfo maps each upgrade type to its table above, and m_typeToLevel maps it to its
    /// current level. Both stay null until a load method builds them, and each load builds them
    /// anew. Because Dictionary.Add throws on a duplicate key, each type may be added only once per
    /// build.
    /// </summary>
    private Dictionary<UpgradeButtonType, List<UpgradeInfo>> m_typeToInfo;
    private Dictionary<UpgradeButtonType, int> m_typeToLevel;

    /// <summary>
    /// While false, SaveStatistics, SetBestRun and the reload in SetLevel do nothing, so changes
    /// stay in memory only. Only ResetForDailyChallenge clears it, and only LoadStatistics sets it
    /// back.
    /// </summary>
    private bool m_canSaveStats = true;
    /// <summary>
    /// Sets up a fixed loadout that ignores the stored upgrade levels. Gold, energy drinks and
    /// revives come from storage, the other held counts start at zero, and saving stays off until
    /// LoadStatistics runs again.
    /// </summary>
    public void ResetForDailyChallenge()
    {
        m_canSaveStats = false;
        CurrentGold = ObscuredPrefs.GetInt("Gold", 0);
        CurrentPunchingLevel = 0;
        CurrenShield = 0;
        CurrentFuelBonus = 0;
        CurrentCashMachin = 0;
        CurrentEnergyDrink = ObscuredPrefs.GetInt("Drink", 0);
        CurrentRevive = ObscuredPrefs.GetInt("Revive", 0);

        /// UPGRADE BY UPGARADE

        m_typeToInfo = new Dictionary<UpgradeButtonType, List<UpgradeInfo>>();

        m_typeToInfo.Add(UpgradeButtonType.REACTOR, ReactorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.REACTOR_AMPLI, ReactorAmpliPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.BOTTLE, BottlePerLevel);

        m_typeToInfo.Add(UpgradeButtonType.MAGNETOR, MagnetorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.ECLATOR, EclatorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.DESTRUCTOR, DestructorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.PROPULSOR, PropulsorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.METEOR, MeteorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.ESQUIVATOR, EsquivPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.INVADOR, InvadorPerLevel);

        /// LEVEL 

        m_typeToLevel = new Dictionary<UpgradeButtonType, int>();
        // REACTOR and FUEL_TANKER start at level 1, and every other type except REACTOR_AMPLI
        // starts at 0, whatever the player has bought.
        m_typeToLevel.Add(UpgradeButtonType.REACTOR, 1);
        // REACTOR_AMPLI gets its top level, Count - 1. With 4 entries the level is 3, so
        // GetReactorAmpli returns the last entry's data.
        m_typeToLevel.Add(UpgradeButtonType.REACTOR_AMPLI, ReactorAmpliPerLevel.Count -1);
        m_typeToLevel.Add(UpgradeButtonType.BOTTLE, 0);
        m_typeToLevel.Add(UpgradeButtonType.MAGNETOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.ECLATOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.DESTRUCTOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.PROPULSOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.METEOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.ESQUIVATOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.INVADOR, 0);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_CASH, CashMachinMulPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_CASH, 0);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_DRINK, EnergyDrinkPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_DRINK, 0);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_REVIVE, RevivePerLevel);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_REVIVE, 0);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_SHIELD, ShieldPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_SHIELD, 0);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_FUEL, FuelBoostPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_FUEL, 0);


        m_typeToInfo.Add(UpgradeButtonType.FUEL_TANKER, FuelTankerPerLevel);
        m_typeToInfo.Add(UpgradeButtonType.FUEL_START, FuelStarterPerLevel);
        m_typeToInfo.Add(UpgradeButtonType.FUEL_AMPLI, FuelAmplificatorPerLevel);

        m_typeToLevel.Add(UpgradeButtonType.FUEL_TANKER, 1);
        m_typeToLevel.Add(UpgradeButtonType.FUEL_START, 0);
        m_typeToLevel.Add(UpgradeButtonType.FUEL_AMPLI, 0);

        m_typeToInfo.Add(UpgradeButtonType.STARTJUMP, StartJumpPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.STARTJUMP, 0);
        m_typeToInfo.Add(UpgradeButtonType.PUNCHING_LEVEL, PunchingPerLevel);
        m_typeToLevel.Add(UpgradeButtonType.PUNCHING_LEVEL, 0);
    }
    /// <summary>
    /// Rebuilds both dictionaries and all held counts from ObscuredPrefs and turns saving back on.
    /// Keys read with a default of 0 give a count or level of 0 when nothing is stored.
    /// </summary>
    public void LoadStatistics()
    {
        m_canSaveStats = true;
        CurrentGold = ObscuredPrefs.GetInt("Gold", 0);
        CurrentPunchingLevel = ObscuredPrefs.GetInt("Punch", 0);
        CurrenShield = ObscuredPrefs.GetInt("Shield", 0);
        CurrentFuelBonus = ObscuredPrefs.GetInt("FuelBonus", 0);
        CurrentCashMachin = ObscuredPrefs.GetInt("Cash", 0);
        CurrentEnergyDrink = ObscuredPrefs.GetInt("Drink", 0);
        CurrentRevive = ObscuredPrefs.GetInt("Revive", 0);
        int ReactorLevel = ObscuredPrefs.GetInt("ReactorLevel", 0);
        int ReactorAmpliLevel = ObscuredPrefs.GetInt("ReactorAmpliLevel", 0);
        int BottleLevel = ObscuredPrefs.GetInt("BottleLevel", 0);
        int MagnetorLevel = ObscuredPrefs.GetInt("MAGNETOR");
        int DestructorLevel = ObscuredPrefs.GetInt("DESTRUCTOR");
        int PropulsorLevel = ObscuredPrefs.GetInt("PROPULSOR");
        int MeteorLevel = ObscuredPrefs.GetInt("METEOR");
        int EsquivLevel = ObscuredPrefs.GetInt("ESQUIVATOR");

        /// UPGRADE BY UPGARADE

        m_typeToInfo = new Dictionary<UpgradeButtonType, List<UpgradeInfo>>();

        m_typeToInfo.Add(UpgradeButtonType.REACTOR, ReactorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.REACTOR_AMPLI,ReactorAmpliPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.BOTTLE, BottlePerLevel);

        m_typeToInfo.Add(UpgradeButtonType.MAGNETOR, MagnetorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.ECLATOR, EclatorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.DESTRUCTOR, DestructorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.PROPULSOR, PropulsorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.METEOR, MeteorPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.ESQUIVATOR, EsquivPerLevel);

        m_typeToInfo.Add(UpgradeButtonType.INVADOR, InvadorPerLevel);

        /// LEVEL 

        m_typeToLevel = new Dictionary<UpgradeButtonType, int>();
        m_typeToLevel.Add(UpgradeButtonType.REACTOR, ReactorLevel);
        m_typeToLevel.Add(UpgradeButtonType.REACTOR_AMPLI, ReactorAmpliLevel);
        m_typeToLevel.Add(UpgradeButtonType.BOTTLE, BottleLevel);
        m_typeToLevel.Add(UpgradeButtonType.MAGNETOR, MagnetorLevel);
        m_typeToLevel.Add(UpgradeButtonType.DESTRUCTOR, DestructorLevel);
        m_typeToLevel.Add(UpgradeButtonType.PROPULSOR, PropulsorLevel);
        m_typeToLevel.Add(UpgradeButtonType.METEOR, MeteorLevel);
        m_typeToLevel.Add(UpgradeButtonType.ESQUIVATOR, EsquivLevel);
        // ECLATOR and INVADOR are not read from storage and start at level 0 on every load.
        m_typeToLevel.Add(UpgradeButtonType.ECLATOR, 0);
        m_typeToLevel.Add(UpgradeButtonType.INVADOR, 0);
        // The three helpers add their entries with Dictionary.Add into the dictionaries just
        // created, so they must run after both rebuilds and only once per rebuild.
        LoadFuel();
        LoadStart();
        LoadBonus();
        
    }

    /// <summary>
    /// Registers the five bonus tables with their stored levels. These levels are separate from the
    /// held counts read in LoadStatistics; for example "CashMachineLevel" is distinct from "Cash".
    /// </summary>
    void LoadBonus()
    {
        m_typeToInfo.Add(UpgradeButtonType.BONUS_CASH, CashMachinMulPerLevel);
        int cash = ObscuredPrefs.GetInt("CashMachineLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_CASH, cash);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_DRINK, EnergyDrinkPerLevel);
        int drink = ObscuredPrefs.GetInt("DrinkLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_DRINK, drink);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_REVIVE, RevivePerLevel);
        int revive = ObscuredPrefs.GetInt("ReviveLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_REVIVE, revive);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_SHIELD, ShieldPerLevel);
        int shield = ObscuredPrefs.GetInt("ShieldLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_SHIELD, shield);

        m_typeToInfo.Add(UpgradeButtonType.BONUS_FUEL, FuelBoostPerLevel);
        int fuel = ObscuredPrefs.GetInt("BonusFuelLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.BONUS_FUEL, fuel);
    }
    /// <summary>
    /// Registers the start-jump and punching tables with the levels stored under "StartJump" and
    /// "PunchingLevel"; GetLockedUpgradeLevel caps both by the best wave.
    /// </summary>
    void LoadStart()
    {
        m_typeToInfo.Add(UpgradeButtonType.STARTJUMP, StartJumpPerLevel);
        int start = ObscuredPrefs.GetInt("StartJump", 0);
        m_typeToLevel.Add(UpgradeButtonType.STARTJUMP, start);

        m_typeToInfo.Add(UpgradeButtonType.PUNCHING_LEVEL, PunchingPerLevel);
        int punch = ObscuredPrefs.GetInt("PunchingLevel", 0);
        m_typeToLevel.Add(UpgradeButtonType.PUNCHING_LEVEL, punch);
    }
    /// <summary>
    /// Registers the three fuel tables first and then their stored levels, under the same keys
    /// SaveStatistics writes for these types.
    /// </summary>
    void LoadFuel()
    {
        m_typeToInfo.Add(UpgradeButtonType.FUEL_TANKER, FuelTankerPerLevel);
        m_typeToInfo.Add(UpgradeButtonType.FUEL_START, FuelStarterPerLevel);
        m_typeToInfo.Add(UpgradeButtonType.FUEL_AMPLI, FuelAmplificatorPerLevel);

        int Tanker = ObscuredPrefs.GetInt("TankerLevel", 0);
        int Start = ObscuredPrefs.GetInt("StartFuelLevel", 0);
        int Ampli = ObscuredPrefs.GetInt("AmpliFuelLevel", 0);

        m_typeToLevel.Add(UpgradeButtonType.FUEL_TANKER, Tanker);
        m_typeToLevel.Add(UpgradeButtonType.FUEL_START, Start);
        m_typeToLevel.Add(UpgradeButtonType.FUEL_AMPLI, Ampli);
    }

    /// <summary>
    /// Writes every held count and the stored upgrade levels through SaveManager; the ECLATOR and
    /// INVADOR levels are not written. A load method must have run first, since the indexer reads
    /// m_typeToLevel and every key it asks for must be present.
    /// </summary>
    public void SaveStatistics() 
    {
        if (!m_canSaveStats)
            return;
        
        SaveManager.instance.SetInt("Shield", CurrenShield);
        SaveManager.instance.SetInt("FuelBonus", CurrentFuelBonus);
        SaveManager.instance.SetInt("Cash", CurrentCashMachin);
        SaveManager.instance.SetInt("Drink", CurrentEnergyDrink);
        SaveManager.instance.SetInt("Revive", CurrentRevive);
        SaveManager.instance.SetInt("Gold", CurrentGold);
        SaveManager.instance.SetInt("Punch", CurrentPunchingLevel);
        SaveManager.instance.SetInt("ReactorLevel", m_typeToLevel[UpgradeButtonType.REACTOR]);
        SaveManager.instance.SetInt("ReactorAmpliLevel", m_typeToLevel[UpgradeButtonType.REACTOR_AMPLI]);
        SaveManager.instance.SetInt("BottleLevel", m_typeToLevel[UpgradeButtonType.BOTTLE]);
        SaveManager.instance.SetInt("TankerLevel", m_typeToLevel[UpgradeButtonType.FUEL_TANKER]);
        SaveManager.instance.SetInt("StartFuelLevel", m_typeToLevel[UpgradeButtonType.FUEL_START]);
        SaveManager.instance.SetInt("AmpliFuelLevel", m_typeToLevel[UpgradeButtonType.FUEL_AMPLI]);
        SaveManager.instance.SetInt("StartJump", m_typeToLevel[UpgradeButtonType.STARTJUMP]);
        SaveManager.instance.SetInt("PunchingLevel", m_typeToLevel[UpgradeButtonType.PUNCHING_LEVEL]);
        SaveManager.instance.SetInt("CashMachineLevel", m_typeToLevel[UpgradeButtonType.BONUS_CASH]);
        SaveManager.instance.SetInt("ReviveLevel", m_typeToLevel[UpgradeButtonType.BONUS_REVIVE]);
        SaveManager.instance.SetInt("DrinkLevel", m_typeToLevel[UpgradeButtonType.BONUS_DRINK]);
        SaveManager.instance.SetInt("ShieldLevel", m_typeToLevel[UpgradeButtonType.BONUS_SHIELD]);
        SaveManager.instance.SetInt("BonusFuelLevel", m_typeToLevel[UpgradeButtonType.BONUS_FUEL]);
        SaveManager.instance.SetInt("MAGNETOR", m_typeToLevel[UpgradeButtonType.MAGNETOR]);
        SaveManager.instance.SetInt("DESTRUCTOR", m_typeToLevel[UpgradeButtonType.DESTRUCTOR]);
        SaveManager.instance.SetInt("PROPULSOR", m_typeToLevel[UpgradeButtonType.PROPULSOR]);
        SaveManager.instance.SetInt("METEOR", m_typeToLevel[UpgradeButtonType.METEOR]);
        SaveManager.instance.SetInt("ESQUIVATOR", m_typeToLevel[UpgradeButtonType.ESQUIVATOR]);

    }

    /// <summary>
    /// Builds a single string of the same values SaveStatistics writes, each prefixed with its
    /// storage key. Like SaveStatistics, it needs the dictionaries to be built.
    /// </summary>
    public string GetIntSavedDatas()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("[Shield:" + CurrenShield + "]");
        builder.Append("[FuelBonus:" + CurrentFuelBonus);
        builder.Append("[Cash:" + CurrentCashMachin);
        builder.Append("[Drink:" + CurrentEnergyDrink);
        builder.Append("[Revive:" + CurrentRevive);
        builder.Append("[Gold:" + CurrentGold);
        builder.Append("[Punch:" + CurrentPunchingLevel);

        builder.Append("[ReactorLevel:" + m_typeToLevel[UpgradeButtonType.REACTOR]);
        builder.Append("[ReactorAmpliLevel:" + m_typeToLevel[UpgradeButtonType.REACTOR_AMPLI]);
        builder.Append("[BottleLevel:" + m_typeToLevel[UpgradeButtonType.BOTTLE]);
        builder.Append("[TankerLevel:" + m_typeToLevel[UpgradeButtonType.FUEL_TANKER]);
        builder.Append("[StartFuelLevel:" + m_typeToLevel[UpgradeButtonType.FUEL_START]);
        builder.Append("[AmpliFuelLevel:" + m_typeToLevel[UpgradeButtonType.FUEL_AMPLI]);
        builder.Append("[StartJump:" + m_typeToLevel[UpgradeButtonType.STARTJUMP]);
        builder.Append("[PunchingLevel:" + m_typeToLevel[UpgradeButtonType.PUNCHING_LEVEL]);

        builder.Append("[CashMachineLevel:" + m_typeToLevel[UpgradeButtonType.BONUS_CASH]  );
        builder.Append("[ReviveLevel:" + m_typeToLevel[UpgradeButtonType.BONUS_REVIVE]);
        builder.Append("[DrinkLevel:" + m_typeToLevel[UpgradeButtonType.BONUS_DRINK]  );
        builder.Append("[ShieldLevel:" + m_typeToLevel[UpgradeButtonType.BONUS_SHIELD]  );
        builder.Append("[BonusFuelLevel:" + m_typeToLevel[UpgradeButtonType.BONUS_FUEL]  );
        builder.Append("MAGNETOR:" + m_typeToLevel[UpgradeButtonType.MAGNETOR]  );
        builder.Append("DESTRUCTOR:" + m_typeToLevel[UpgradeButtonType.DESTRUCTOR]  );
        builder.Append("PROPULSOR:" + m_typeToLevel[UpgradeButtonType.PROPULSOR]  );
        builder.Append("METEOR:" + m_typeToLevel[UpgradeButtonType.METEOR]  );
        builder.Append("ESQUIVATOR:" + m_typeToLevel[UpgradeButtonType.ESQUIVATOR]  );


        return builder.ToString();
    }

    /// <summary>
    /// Returns six entries: a constant 1 at index 0, then the levels of MAGNETOR, DESTRUCTOR,
    /// PROPULSOR, METEOR and ESQUIVATOR at indexes 1 to 5. HasMagnetor and GetPowerCount rely on
    /// this layout.
    /// </summary>
    public List<int> GetPowerUpLevel()
    {
        List<int> retour = new List<int>();
        retour.Add(1);
        retour.Add(m_typeToLevel[UpgradeButtonType.MAGNETOR]);
        retour.Add(m_typeToLevel[UpgradeButtonType.DESTRUCTOR]);
        retour.Add(m_typeToLevel[UpgradeButtonType.PROPULSOR]);
        retour.Add(m_typeToLevel[UpgradeButtonType.METEOR]);
        retour.Add(m_typeToLevel[UpgradeButtonType.ESQUIVATOR]);
        return retour;
    }

    /// <summary>
    /// Lists the power-ups whose level is above 0, in the fixed order Magnetor, Destructor,
    /// Propulsor, Meteor, esquivator. ECLATOR and INVADOR are not checked.
    /// </summary>
    public List<PowerUpType> GetAvailablePowerUP()
    {
        List<PowerUpType> retour = new List<PowerUpType>();
        if (m_typeToLevel[UpgradeButtonType.MAGNETOR] > 0)
        {
            retour.Add(PowerUpType.Magnetor);
        }
        if (m_typeToLevel[UpgradeButtonType.DESTRUCTOR] > 0)
        {
            retour.Add(PowerUpType.Destructor);
        }
        if (m_typeToLevel[UpgradeButtonType.PROPULSOR] > 0)
        {
            retour.Add(PowerUpType.Propulsor);
        }
        if (m_typeToLevel[UpgradeButtonType.METEOR] > 0)
        {
            retour.Add(PowerUpType.Meteor);
        }
        if (m_typeToLevel[UpgradeButtonType.ESQUIVATOR] > 0)
        {
            retour.Add(PowerUpType.esquivator);
        }
        return retour;
    }
    public bool HasMagnetor()
    {
        // Index 1 is MAGNETOR, because index 0 of GetPowerUpLevel holds the constant entry.
        return GetPowerUpLevel()[1] > 0;
    }
    /// <summary>
    /// True once FUEL_TANKER is above level 0; ResetForDailyChallenge sets it to 1, so this holds
    /// during a challenge.
    /// </summary>
    public bool HasFirstUpgrade()
    {
        return m_typeToLevel[UpgradeButtonType.FUEL_TANKER] > 0;
    }
    public bool NeedStartJump()
    {
        // True when no start jump is bought yet but one is unlocked. With StartJump at 0, a best
        // wave of 2 and a table of 4 entries, the locked level is min(2, 3) = 2, so this returns
        // true.
        return m_typeToLevel[UpgradeButtonType.STARTJUMP] == 0 && GetLockedUpgradeLevel(UpgradeButtonType.STARTJUMP) > 0;
    }
    public int GetPowerCount()
    {
        int retour = 0;
        foreach (var item in GetPowerUpLevel())
        {
            retour += item > 0 ? 1 : 0;
        }
        // Subtracts 1 for the constant first entry of GetPowerUpLevel. Levels [1, 2, 0, 0, 1, 0]
        // count 3 entries above 0, so this returns 2.
        return retour - 1;
    }
    public float GetPowerUpDuration(BasePowerUP powerUp)
    {
        // PlanetTools maps the power-up's type to an upgrade type, and that type's table entry at
        // its current level gives the duration. The mapped type must exist in both dictionaries,
        // and its level must be within its table.
        UpgradeButtonType type = PlanetTools.PowerUpToUpgrade(powerUp.PowerType);
        return m_typeToInfo[type][m_typeToLevel[type]].data;
    }

    public void AddGold(int gold)
    {
        // Unlike the other Add methods, gold is not clamped, so a negative amount can take it
        // below zero.
        CurrentGold += gold;
        SaveStatistics();
    }
    /// <summary>
    /// A negative amount removes items but clamps at zero: 1 shield plus -3 leaves 0. Every Add
    /// method saves at once, which does nothing during a daily challenge.
    /// </summary>
    public void AddShield(int shield)
    {
        CurrenShield = Mathf.Max(0, CurrenShield + shield);
        SaveStatistics();
    }
    public void AddCashMachin(int machin)
    {
        CurrentCashMachin = Mathf.Max(0, CurrentCashMachin + machin);
        SaveStatistics();
    }
    public void AddFuelBonus(int count)
    {
        CurrentFuelBonus = Mathf.Max(0, CurrentFuelBonus + count);
        SaveStatistics();
    }
    public void AddEnergyDrink(int drink)
    {
        CurrentEnergyDrink = Mathf.Max(0, CurrentEnergyDrink + drink);
        SaveStatistics();
    }
    public void Addrevive(int revive)
    {
        CurrentRevive = Mathf.Max(0, CurrentRevive + revive);
        SaveStatistics();
    }
    /// <summary>
    /// Stores progression only when it beats the value read under "BestRun", and not while saving
    /// is off.
    /// </summary>
    public void SetBestRun(float progression)
    {
        if (ObscuredPrefs.GetFloat("BestRun") < progression)
        {
            if (m_canSaveStats)
                SaveManager.instance.SetFloat("BestRun", progression);
        }       
    }

    /// <summary>
    /// This and the following level getters return the data of the current level's table entry. A
    /// level outside 0 to Count - 1 throws ArgumentOutOfRangeException.
    /// </summary>
    public float GetReactorCharge()
    {
        return ReactorPerLevel[m_typeToLevel[UpgradeButtonType.REACTOR]].data;
    }
    public float GetReactorAmpli()
    {
        return ReactorAmpliPerLevel[m_typeToLevel[UpgradeButtonType.REACTOR_AMPLI]].data;
    }
    public float GetBottleCapacity()
    {
        return BottlePerLevel[m_typeToLevel[UpgradeButtonType.BOTTLE]].data;
    }

    public float GetFuelTankerCapacity()
    {
        // Capacity is the FUEL_TANKER entry plus the fuel bonus, which is 0 when no fuel bonus is
        // held. A tanker entry of 100, a bonus entry of 20 and one bonus held give 120.
        float retour = FuelTankerPerLevel[m_typeToLevel[UpgradeButtonType.FUEL_TANKER]].data;
        retour += this.GetBonusFuelLevel();

        return retour;
    }

    public float GetFuelStart()
    {
        return FuelStarterPerLevel[m_typeToLevel[UpgradeButtonType.FUEL_START]].data;
    }
    public float GetFuelAmplificator()
    {
        return FuelAmplificatorPerLevel[m_typeToLevel[UpgradeButtonType.FUEL_AMPLI]].data;
    }
    public float GetStartJumpData()
    {
        // Adds a fixed 0.5 to the table value, so level data of 1 returns 1.5.
        return StartJumpPerLevel[m_typeToLevel[UpgradeButtonType.STARTJUMP]].data + 0.5f;
    }
    public float GetCurrentCash()
    {
        // With no cash machine held, this returns 1 instead of the table value, whatever the
        // level.
        if (CurrentCashMachin == 0)
        {
            return 1;
        }
        return CashMachinMulPerLevel[m_typeToLevel[UpgradeButtonType.BONUS_CASH]].data;
    }
    public float GetCurrentDrinkBonus()
    {
        // With no energy drink held, the bonus is 0 whatever the level; GetBonusFuelLevel below
        // does the same for the fuel bonus.
        if (CurrentEnergyDrink == 0)
        {
            return 0;
        }
        return EnergyDrinkPerLevel[m_typeToLevel[UpgradeButtonType.BONUS_DRINK]].data;
    }
    public float GetReviveLevel()
    {
        // Revive and shield ignore the held counts and read their level's entry directly.
        return RevivePerLevel[m_typeToLevel[UpgradeButtonType.BONUS_REVIVE]].data;
    }
    public float GetCurrentShieldLevel()
    {
        return ShieldPerLevel[m_typeToLevel[UpgradeButtonType.BONUS_SHIELD]].data;
    }
    public float GetBonusFuelLevel()
    {
        if (CurrentFuelBonus == 0)
        {
            return 0;
        }
        return FuelBoostPerLevel[m_typeToLevel[UpgradeButtonType.BONUS_FUEL]].data;
    }
    public float GetPunchingCoin()
    {
        return PunchingPerLevel[m_typeToLevel[UpgradeButtonType.PUNCHING_LEVEL]].data;
    }
    /// <summary>
    /// Replaces one type's level, saves, then reloads all state from storage when saving is on. The
    /// level must be a valid index into that type's table, because the getters use it without
    /// checking.
    /// </summary>
    public void SetLevel(UpgradeButtonType type, int level)
    {
        m_typeToLevel[type] = level;
        SaveStatistics();
        // During a daily challenge nothing is saved, and a reload would bring back the normal stats.
        if (m_canSaveStats)
        {
            LoadStatistics();
        }
        
    }
    public int GetUpgradeLevel(UpgradeButtonType type)
    {
        // Throws KeyNotFoundException for a type that is not in m_typeToLevel.
        return m_typeToLevel[type];
    }



    /// <summary>
    /// Returns the highest level the player may reach now. Start jump and punching are capped by
    /// the best wave: a best wave of 2 with a 6-entry table gives min(2, 5) = 2. For other types,
    /// if the first entry has LockLevelZero and the current level is 0, this returns 0; otherwise
    /// it returns the full maximum.
    /// </summary>
    public int GetLockedUpgradeLevel(UpgradeButtonType type)
    {
        if (type == UpgradeButtonType.STARTJUMP || type == UpgradeButtonType.PUNCHING_LEVEL)
        {
            return Mathf.Min(ObscuredPrefs.GetInt("BestWave"), GetMaxUpgradeLevel(type));
        }
        // Only the first entry's LockLevelZero is checked, and reading it needs a non-empty table.
        UpgradeInfo item = GetUpgradesInfo(type)[0];
        if (item.LockLevelZero)
        {
            int level = GetUpgradeLevel(type);
            if (level == 0)
                return 0;
        }
        return GetMaxUpgradeLevel(type);
    }
    /// <summary>
    /// Highest valid index into the table: 5 entries give 4, and an empty table gives -1.
    /// </summary>
    public int GetMaxUpgradeLevel(UpgradeButtonType type)
    {
        return m_typeToInfo[type].Count -1;
    }
    public List<UpgradeInfo> GetUpgradesInfo(UpgradeButtonType type)
    {
        return m_typeToInfo[type];
    }
    /// <summary>
    /// Waves above 8 are ignored entirely. Otherwise every wave achievement up to min(wave, 6) is
    /// reported, and the stored best wave is raised if this wave is higher. With a stored 3 and a
    /// wave of 5, achievements for waves 1 to 5 are reported and 5 is stored.
    /// </summary>
    public void SetBestWave(int wave)
    {
        if (wave > 8)
            return;
        
        if (wave >= 1)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_1", 100);


        if (wave >= 2)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_2", 100);

        if (wave >= 3)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_3", 100);

        if (wave >= 4)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_4", 100);

        if (wave >= 5)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_5", 100);


        if (wave >= 6)
            SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ID_WAVE_6", 100);

        SaveManager.instance.SetInt("BestWave", Mathf.Max(ObscuredPrefs.GetInt("BestWave"), wave));
    }
    public int GetBestWave()
    {
        // Read with a default of 0, so a player with no stored wave gets 0.
        return ObscuredPrefs.GetInt("BestWave", 0);
    }
}

/// <summary>
/// One row of an upgrade table. The getters read data for the current level, and
/// GetLockedUpgradeLevel reads LockLevelZero from the first row only.
/// </summary>
[System.Serializable]
public class UpgradeInfo
{
    public UpgradeButtonType Type;
    public float data;
    public int Cost;
    public bool LockLevelZero = false;
}
