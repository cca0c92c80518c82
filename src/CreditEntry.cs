/*
 * Serializable credits row holding a job, an identity, a bot sprite, and a flag marking the row as
 * a title.
 */
using System;
using UnityEngine;

[Serializable]
public struct CreditEntry
{
  public string Job;
  public string Identity;
  public Sprite BotVisual;
  public bool IsTitle;
}
