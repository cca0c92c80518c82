/*
 * Relays TakeOff and OnShuttleDestroy calls to the assigned PowerUpGift provider.
 */
using UnityEngine;

public class PowerUpAnimatorListener : MonoBehaviour
{
    public PowerUpGift Provider;

    public void TakeOff()
    {
        Provider.TakeOff();
    }

    public void OnShuttleDestroy()
    {
        Provider.OnShuttleDestroy();
    }
}
