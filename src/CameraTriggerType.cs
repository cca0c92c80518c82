/// <summary>
/// Three camera trigger modes. Target is first, so it is the zero default.
/// </summary>
public enum CameraTriggerType
{
    Target,
    Player,
    Fix
}
