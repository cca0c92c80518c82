// Stand-in for UnityEngine's Collider2D, CircleCollider2D and BoxCollider2D (Unity engine, not rebuilt): shapes
// Physics2D.Step and the queries test (circles, axis-aligned boxes), placed by the transform and offset.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal bool isTrigger;
        internal Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 WorldCenter
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                return t.position + Quaternion.Rotate(t.rotation, new Vector3(offset.x * s.x, offset.y * s.y, 0f));
            }
        }

        // Half size of the world axis-aligned box around the shape.
        internal abstract Vector2 WorldExtents { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        private float m_radius = 0.5f;

        internal CircleCollider2D()
        {
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 WorldExtents
        {
            get
            {
                float r = WorldRadius;
                return new Vector2(r, r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        internal Vector2 size = new Vector2(1f, 1f);

        internal BoxCollider2D()
        {
        }

        /// <summary>
        /// The transform's rotation is ignored here, so the box stays axis-aligned, unlike Unity,
        /// where a BoxCollider2D turns with its transform.
        /// </summary>
        internal override Vector2 WorldExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
            }
        }
    }
}
