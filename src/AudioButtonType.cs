/// <summary>
/// Which audio setting a button toggles, MUSIC or SOUNDS.
/// </summary>
public enum AudioButtonType
{
    MUSIC,
    SOUNDS
}
