/// <summary>
/// Buttons bought with real currency: ad cleaner, gold multiplier, mega lootbox and starter pack.
/// </summary>
public enum UpgradeButtonRealCurrencyType
{
    AD_CLEANER,
    GOLD_MULTIPLIER,
    MEGA_LOOTBOX,
    STARTER_PACK
}
