/// <summary>
/// Planet kinds Classic, Bumper and Bursting. Classic is the zero default.
/// </summary>
public enum PlanetType
{
    Classic,
    Bumper,
    Bursting
}
