// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): orthographic screen/viewport/world math from the transform's position; draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_orthographicSize = 5f;
        private float m_aspect = -1f;
        private RenderTexture m_targetTexture;
        private bool m_orthographic;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.FindActive<Camera>())
                {
                    if (camera.m_gameObject.m_tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Kept only: the math below is orthographic either way.
        internal bool orthographic
        {
            get { return m_orthographic; }
            set { m_orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_orthographicSize; }
            set { m_orthographicSize = value; }
        }

        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_targetTexture; }
            set { m_targetTexture = value; }
        }

        public void Render()
        {
        }

        /// <summary>
        /// Ignores rotation and adds p.z to the camera's world z; Unity offsets along the camera's
        /// facing and projects in perspective when not orthographic.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2f * m_orthographicSize;
            float w = h * aspect;
            return new Vector3(c.x + (p.x - 0.5f) * w, c.y + (p.y - 0.5f) * h, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2f * m_orthographicSize;
            float w = h * aspect;
            // z is the plain world z difference, not Unity's distance along the camera's facing.
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }
    }
}
