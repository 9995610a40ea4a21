// Stand-in for UnityEngine.EventSystems.IPointerUpHandler: receives a pointer release after a press on the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
