/*
 * Lets animation events start, stop and hide groups of particle emitters, chosen by index into the
 * serialized group array. Disable either hides the object at once or polls every half second until
 * no emitter in any group is alive, and then hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class pSystems
{
    public ParticleSystem[] emitters;
}

[ExecuteInEditMode]
public class ParticleAnimationEvents : MonoBehaviour {

    [SerializeField] private pSystems[] pSystems;

    public void PlayParticleSystem(int i)
    {
        int size = pSystems[i].emitters.Length;
        for (int j = 0; j < size; j++)
        {
            pSystems[i].emitters[j].Play(false);
        }
    }

    public void StopParticleSystem(int i)
    {
        int size = pSystems[i].emitters.Length;
        for (int j = 0; j < size; j++)
        {
            pSystems[i].emitters[j].Stop(false);
        }
    }

    /// <summary>
    /// An argument of 0 waits for the particles to finish; any other value hides the object
    /// immediately.
    /// </summary>
    public void Disable(int checkParticleSystems)
    {
        if (checkParticleSystems == 0)
        {
            StartCoroutine(WaitForParticlesCoroutine());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator WaitForParticlesCoroutine()
    {
        WaitForSeconds waitForParticleEnd = new WaitForSeconds(0.5f);

        // The check runs before the first wait, so an object with no live particles is hidden
        // without delay.
        while (CheckParticlesSystems())
        {
            yield return waitForParticleEnd;
        }

        gameObject.SetActive(false);
    }

    bool CheckParticlesSystems()
    {
        int size = pSystems.Length;
        
        for (int i = 0; i < size; i++)
        {
            int emitterCount = pSystems[i].emitters.Length;

            for (int j = 0; j < emitterCount; j++)
            {
                // The false argument limits the check to the emitter itself, so child systems
                // count only if they are listed in a group.
                if (pSystems[i].emitters[j].IsAlive(false))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
