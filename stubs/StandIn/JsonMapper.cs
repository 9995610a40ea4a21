// Engine stand-in internals (no Unity name): reads and writes objects as JSON by Unity's serialization rules
// (System.Text.Json underneath): public fields and [SerializeField] private fields (base classes too, not
// [NonSerialized], not readonly), nested [Serializable] classes and structs, Unity's structs (Vector3,
// Color ...), arrays and List<T>, enums (written as numbers, read from numbers or names); no properties,
// no dictionaries. In asset mode (Resources) references to engine objects are placeholders and prefabs;
// in JsonUtility mode they are written as {"instanceID": n} and read as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class JsonMapper
    {
        private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object) || t == typeof(ValueType);
        }

        // The serialized fields of a type, base class fields first.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
            {
                return list;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType, true))
                    {
                        list.Add(f);
                    }
                }
            }
            fieldCache[type] = list;
            return list;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || typeof(Object).IsAssignableFrom(type))
            {
                return type != typeof(IntPtr) && type != typeof(UIntPtr);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return allowCollection && IsSerializable(element, false);
            }
            if (type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return type.IsSerializable || (type.IsValueType && type.Assembly == typeof(Object).Assembly);
        }

        // ---- reading ----

        internal static JsonNode Parse(string json)
        {
            return JsonNode.Parse(json, null, ParseOptions);
        }

        internal static void ReadInto(object target, JsonObject obj, bool assetMode)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonNode node;
                if (obj.TryGetPropertyValue(f.Name, out node))
                {
                    f.SetValue(target, Read(f.FieldType, node, f.GetValue(target), assetMode));
                }
            }
        }

        internal static object Read(Type type, JsonNode node, object existing, bool assetMode)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return node is JsonValue ? ValueText(node) : node.ToJsonString();
            }
            if (type == typeof(bool))
            {
                JsonElement e = node.GetValue<JsonElement>();
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0) || (e.ValueKind == JsonValueKind.String && bool.Parse(e.GetString()));
            }
            if (type.IsEnum)
            {
                JsonElement e = node.GetValue<JsonElement>();
                if (e.ValueKind == JsonValueKind.String)
                {
                    long n;
                    return long.TryParse(e.GetString(), out n) ? Enum.ToObject(type, n) : Enum.Parse(type, e.GetString(), true);
                }
                return Enum.ToObject(type, (long)e.GetDouble());
            }
            if (type.IsPrimitive)
            {
                JsonElement e = node.GetValue<JsonElement>();
                if (type == typeof(char))
                {
                    return e.ValueKind == JsonValueKind.String ? e.GetString()[0] : (char)e.GetInt32();
                }
                double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return assetMode ? Resources.ReadReference(type, node) : null;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                JsonArray array = node as JsonArray;
                if (array == null)
                {
                    return existing;
                }
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonNode item in array)
                {
                    items.Add(Read(element, item, null, assetMode));
                }
                if (type.IsArray)
                {
                    Array result = Array.CreateInstance(element, items.Count);
                    items.CopyTo(result, 0);
                    return result;
                }
                return items;
            }
            JsonObject obj = node as JsonObject;
            if (obj == null)
            {
                return existing;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            ReadInto(target, obj, assetMode);
            return target;
        }

        private static string ValueText(JsonNode node)
        {
            JsonElement e = node.GetValue<JsonElement>();
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        }

        // ---- writing ----

        internal static string Write(object obj, bool pretty)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Indented = pretty, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj);
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float))
            {
                writer.WriteNumberValue((float)value);
            }
            else if (type == typeof(double))
            {
                writer.WriteNumberValue((double)value);
            }
            else if (type == typeof(char))
            {
                writer.WriteNumberValue((char)value);
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", Object.IsAlive((Object)value) ? ((Object)value).GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (ElementType(type) != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, ElementType(type), item);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value ?? Activator.CreateInstance(type, true));
            }
        }
    }
}
