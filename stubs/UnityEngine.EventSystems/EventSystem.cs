// Stand-in for uGUI's EventSystem (UnityEngine.EventSystems, not rebuilt): tracks the enabled event systems; with no UI geometry a raycast hits nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> s_eventSystems = new List<EventSystem>();

        // As in Unity: the first enabled one, unless another was made current.
        public static EventSystem current
        {
            get { return s_eventSystems.Count > 0 ? s_eventSystems[0] : null; }
            set
            {
                if (s_eventSystems.Remove(value))
                {
                    s_eventSystems.Insert(0, value);
                }
            }
        }

        public void RaycastAll(PointerEventData e, List<RaycastResult> r)
        {
            r.Clear();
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
