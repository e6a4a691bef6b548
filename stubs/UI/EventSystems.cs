// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer and drag handler interfaces and
// PointerEventData. The host (example/, tests) builds the event data and calls the handlers as a player would.
namespace UnityEngine.EventSystems
{
    /// <summary>The base of the UI components, a MonoBehaviour as in Unity.</summary>
    public class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    /// <summary>What a pointer event carries: the screen position and the object being dragged, filled in by
    /// the host, and the camera of the press (none: a screen-space canvas).</summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public GameObject pointerDrag { get; set; }

        /// <summary>
        /// Unity's gives the camera of the press raycast; here nothing sets it, so it is always
        /// null.
        /// </summary>
        public Camera pressEventCamera { get; }
    }
}
