/*
 * Static helpers that start or stop every particle system in an array; the false argument leaves
 * each system's children untouched.
 */
using UnityEngine;

public class FXsUtilities : MonoBehaviour
{
    public static void Play(ParticleSystem[] particleSystems)
    {
        for (int i=0; i<particleSystems.Length; i++)
        {
            particleSystems[i].Play(false);
        }
    }

    public static void Stop(ParticleSystem[] particleSystems)
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Stop(false);
        }
    }
}
