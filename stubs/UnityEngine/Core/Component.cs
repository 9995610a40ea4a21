// Stand-in for UnityEngine.Component: a part attached to a GameObject (gameObject, transform, tag, name,
// the GetComponent family, SendMessage).
using System;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectInternal;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return gameObjectInternal; }
        }

        public Transform transform
        {
            get { return gameObjectInternal == null ? null : gameObjectInternal.transformInternal; }
        }

        public string tag
        {
            get { return gameObjectInternal.tag; }
            set { gameObjectInternal.tag = value; }
        }

        internal override string NameGet()
        {
            return gameObjectInternal == null ? base.NameGet() : gameObjectInternal.name;
        }

        internal override void NameSet(string value)
        {
            if (gameObjectInternal == null)
            {
                base.NameSet(value);
            }
            else
            {
                gameObjectInternal.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectInternal.CompareTag(tag);
        }

        public T GetComponent<T>() { return gameObjectInternal.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectInternal.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectInternal.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectInternal.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObjectInternal.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObjectInternal.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectInternal.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObjectInternal.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return gameObjectInternal.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObjectInternal.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectInternal.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectInternal.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectInternal.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return gameObjectInternal.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObjectInternal.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObjectInternal.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectInternal.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectInternal.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectInternal.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectInternal.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectInternal.BroadcastMessage(methodName, parameter, options); }

        internal override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            if (gameObjectInternal != null)
            {
                gameObjectInternal.components.Remove(this);
            }
        }
    }

    // Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled (OnEnable/OnDisable).
    public class Behaviour : Component
    {
        internal bool enabledInternal = true;

        public bool enabled
        {
            get { return enabledInternal; }
            set
            {
                if (enabledInternal == value)
                {
                    return;
                }
                enabledInternal = value;
                if (gameObjectInternal != null && gameObjectInternal.activeInHierarchy && awoken)
                {
                    Messages.Send(this, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledInternal && gameObjectInternal != null && gameObjectInternal.activeInHierarchy; }
        }
    }
}
