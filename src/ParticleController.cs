/*
 * Plays a set of particle systems when enabled and can then disable or destroy its object after a
 * delay. Setup is called by hand. It collects all child systems and turns off their own
 * play-on-awake, so only this component starts them. It also forces no motion vectors on their
 * renderers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ParticleController : MonoBehaviour
{
    private enum DeactivationMethod
    {
        None,
        Disable,
        Destroy
    }

    [SerializeField] private bool m_playOnAwake;
    [SerializeField] private ParticleSystem[] m_particleSystems;

    [SerializeField] private DeactivationMethod m_deactivationMethod;
    [SerializeField] private float m_deactivationDelay;

    [SerializeField] SortingLayer sortingLayer;

    [SerializeField] bool m_setup = false;

    public void Setup()
    {
        m_particleSystems = GetComponentsInChildren<ParticleSystem>();

        for (int i=0; i<m_particleSystems.Length; i++)
        {
            var main = m_particleSystems[i].main;
            main.playOnAwake = false;     
        }

        for (int i = 0; i < m_particleSystems.Length; i++)
        {
            ParticleSystemRenderer renderer = m_particleSystems[i].GetComponent<ParticleSystemRenderer>();
            renderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        }
    }

    private void OnEnable()
    {
        if (m_playOnAwake)
            Play();
        // The timer restarts each time the object is enabled, so a reused object is again removed
        // after the delay.
        if (m_deactivationMethod != DeactivationMethod.None)
            StartCoroutine(DeactivationCoroutine());
    }

    public void Play()
    {
        for (int i=0; i<m_particleSystems.Length; i++)
        {
            // Null entries are skipped, so a system removed after Setup does not stop the others
            // from playing.
            if (m_particleSystems[i] != null)
            {
                m_particleSystems[i].Play(false);
            }
        }
    }

    public void Stop()
    {
        for (int i=0; i<m_particleSystems.Length; i++)
        {
            m_particleSystems[i].Stop(false);
        }
    }

    private IEnumerator DeactivationCoroutine()
    {
        yield return new WaitForSeconds(m_deactivationDelay);

        if (m_deactivationMethod == DeactivationMethod.Disable)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // This branch runs only for Destroy, since the None method never starts the coroutine.
            Destroy(gameObject);
        }
    }
}
