/*
 * Serializable spawn settings for random decor: candidate prefabs, a spawn chance, min and max
 * counts, and min and max parallax factors limited to -1 through 1 in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct RandomDecor
{
  public RandomDecorControl[] Prefab;
  public float SpawnChance;
  public int SpawnMin;
  public int SpawnMax;
  [Range(-1f, 1f)]
  public float ParalaxFactorMin;
  [Range(-1f, 1f)]
  public float ParalaxFactorMax;
}
