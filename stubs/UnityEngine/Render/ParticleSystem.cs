// Stand-in for UnityEngine's ParticleSystem (Unity engine, not rebuilt): playing state, settings and the particles set
// on it are kept; nothing is emitted or drawn. A non-looping system stays alive for duration + start lifetime after Play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play, Stop and IsAlive act on this system alone or, with children, on every ParticleSystem
    /// under it, inactive ones included. Nothing is emitted: particles exist only as SetParticles
    /// stores them, and GetParticles copies them back.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool playOnAwake
            {
                get { return m_system.m_playOnAwake; }
                set { m_system.m_playOnAwake = value; }
            }
        }

        public struct Particle
        {
            private Vector3 m_position;
            private Vector3 m_velocity;
            private float m_remainingLifetime;
            private float m_startLifetime;

            public Vector3 position
            {
                get { return m_position; }
                set { m_position = value; }
            }

            public Vector3 velocity
            {
                get { return m_velocity; }
                set { m_velocity = value; }
            }

            public float remainingLifetime
            {
                get { return m_remainingLifetime; }
                set { m_remainingLifetime = value; }
            }

            public float startLifetime
            {
                get { return m_startLifetime; }
                set { m_startLifetime = value; }
            }
        }

        internal bool m_playOnAwake = true;
        internal bool looping = true;
        internal float duration = 5f;
        internal float startLifetime = 5f;
        private bool m_playing;
        private double m_playStart;
        private bool m_useAutoRandomSeed = true;
        private uint m_randomSeed;
        private List<Particle> m_particles = new List<Particle>();

        internal ParticleSystem()
        {
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool useAutoRandomSeed
        {
            get { return m_useAutoRandomSeed; }
            set { m_useAutoRandomSeed = value; }
        }

        public uint randomSeed
        {
            get { return m_randomSeed; }
            set { m_randomSeed = value; }
        }

        public int particleCount
        {
            get { return m_particles.Count; }
        }

        internal bool isPlaying
        {
            get
            {
                if (m_playing && !looping && Time.time - m_playStart >= duration + startLifetime)
                {
                    m_playing = false;
                }
                return m_playing;
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_playing)
                {
                    ps.m_playing = true;
                    ps.m_playStart = Time.time;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_playing = false;
                // Unity's Stop by default only stops emission and lets live particles finish. This
                // stub always clears them, as Unity does with StopEmittingAndClear.
                ps.m_particles.Clear();
            }
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying || ps.m_particles.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The body is empty, whereas Unity's Simulate fast-forwards the system by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
        }

        public int GetParticles(Particle[] p)
        {
            int n = Math.Min(p.Length, m_particles.Count);
            m_particles.CopyTo(0, p, 0, n);
            return n;
        }

        public void SetParticles(Particle[] p, int size)
        {
            m_particles.Clear();
            for (int i = 0; i < size && i < p.Length; i++)
            {
                m_particles.Add(p[i]);
            }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
