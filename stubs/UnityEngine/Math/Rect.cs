// Stand-in for UnityEngine's Rect (Unity engine, not rebuilt): an axis-aligned rectangle (x, y, width, height).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        internal float x;
        internal float y;
        private float m_width;
        private float m_height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            m_width = width;
            m_height = height;
        }

        public float width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public float height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public Vector2 position
        {
            get { return new Vector2(x, y); }
            set
            {
                x = value.x;
                y = value.y;
            }
        }

        public Vector2 size
        {
            get { return new Vector2(m_width, m_height); }
            set
            {
                m_width = value.x;
                m_height = value.y;
            }
        }

        public bool Contains(Vector3 p)
        {
            return p.x >= x && p.x < x + m_width && p.y >= y && p.y < y + m_height;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.x == b.x && a.y == b.y && a.m_width == b.m_width && a.m_height == b.m_height;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Rect r && r == this;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, m_width, m_height);
        }
    }
}
