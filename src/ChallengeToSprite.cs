/*
 * Serializable pair that maps a ChallengeAction to the Sprite shown for it.
 */
using System;
using UnityEngine;

[Serializable]
public struct ChallengeToSprite
{
  public ChallengeAction Action;
  public Sprite Sprite;
}
