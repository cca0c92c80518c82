/*
 * The bot's trail, on the player prefab. ChangeTrailStat switches between the trail looks of the
 * bot's phases: 0 at rest (pad, ship, cinematic power-up entry), 1 orbiting a planet, 2 jumping,
 * 3 hyperjump or boost. Each look is a child object (trail renderers and particles) and only the
 * current one is active. ChangeTrailColor keeps nothing: no code reads the trail colours.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour
{
    public GameObject[] StatTrails;

    public void ChangeTrailStat(int stat)
    {
        for (int i = 0; i < StatTrails.Length; i++)
        {
            StatTrails[i].SetActive(i == stat);
        }
    }

    public void ChangeTrailColor(Gradient trail, Color glow)
    {
    }
}
