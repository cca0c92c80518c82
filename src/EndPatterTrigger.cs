/*
 * Follows the player's x each frame and fires OnCollidCallback once on contact, then clears it;
 * Initialise must run before Update reads m_player.
 */
using UnityEngine;

public class EndPatterTrigger : MonoBehaviour, IJumperCollider {

	[Header("Callback")]
	public System.Action OnCollidCallback;

	private Player m_player;

	public void Initialise (Player player) {
		m_player = player;
	}

	void Update() {
		Vector3 newPos = transform.position;
		newPos.x = m_player.transform.position.x;
		transform.position = newPos;
	}

	#region IJumperCollider implementation
	public void OnCollid (Player player) {
		if (OnCollidCallback != null)
		{
			OnCollidCallback();
			OnCollidCallback = null;
		}
	}
	#endregion
}
