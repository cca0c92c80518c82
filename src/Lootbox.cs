/*
 * On player collision, instantiates feedback without the pool, records a lootbox in the run
 * information, plays the configured sound and destroys itself.
 */
using UnityEngine;

public class Lootbox : MonoBehaviour, IJumperCollider
{
    [Header("Feedback")]
	public GameObject CollectFeedback;
    [FMODUnity.EventRef]
    public string SoundName;

    public void OnCollid(Player player)
    {
        Instantiate(CollectFeedback, transform.position, new Quaternion(0, 0, 0, 1));
        player.RunInformation.CollectLootbox();
        FMODUnity.RuntimeManager.PlayOneShot(SoundName, new Vector3());
        Destroy(gameObject);
        Debug.Log("GameObject " + gameObject.name);
    }
}
