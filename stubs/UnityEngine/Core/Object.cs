// Stand-in for UnityEngine.Object: base of every engine object. A destroyed object compares equal to null
// and is false as a bool; Instantiate clones (a GameObject with its hierarchy), Destroy, DontDestroyOnLoad,
// FindObjectOfType(s).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Instance IDs here count up from 1, while Unity gives objects created at run time
        /// negative IDs, so code should not rely on their sign.
        /// </summary>
        private static int nextInstanceId = 1;

        private readonly int instanceId;
        private string objectName = "";
        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public string name
        {
            get { return NameGet(); }
            set { NameSet(value); }
        }

        internal virtual string NameGet()
        {
            return objectName;
        }

        internal virtual void NameSet(string value)
        {
            objectName = value;
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            Runtime.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                Runtime.DestroyNow(obj);
            }
        }

        /// <summary>
        /// The flag is ignored here; in Unity, destroying an asset is refused unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        // Called once when the object is really destroyed (components and GameObjects override).
        internal virtual void OnDestroyInternal()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.scene = SceneManagement.SceneManager.DontDestroyOnLoadSceneName;
            }
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return Runtime.FindObjects(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Runtime.FindObjects(type).ToArray();
        }
    }
}
