/*
 * A collider that tells the touching player it has entered the atmosphere.
 */
using UnityEngine;

public class EnterAthmosphereTrigger : MonoBehaviour, IJumperCollider
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnCollid(Player player)
	{
		player.OnEnterAthmosphere();
	}
}
