// Stand-in for UnityEngine.EventSystems.EventSystem: holds the selected object; the pointer is never
// over UI here.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentInternal;

        private GameObject selected;

        public static EventSystem current
        {
            get { return currentInternal; }
            set { currentInternal = value; }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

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
            this.selected = selected;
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
