/*
 * Serializable settings for one StackableShake: the noise type, per-axis enable flags, amplitude,
 * frequency and seed vectors, a random-seed flag, duration, delay and an AnimationCurve.
 */
using System;
using UnityEngine;

[Serializable]
public struct StackableShakeParam
{
  public StackableShake.NoiseType noiseType;
  public bool enableX;
  public bool enableY;
  public bool enableZ;
  public Vector3 amplitude;
  public Vector3 frequency;
  public bool randomSeed;
  public Vector3 seed;
  public float duration;
  public float delay;
  public AnimationCurve curve;
}
