/// <summary>
/// Bonus kinds. NONE comes first, so it is the zero default.
/// </summary>
public enum BonusType
{
    NONE,
    POWERUP,
    FUEL,
    LOOTBOX
}
