/// <summary>
/// Asteroid kinds with explicit values NORMAL 1 and GOLD 2, so zero names neither.
/// </summary>
public enum ASTEROID_TYPE {NORMAL = 1, GOLD = 2}
