// Stand-in for UnityEngine.EventSystems.IEventSystemHandler: the root of the UI event interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
