// Stand-in for UnityEngine.GameObject: a named, tagged, layered holder of components with a Transform;
// SetActive runs OnEnable/OnDisable down the hierarchy; AddComponent honours [RequireComponent] and runs
// Awake/OnEnable at once when active. A prefab placeholder (Resources) is an asset GameObject: not in the
// scene, no lifecycle, found by nothing but Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformInternal;
        internal bool activeSelfInternal = true;
        internal bool isAsset;
        internal string scene;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformInternal = components.Any(t => t == typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformInternal.gameObjectInternal = this;
            this.components.Add(transformInternal);
            if (Runtime.BuildingAsset)
            {
                isAsset = true;
            }
            else
            {
                scene = SceneManagement.SceneManager.activeSceneName;
                Runtime.Register(this);
            }
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return transformInternal; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is stored here; Unity throws a UnityException when the tag is not defined
            // in the Tag Manager.
            set { tagValue = value; }
        }

        /// <summary>
        /// This stub stores any int, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfInternal; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfInternal)
                {
                    return false;
                }
                Transform parent = transformInternal.parentInternal;
                return parent == null || parent.gameObjectInternal.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        public void SetActive(bool value)
        {
            if (activeSelfInternal == value)
            {
                return;
            }
            bool parentActive = transformInternal.parentInternal == null || transformInternal.parentInternal.gameObjectInternal.activeInHierarchy;
            if (!value && parentActive && !isAsset)
            {
                Runtime.Deactivate(this);
            }
            activeSelfInternal = value;
            if (value && parentActive && !isAsset)
            {
                Runtime.Activate(this);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Collider))
            {
                componentType = typeof(BoxCollider);
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformInternal is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transformInternal;
            }
            Component c = Runtime.CreateComponent(componentType);
            c.gameObjectInternal = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                Runtime.Awaken(c);
            }
            return c;
        }

        private void ReplaceTransform(Transform t)
        {
            Transform old = transformInternal;
            t.gameObjectInternal = this;
            t.CopyFrom(old);
            components[components.IndexOf(old)] = t;
            transformInternal = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return ComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return ComponentsInChildren(type, includeInactive).ToArray();
        }

        internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset)
            {
                yield break;
            }
            if (!includeInactive && isAsset && !activeSelfInternal)
            {
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    yield return c;
                }
            }
            foreach (Transform child in transformInternal.children.ToArray())
            {
                foreach (Component c in child.gameObjectInternal.ComponentsInChildren(type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            return ComponentsInParent(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return ComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        internal IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformInternal; t != null; t = t.parentInternal)
            {
                GameObject go = t.gameObjectInternal;
                if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && Messages.Send(c, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transformInternal; t != null; t = t.parentInternal)
            {
                // The options argument is ignored: each object on the way up is sent
                // DontRequireReceiver, so no error is ever logged. Unity logs an error under
                // RequireReceiver when no receiver is found.
                t.gameObjectInternal.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in ComponentsInChildren(typeof(Component), false).ToArray())
            {
                // The options argument and the result of Messages.Send are ignored, so a missing
                // receiver never logs an error. Unity logs one under RequireReceiver.
                Messages.Send(c, methodName, parameter);
            }
        }

        // ---- static finders ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag nobody uses just gives null here; Unity throws a UnityException when the tag
            // is not defined in the Tag Manager.
            return Runtime.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject root = Runtime.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.transformInternal.parentInternal == null && g.name == parts[0]);
                if (root == null)
                {
                    return null;
                }
                Transform found = root.transform.Find(parts[1]);
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return Runtime.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        internal override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            Runtime.Unregister(this);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
