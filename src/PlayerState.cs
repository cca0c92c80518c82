/// <summary>
/// Player states, from Turning and jumping phases through Dead and the bumper states.
/// </summary>
public enum PlayerState
{
    Turning,
    StartJump,
    Flying,
    OnShip,
    OnStart,
    HyperJump,
    Grappin,
    Dead,
    HyperJumpAthmosphere,
    BumperWait,
    JustBump,
    MegaMeteor
}
