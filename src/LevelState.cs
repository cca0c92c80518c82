/// <summary>
/// Level modes. Endless is first, so it is the zero default.
/// </summary>
public enum LevelState
{
    Endless,
    Debug,
    Tuto,
    DailyChallenge
}
