/*
 * On player contact, consumes the player's items and removes this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPreviewAnimation : MonoBehaviour, IJumperCollider
{
    public void OnCollid(Player player)
    {
        player.ConsumeItems();
        GameObject.Destroy(gameObject);
    }
}
