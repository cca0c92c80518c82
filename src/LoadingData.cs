/*
 * Serializable loading-screen entry that pairs the Illu sprite with a Description string.
 */
using System;
using UnityEngine;

[Serializable]
public struct LoadingData
{
  public Sprite Illu;
  public string Description;
}
