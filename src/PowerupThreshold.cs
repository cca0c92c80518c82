/*
 * Serializable pair that links a level number to a PowerUpType.
 */
using System;

[Serializable]
public struct PowerupThreshold
{
  public int level;
  public PowerUpType type;
}
