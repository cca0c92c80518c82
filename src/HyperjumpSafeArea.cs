/*
 * Tells the colliding player it has reached a hyperjump safe area.
 */
using UnityEngine;

public class HyperjumpSafeArea: MonoBehaviour ,IJumperCollider
{
	public void OnCollid (Player player)
	{
        player.HyperjumpSafeArea ();
	}
}
