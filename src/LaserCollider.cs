/*
 * Laser beam collider: on contact it clears DestroyOnHit on its LaserMob, forwards the collision
 * and plays the laser death sound.
 */
using FMODUnity;
using UnityEngine;

public class LaserCollider : MonoBehaviour, IJumperCollider
{
    public LaserMob Parent;

    public void OnCollid(Player player)
    {
        Parent.DestroyOnHit = false;
        Parent.OnCollid(player);
        RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Lazer_Death_01");
    }
}
