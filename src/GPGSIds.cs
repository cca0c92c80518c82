/*
 * Google Play Games identifiers stored as string constants: twenty-one achievement ids and one
 * leaderboard id. Because they are const, each value is compiled into every caller, so a changed
 * id takes effect only after the code that uses it is rebuilt.
 */
using System.Runtime.CompilerServices;

public static class GPGSIds
{
    public const string achievement_magnetor = "YOUR_ACHIEVEMENT_MAGNETOR_ID";
    /// <summary>
    /// The cosmobot achievements are declared with suffixes 100, 30, 15 and 50, which are not in
    /// numeric order.
    /// </summary>
    public const string achievement_cosmobot_100 = "YOUR_ACHIEVEMENT_COSMOBOT_100_ID";
    public const string achievement_power_ups = "YOUR_ACHIEVEMENT_POWER_UPS_ID";
    public const string achievement_mystery_box = "YOUR_ACHIEVEMENT_MYSTERY_BOX_ID";
    public const string achievement_boss = "YOUR_ACHIEVEMENT_BOSS_ID";
    /// <summary>
    /// Six asteroid belt achievements, numbered 1 through 6 in consecutive fields.
    /// </summary>
    public const string achievement_asteroid_belt_1 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_1_ID";
    public const string achievement_asteroid_belt_2 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_2_ID";
    public const string achievement_asteroid_belt_3 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_3_ID";
    public const string achievement_asteroid_belt_4 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_4_ID";
    public const string achievement_asteroid_belt_5 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_5_ID";
    public const string achievement_asteroid_belt_6 = "YOUR_ACHIEVEMENT_ASTEROID_BELT_6_ID";
    public const string achievement_workshop = "YOUR_ACHIEVEMENT_WORKSHOP_ID";
    /// <summary>
    /// This is the only leaderboard id, and it sits among the achievement ids.
    /// </summary>
    public const string leaderboard_daily_challenge = "YOUR_LEADERBOARD_DAILY_CHALLENGE_ID";
    public const string achievement_dodger = "YOUR_ACHIEVEMENT_DODGER_ID";
    public const string achievement_cosmobot_30 = "YOUR_ACHIEVEMENT_COSMOBOT_30_ID";
    public const string achievement_destroyer = "YOUR_ACHIEVEMENT_DESTROYER_ID";
    public const string achievement_cosmobot_15 = "YOUR_ACHIEVEMENT_COSMOBOT_15_ID";
    public const string achievement_mystery_box_expressions = "YOUR_ACHIEVEMENT_MYSTERY_BOX_EXPRESSIONS_ID";
    public const string achievement_mystery_box_cosmobot = "YOUR_ACHIEVEMENT_MYSTERY_BOX_COSMOBOT_ID";
    public const string achievement_meteor = "YOUR_ACHIEVEMENT_METEOR_ID";
    public const string achievement_cosmobot_50 = "YOUR_ACHIEVEMENT_COSMOBOT_50_ID";
    public const string achievement_propulsor = "YOUR_ACHIEVEMENT_PROPULSOR_ID";
}
