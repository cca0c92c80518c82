/*
 * Passes a jumper collision on to the linked meteor root as a warning for that player.
 */
using UnityEngine;

public class HyperJumpWarning : MonoBehaviour, IJumperCollider
{
	public HyperjumpMeteor MeteorRoot;

	public void OnCollid (Player player)
	{
		MeteorRoot.OnWarn (player);
	}
}
