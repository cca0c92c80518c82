/*
 * Kills the player on contact through the IJumperCollider hook.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour, IJumperCollider
{
    public void OnCollid(Player player)
    {
        player.Kill("Death", false);
    }
}
