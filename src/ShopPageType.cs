/// <summary>
/// Shop pages. UNDEFINE is declared last, so the zero default is ATELIER, not UNDEFINE.
/// </summary>
public enum ShopPageType
{
    ATELIER,
    POWERUP,
    MYSTERYBOX,
    SKIN,
    EXPRESSION,
    UNDEFINE
}
