/*
 * Forwards a player collision from this collider object to the linked HyperjumpMeteor.
 */
using UnityEngine;

public class HyperjumpMeteorCollide : MonoBehaviour, IJumperCollider
{
    public HyperjumpMeteor MeteorRoot;

    public void OnCollid(Player player)
    {
        MeteorRoot.OnCollid(player);
    }

}
