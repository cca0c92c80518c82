// Stand-in for uGUI's PointerEventData and RaycastResult (UnityEngine.EventSystems, not rebuilt): plain records of a pointer and of a hit.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        private EventSystem m_eventSystem;

        public PointerEventData(EventSystem es)
        {
            m_eventSystem = es;
        }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
