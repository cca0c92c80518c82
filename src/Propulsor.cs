/*
 * On each tap, plays a thruster sound and spawns a particle copy at the power-up, keeping the
 * prefab's rotation.
 */
using UnityEngine;

public class Propulsor : BasePowerUP
{
    public ParticleSystem PropulsFX;

    public void OnTap()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Reactor_Tap_01");
        ParticleSystem ps = Instantiate(PropulsFX, transform.position, PropulsFX.transform.rotation);
        ps.Play();
    }
}
