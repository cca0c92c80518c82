// Stand-in for uGUI's PointerEventData and RaycastResult (UnityEngine.EventSystems, not rebuilt): plain records of a pointer and of a hit.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem es)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
