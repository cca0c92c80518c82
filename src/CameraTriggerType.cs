/// <summary>
/// Camera trigger modes. Target is first, so it is the zero default. Trigger blends the player
/// and the target, weighted by CameraRoot.TargetWeight.
/// </summary>
public enum CameraTriggerType
{
    Target,
    Player,
    Fix,
    Trigger
}
