// Stand-in for UnityEngine's Bounds (Unity engine, not rebuilt): an axis-aligned box (center and extents).
using System;

namespace UnityEngine
{
    /// <summary>
    /// The constructor and center are internal here, unlike Unity, where both are public.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        internal Vector3 center;
        private Vector3 m_extents;

        internal Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            m_extents = size * 0.5f;
        }

        public Vector3 extents
        {
            get { return m_extents; }
            set { m_extents = value; }
        }

        public Vector3 size
        {
            get { return m_extents * 2f; }
            set { m_extents = value * 0.5f; }
        }

        public Vector3 min
        {
            get { return center - m_extents; }
        }

        public Vector3 max
        {
            get { return center + m_extents; }
        }
    }
}
