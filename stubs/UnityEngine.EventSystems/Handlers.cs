// Stand-in for uGUI's pointer and drag handler interfaces (UnityEngine.EventSystems, not rebuilt); nothing sends these events without UI geometry.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData e);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData e);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData e);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData e);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData e);
    }
}
