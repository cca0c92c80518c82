/// <summary>
/// Causes of a player's death, from asteroids and mobs to lasers and space.
/// </summary>
public enum KillReason
{
    ASTEROID,
    BIGMOB,
    LASER,
    MOB,
    MOBMOVE,
    SPACE
}
