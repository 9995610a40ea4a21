// Stand-in for UnityEngine.EventSystems.IInitializePotentialDragHandler: receives a press that may become a drag.
namespace UnityEngine.EventSystems
{
    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }
}
