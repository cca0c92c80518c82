/// <summary>
/// Loot kinds a lootbox can give, from GOLD through SKIN and EYE.
/// </summary>
public enum Lootbox_lootType
{
    GOLD,
    SHIELD,
    REVIVE,
    DRINK,
    CASH_MACHINE,
    FUEL,
    SKIN,
    EYE
}
