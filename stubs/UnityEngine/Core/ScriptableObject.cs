// Stand-in for UnityEngine.ScriptableObject: a data asset object (Resources loads them from JSON).
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Send(so, "Awake", null);
            Messages.Send(so, "OnEnable", null);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            return CreateInstance(TypeFinder.Find(className));
        }
    }
}
