/*
 * Each frame, reads the live particles of the listed systems, changes their velocities with any
 * enabled mix of five forces centred on this transform plus an offset, and writes them back.
 * Directional, point and centrifugal forces add velocity each frame and are weaker while much
 * lifetime remains. Vortex and go-to-target blend the velocity toward a goal by a curve over the
 * particle's age. One particle buffer is shared by all the systems and grows only when a system
 * has more particles than it holds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleCustomForce : MonoBehaviour
{
    [SerializeField] private bool m_directionalForce;
    [SerializeField] private float m_directionalForceDamp;
    [SerializeField] private float m_directionalForceAmout;

    [SerializeField] private bool m_pointForce;
    [SerializeField] private float m_pointForceDamp;
    [SerializeField] private float m_pointForceAmout;

    [SerializeField] private bool m_centrifugalForce;
    [SerializeField] private float m_centrifugalForceDamp;
    [SerializeField] private float m_centrifugalForceAmout;

    [SerializeField] private bool m_vortexForce;
    [SerializeField] private AnimationCurve m_vortexForceDamp;
    [SerializeField] private float m_vortexForceAmout;

    [SerializeField] private bool m_goToTarget;
    [SerializeField] private float m_goToSpeed;
    [SerializeField] private AnimationCurve m_goToTargetCurve;

    [SerializeField] private ParticleSystem[] pSystems;

    [SerializeField] Vector3 offset = Vector3.zero;

    private ParticleSystem.Particle[] m_particles;
    public Transform m_trsf;
    private float m_vortexForceLerp;

    private void Awake () 
    {
        m_trsf = transform;
    }

    private void Update ()
    {
	    ApplyForce();
	}

    private void ApplyForce()
    {
        Vector3 pos = m_trsf.position + offset;

        for (int i = 0; i < pSystems.Length; i++)
        {
            float time = Time.deltaTime;

            // Growing the buffer only when it is too small avoids a new allocation every frame.
            if (m_particles == null || m_particles.Length < pSystems[i].particleCount)
            {
                m_particles = new ParticleSystem.Particle[pSystems[i].particleCount];
            }

            pSystems[i].GetParticles(m_particles);

            for (int ip = 0; ip < pSystems[i].particleCount; ip++)
            {
                if (m_directionalForce)
                {
                    // The push is damped by remaining lifetime. With damp 1 and 3 seconds left it
                    // is a quarter of full strength, and it rises to full strength as the particle
                    // nears its end.
                    Vector3 force = m_trsf.forward * time / (1.0f + m_particles[ip].remainingLifetime * m_directionalForceDamp) * m_directionalForceAmout;
                    m_particles[ip].velocity += force;
                }

                if (m_pointForce)
                {
                    Vector3 direction = m_particles[ip].position - pos;
                    Vector3 force;
                    // Pushes particles outward from the centre; a negative amount pulls them in.
                    force = direction.normalized * time * m_pointForceAmout / (1.0f + m_particles[ip].remainingLifetime * m_pointForceDamp);
                    m_particles[ip].velocity += force;
                }

                if (m_centrifugalForce)
                {
                    Vector3 direction = m_particles[ip].position - pos;
                    Vector3 force;
                    force = Vector3.Cross(direction.normalized, m_trsf.forward) * m_centrifugalForceAmout * time / (1.0f + m_particles[ip].remainingLifetime * m_centrifugalForceDamp);
                    // Subtracting the cross product of the outward direction and forward gives a
                    // push along the circle around the forward axis.
                    m_particles[ip].velocity -= force;
                }

                if (m_vortexForce)
                {
                    Vector3 force = Vector3.Cross((m_particles[ip].position - pos).normalized, m_trsf.forward) * m_vortexForceAmout;
                    // Age runs from 0 at birth to 1 at death. A curve value of 0 sets the velocity
                    // to the pure swirl, while 1 keeps the current velocity.
                    m_particles[ip].velocity = Vector3.Lerp(force, m_particles[ip].velocity, m_vortexForceDamp.Evaluate(1.0f - m_particles[ip].remainingLifetime / m_particles[ip].startLifetime));
                }

                if (m_goToTarget)
                {
                    // Target speed grows with distance: 4 units away with a speed of 2 gives 8
                    // units per second toward the centre.
                    Vector3 targetVelocity = (pos - m_particles[ip].position) * m_goToSpeed;
                    m_particles[ip].velocity = Vector3.Lerp(m_particles[ip].velocity, targetVelocity, m_goToTargetCurve.Evaluate(1.0f - m_particles[ip].remainingLifetime / m_particles[ip].startLifetime));
                }
            }

            // Writing back exactly particleCount entries keeps leftover entries from a larger
            // system in the shared buffer out of this system.
            pSystems[i].SetParticles(m_particles, pSystems[i].particleCount);
        }
    }
}
