// Stand-in for UnityEngine.EventSystems.IDragHandler: receives each move of a drag.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
