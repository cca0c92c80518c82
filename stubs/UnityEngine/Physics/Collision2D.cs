// Stand-in for UnityEngine's Collision2D and RaycastHit2D (Unity engine, not rebuilt): what a contact message and a
// physics query report.
namespace UnityEngine
{
    public class Collision2D
    {
        private readonly Collider2D m_collider;

        internal Collision2D(Collider2D other)
        {
            m_collider = other;
        }

        public Collider2D collider
        {
            get { return m_collider; }
        }

        public GameObject gameObject
        {
            get
            {
                Rigidbody2D body = m_collider.attachedRigidbody;
                return body != null ? body.gameObject : m_collider.gameObject;
            }
        }
    }

    /// <summary>
    /// This stub carries only the collider and the distance, whereas Unity's hit also reports
    /// point, normal and fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        private Collider2D m_collider;
        internal float distance;

        internal RaycastHit2D(Collider2D collider, float distance)
        {
            m_collider = collider;
            this.distance = distance;
        }

        public Collider2D collider
        {
            get { return m_collider; }
        }
    }
}
