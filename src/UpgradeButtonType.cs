/// <summary>
/// Upgrade button kinds covering power-ups, fuel, bonuses and other upgrades. Values are implicit
/// from REACTOR at zero, so inserting a member shifts the value of every member after it.
/// </summary>
public enum UpgradeButtonType
{
    REACTOR,
    MAGNETOR,
    ECLATOR,
    DESTRUCTOR,
    PROPULSOR,
    BOTTLE,
    FUEL_TANKER,
    FUEL_START,
    FUEL_AMPLI,
    METEOR,
    STARTJUMP,
    BONUS_CASH,
    BONUS_DRINK,
    BONUS_REVIVE,
    BONUS_SHIELD,
    REACTOR_AMPLI,
    BONUS_FUEL,
    PUNCHING_LEVEL,
    ESQUIVATOR,
    INVADOR
}
