// Stand-in for UnityEngine's Rigidbody2D (Unity engine, not rebuilt): a body Physics2D.Step moves (gravity, forces,
// impulses, linear drag); no collision response.
namespace UnityEngine
{
    /// <summary>
    /// Only Integrate moves a body. A dynamic body first gains gravity times gravityScale plus its
    /// stored force over mass, then loses speed to drag. After that, any body moves by its velocity
    /// and turns by its angular velocity. Unlike Unity, bodies never collide.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public class Rigidbody2D : Component
    {
        private RigidbodyType2D m_bodyType = RigidbodyType2D.Dynamic;
        private Vector2 m_velocity;
        private float m_angularVelocity;
        private float m_drag;
        private Vector2 m_force;
        internal float gravityScale = 1f;
        internal float mass = 1f;

        internal Rigidbody2D()
        {
        }

        public RigidbodyType2D bodyType
        {
            get { return m_bodyType; }
            set
            {
                m_bodyType = value;
                m_force = Vector2.zero;
            }
        }

        public Vector2 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public float angularVelocity
        {
            get { return m_angularVelocity; }
            set { m_angularVelocity = value; }
        }

        public float drag
        {
            get { return m_drag; }
            set { m_drag = value; }
        }

        public void AddForce(Vector2 f)
        {
            AddForce(f, ForceMode2D.Force);
        }

        public void AddForce(Vector2 f, ForceMode2D m)
        {
            if (m_bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (m == ForceMode2D.Impulse)
            {
                m_velocity = m_velocity + f * (1f / mass);
            }
            else
            {
                m_force = m_force + f;
            }
        }

        // One fixed step: Box2D's order (velocity from gravity and forces, then damping, then position).
        internal void Integrate(float dt)
        {
            if (m_bodyType == RigidbodyType2D.Dynamic)
            {
                Vector2 g = Physics2D.gravity;
                m_velocity = m_velocity + (g * gravityScale + m_force * (1f / mass)) * dt;
                m_velocity = m_velocity * (1f / (1f + dt * m_drag));
            }
            m_force = Vector2.zero;
            Transform t = transform;
            if (m_velocity.x != 0f || m_velocity.y != 0f)
            {
                t.position = t.position + (Vector3)(m_velocity * dt);
            }
            if (m_angularVelocity != 0f)
            {
                t.rotation = Quaternion.AngleAxis(m_angularVelocity * dt, Vector3.forward) * t.rotation;
            }
        }
    }
}
