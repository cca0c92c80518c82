/// <summary>
/// Game events that a challenge can count, such as kills, pickups, landings, bumpers and starts.
/// ECLATOR_MINE_DESTROY is the zero default.
/// </summary>
public enum ChallengeAction
{
    ECLATOR_MINE_DESTROY,
    BOT_KILL,
    MAGNETOR_COLLECTED,
    PLANETE_DESTROYED,
    COIN_COLLECTED,
    ASTEROID_DESTROYED,
    PERFECT,
    PERFECT_START,
    LOOTBOX,
    INITIAL_START,
    SHIELD_BROKEN,
    REACTOR_USED,
    LANDING,
    BUMPER,
    POWERUP_COLLECTED,
    ONE_RUN_POWERUP_COLLECTED,
    FUEL_COLLECTED
}
