// Stand-in for UnityEngine.JsonUtility: JSON by Unity's serialization rules (see StandIn.JsonMapper).
using System;
using System.Text.Json.Nodes;
using StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type == typeof(string) || type.IsArray || type.IsEnum)
            {
                return "{}";
            }
            return JsonMapper.Write(obj, prettyPrint);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonObject obj = JsonMapper.Parse(json) as JsonObject;
            if (obj == null)
            {
                throw new ArgumentException("JSON parse error: the document root must be an object.");
            }
            JsonMapper.ReadInto(objectToOverwrite, obj, false);
        }
    }
}
