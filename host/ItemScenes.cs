// What a run's items, power-ups and enemies hold: power-up gifts and their power-ups, enemies and their
// patterns, and the player's items.
public static partial class Scenes
{
    // Adds to the pattern manager the patterns, enemies and collectibles of the in-run items.
    private static void BuildItems(PatternManager patterns)
    {
    }

    // Sets up the player prefab's items before its blanks are filled.
    private static void BuildPlayerItems(Player player)
    {
    }
}
