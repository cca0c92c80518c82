/*
 * On player collision, refills the player's reactor by ReactorCharge, spawns pooled feedback,
 * plays the configured sound and destroys itself.
 */
using UnityEngine;

public class ReactorRecharger : MonoBehaviour, IJumperCollider
{
	[Header("Feedback")]
	public GameObject CollectFeedback;
    [FMODUnity.EventRef]
    public string SoundName;
	public int ReactorCharge = 100;
	
	public void OnCollid(Player player)
	{
		player.Reactor.Refill(ReactorCharge);
		PoolManager.instance.GetObject(CollectFeedback, transform.position, Quaternion.identity);

        FMODUnity.RuntimeManager.PlayOneShot(SoundName, new Vector3());

        Destroy(gameObject);
	}
}
