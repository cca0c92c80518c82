/*
 * On player collision, notifies the challenge manager, spawns pooled feedback, adds fuel to the
 * player's tank, then destroys itself.
 */
using UnityEngine;

public class Fuel_Barrel : MonoBehaviour, IJumperCollider
{
    [Header("Feedback")]
	public GameObject CollectFeedback;
	public float FuelAmount = 15;
	
	public void OnCollid(Player player)
	{
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Energy_PickUp_01", new Vector3());
		player.ChallengeManager.OnFuelCollect();
		PoolManager.instance.GetObject(CollectFeedback, transform.position, Quaternion.identity);
		// Fuel added is FuelAmount scaled by the character's amplificator, e.g. 15 × 2 = 30.
		player.Tanker.AddFuel(FuelAmount * player.Charac.GetFuelAmplificator());
		Destroy(gameObject);
	}
}
