// Stand-in for uGUI's ScrollRect (UnityEngine.UI, not rebuilt): no layout runs, so drags move nothing; content and inertia are kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_content;
        [SerializeField] private bool m_inertia = true;

        public RectTransform content
        {
            get { return m_content; }
            set { m_content = value; }
        }

        public bool inertia
        {
            get { return m_inertia; }
            set { m_inertia = value; }
        }

        public virtual void OnBeginDrag(PointerEventData e)
        {
        }

        public virtual void OnDrag(PointerEventData e)
        {
        }

        public virtual void OnEndDrag(PointerEventData e)
        {
        }

        public virtual void StopMovement()
        {
        }
    }
}
