/// <summary>
/// Consumable items: four bonuses, three gold sizes and a lootbox. BONUS_SHIELD is zero.
/// </summary>
public enum ItemConsumeType
{
    BONUS_SHIELD,
    BONUS_DRINK,
    BONUS_FUEL,
    BONUS_CASH,
    SMALL_GOLD,
    MEDIUM_GOLD,
    LARGE_GOLD,
    LOOTBOX
}
