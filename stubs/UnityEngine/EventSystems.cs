// Stand-in for Unity's event system types (UnityEngine.EventSystems). Unity cannot be had here;
// nothing raycasts the screen. The host's "drag" command builds the PointerEventData and calls the
// handlers (begin-drag, drop, end-drag) as the EventSystem would.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public PointerEventData() : base(null) { }

        public Vector2 position { get; set; }
        /// <summary>The object being dragged.</summary>
        public GameObject pointerDrag { get; set; }
    }
}
