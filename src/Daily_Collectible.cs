/*
 * On player collision, plays a sound, spawns pooled feedback, increments the player's daily
 * collectible count, raises its pick event, then destroys this object.
 */
using UnityEngine;

public class Daily_Collectible : MonoBehaviour, IJumperCollider
{
    [Header("Feedback")]
	public GameObject CollectFeedback;
	
	public void OnCollid(Player player)
	{
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Blaster_01", new Vector3());
        PoolManager.instance.GetObject(CollectFeedback, transform.position, Quaternion.identity);

        player.DailyCollectibleCount++;
        player.OnDailyCollectiblePick.Invoke();

        Destroy(gameObject);
	}
}
