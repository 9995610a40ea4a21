// Stand-in for UnityEngine.EventSystems.BaseEventData: event data tied to an EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }
}
