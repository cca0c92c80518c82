/*
 * On landing, spawns ImpactFX at the planet with the player's rotation and has the player destroy
 * that planet.
 */
using UnityEngine;

public class Destructor : BasePowerUP
{
    public GameObject ImpactFX;

    public override void OnLand(Planet planet)
    {
        Instantiate(ImpactFX, planet.transform.position, m_player.transform.rotation);
        base.OnLand(planet);
        m_player.DestructorDestroyPlanet();
    }
}
