/*
 * Dodge power-up that hops the player between two columns 12 units apart.
 */
using UnityEngine;

public class Esquivator : BasePowerUP
{
    public bool OnLeft = true;

	private Vector3 m_initialPosition;


    public void Switch(Player player)
    {
        OnLeft = !OnLeft;
        Vector3 pos = player.transform.position;
        // Left uses the recorded x and right adds 12, keeping y and z, e.g. x -6 gives 6.
        pos.x = m_initialPosition.x + (OnLeft ? 0 : 12);
        player.transform.position = pos;
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Dodge_01");
    }

    public override void Initialise(Player player)
    {
        base.Initialise(player);
        // Recorded after base.Initialise has snapped the player onto the pickup.
        m_initialPosition = player.transform.position;
    }
}
