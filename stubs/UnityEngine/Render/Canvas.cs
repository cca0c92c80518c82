// Stand-in for UnityEngine's Canvas, CanvasGroup and Gizmos (Unity engine, not rebuilt): they keep what is set on them.
namespace UnityEngine
{
    /// <summary>
    /// All three types only store what is set on them, and the Gizmos drawing methods have empty
    /// bodies.
    /// </summary>
    public class Canvas : Behaviour
    {
        private Camera m_worldCamera;

        internal Canvas()
        {
        }

        public Camera worldCamera
        {
            get { return m_worldCamera; }
            set { m_worldCamera = value; }
        }
    }

    public class CanvasGroup : Component
    {
        private float m_alpha = 1f;
        private bool m_interactable = true;
        private bool m_blocksRaycasts = true;

        internal CanvasGroup()
        {
        }

        public float alpha
        {
            get { return m_alpha; }
            set { m_alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_blocksRaycasts; }
            set { m_blocksRaycasts = value; }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 c, Vector3 s)
        {
        }

        public static void DrawWireSphere(Vector3 c, float r)
        {
        }
    }
}
