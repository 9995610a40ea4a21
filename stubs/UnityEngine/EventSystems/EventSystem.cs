// Stand-in for UnityEngine.EventSystems.EventSystem: the current one; selecting keeps nothing and the
// pointer is never over UI here.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentInternal;

        public static EventSystem current
        {
            get { return currentInternal; }
            set { currentInternal = value; }
        }

        private void OnEnable()
        {
            if (currentInternal == null)
            {
                currentInternal = this;
            }
        }

        private void OnDisable()
        {
            if (currentInternal == this)
            {
                currentInternal = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
