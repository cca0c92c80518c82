// Stand-in for uGUI's EventSystem (UnityEngine.EventSystems, not rebuilt): tracks the enabled event systems; a raycast hits
// the UI graphics that block raycasts, each covering the whole screen (there is no layout).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> s_eventSystems = new List<EventSystem>();

        // As in Unity: the first enabled one.
        public static EventSystem current
        {
            get { return s_eventSystems.Count > 0 ? s_eventSystems[0] : null; }
        }

        // As the graphic raycasters: every active, enabled raycast target under no disabled Canvas and no CanvasGroup
        // that stops raycasts (a faded-out group still blocks them, as in Unity).
        public void RaycastAll(PointerEventData e, List<RaycastResult> r)
        {
            r.Clear();
            foreach (UI.Graphic graphic in Engine.FindActive<UI.Graphic>())
            {
                if (graphic.raycastTarget && Blocks(graphic.transform))
                {
                    r.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }

        private static bool Blocks(Transform transform)
        {
            for (; transform != null; transform = transform.parent)
            {
                Canvas canvas = transform.GetComponent<Canvas>();
                CanvasGroup group = transform.GetComponent<CanvasGroup>();
                if ((canvas != null && !canvas.enabled) || (group != null && !group.blocksRaycasts))
                {
                    return false;
                }
            }
            return true;
        }

        private void OnEnable()
        {
            s_eventSystems.Add(this);
        }

        private void OnDisable()
        {
            s_eventSystems.Remove(this);
        }
    }
}
