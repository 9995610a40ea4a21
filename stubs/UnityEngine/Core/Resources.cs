// Stand-in for UnityEngine.Resources: loads assets from JSON files. Resources.Load("Config/PlayerConfig")
// reads <folder of the running assembly>/Resources/Config/PlayerConfig.json (src/Resources copied to the
// build output). A loaded asset is kept and the same object returned by later loads.
//
// Asset file format:
//   - A ScriptableObject (or other engine object) asset names its type and gives its serialized fields:
//       { "$type": "PlayerConfigDataHolder", "maxHealth": 100, "items": [ { ... } ], "mode": 1 }
//     "$type" is a type name (short or full) found in all loaded assets; without it the type asked for
//     (Load<T>, Load(path, type)) is used. Fields follow JsonUtility's rules: public and [SerializeField]
//     fields (base classes too), nested [Serializable] classes, arrays, List<T>, enums as numbers or names.
//   - A field holding an engine object:
//       Sprite, Material, AudioClip, Texture(2D), Mesh ... : a blank placeholder with a name, written as
//         "name" or { "name": "name" } (missing art is a blank placeholder);
//       a ScriptableObject: an inline asset { "$type": ..., fields } or "Path/Of/Another/Asset";
//       a GameObject, or a component type (then that component of it): a prefab placeholder (below), or
//         "Path/Of/Prefab/Asset".
//   - A prefab placeholder (also a whole asset file, then "$type": "GameObject" or just "components"):
//       { "name": "DamageLabel", "tag": "Untagged", "layer": 0, "active": true,
//         "position": {"x":0,"y":0,"z":0}, "scale": {"x":1,"y":1,"z":1},
//         "components": [ "TextMeshPro", { "type": "SphereCollider", "isTrigger": true, "radius": 1.5 } ],
//         "children": [ { "name": "Child", "components": [ ... ] } ] }
//     It is a detached GameObject that is not in the scene (no Awake/Start, found by nothing); components
//     get the given field or property values; Instantiate makes a live copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            string key = path.Replace('\\', '/').Trim('/');
            if (!loaded.TryGetValue(key, out asset) || !asset)
            {
                string file = Path.Combine(Root, key + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = ReadAsset(JsonMapper.Parse(File.ReadAllText(file)) as JsonObject, systemTypeInstance);
                if (asset == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(asset.name))
                {
                    asset.name = Path.GetFileName(key);
                }
                loaded[key] = asset;
            }
            return AsType(asset, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return new Object[0];
            }
            List<Object> result = new List<Object>();
            foreach (string file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
                Object asset = Load(relative.Substring(0, relative.Length - 5), systemTypeInstance);
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        private static Object AsType(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        // ---- reading assets ----

        private static bool IsPrefab(JsonObject obj)
        {
            string typeName = TypeName(obj);
            return typeName == "GameObject" || (typeName == null && (obj.ContainsKey("components") || obj.ContainsKey("children")));
        }

        private static string TypeName(JsonObject obj)
        {
            JsonNode t;
            return obj.TryGetPropertyValue("$type", out t) && t != null ? t.GetValue<string>() : null;
        }

        private static Object ReadAsset(JsonObject obj, Type wanted)
        {
            if (obj == null)
            {
                return null;
            }
            if (IsPrefab(obj) || wanted == typeof(GameObject) || typeof(Component).IsAssignableFrom(wanted))
            {
                return BuildPrefab(obj);
            }
            string typeName = TypeName(obj);
            Type type = typeName != null ? TypeFinder.Find(typeName) : wanted;
            if (type == null)
            {
                throw new InvalidDataException("Resources: unknown asset type '" + typeName + "'");
            }
            if (type.IsAbstract || type == typeof(Object))
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            JsonNode n;
            if (obj.TryGetPropertyValue("name", out n) && n is JsonValue && JsonMapper.SerializedFields(type).All(f => f.Name != "name"))
            {
                asset.name = n.GetValue<string>();
            }
            JsonMapper.ReadInto(asset, obj, true);
            if (asset is ScriptableObject)
            {
                Messages.Send(asset, "Awake", null);
                Messages.Send(asset, "OnEnable", null);
            }
            return asset;
        }

        // A field value naming an engine object (see the format at the top).
        internal static Object ReadReference(Type type, JsonNode node)
        {
            string text = node is JsonValue && node.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? node.GetValue<string>() : null;
            JsonObject obj = node as JsonObject;
            bool isPrefabType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (isPrefabType || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (text != null)
                {
                    Object loadedAsset = Load(text, type);
                    if (loadedAsset != null || !isPrefabType)
                    {
                        return loadedAsset;
                    }
                    obj = new JsonObject { ["name"] = text };
                }
                if (obj == null)
                {
                    return null;
                }
                if (isPrefabType)
                {
                    GameObject prefab = BuildPrefab(obj);
                    if (type == typeof(GameObject))
                    {
                        return prefab;
                    }
                    return prefab.GetComponent(type) ?? prefab.AddComponent(type);
                }
                return ReadAsset(obj, type);
            }
            // A blank placeholder (Sprite, Material, AudioClip, Texture ...) with a name.
            Type concrete = type;
            if (obj != null && TypeName(obj) != null)
            {
                concrete = TypeFinder.Find(TypeName(obj)) ?? type;
            }
            if (concrete.IsAbstract && concrete == typeof(Texture))
            {
                concrete = typeof(Texture2D);
            }
            if (text == null && obj == null)
            {
                return null;
            }
            Object placeholder = CreatePlaceholder(concrete);
            if (obj != null)
            {
                JsonMapper.ReadInto(placeholder, obj, true);
                JsonNode n;
                text = obj.TryGetPropertyValue("name", out n) && n != null ? n.GetValue<string>() : "";
            }
            placeholder.name = text;
            return placeholder;
        }

        // A blank object of the type: its parameterless constructor, else its shortest one with blank arguments.
        private static Object CreatePlaceholder(Type type)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(all, null, Type.EmptyTypes, null) != null)
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            ConstructorInfo ctor = type.GetConstructors(all).OrderBy(c => c.GetParameters().Length).First();
            object[] args = ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            return (Object)ctor.Invoke(args);
        }

        // ---- prefab placeholders ----

        internal static GameObject BuildPrefab(JsonObject obj)
        {
            bool wasBuilding = Runtime.BuildingAsset;
            Runtime.BuildingAsset = true;
            try
            {
                return BuildGameObject(obj);
            }
            finally
            {
                Runtime.BuildingAsset = wasBuilding;
            }
        }

        private static GameObject BuildGameObject(JsonObject obj)
        {
            JsonNode n;
            GameObject go = new GameObject(obj.TryGetPropertyValue("name", out n) && n != null ? n.GetValue<string>() : "GameObject");
            if (obj.TryGetPropertyValue("tag", out n) && n != null)
            {
                go.tag = n.GetValue<string>();
            }
            if (obj.TryGetPropertyValue("layer", out n) && n != null)
            {
                JsonElement e = n.GetValue<JsonElement>();
                go.layer = e.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(e.GetString()) : e.GetInt32();
            }
            if (obj.TryGetPropertyValue("active", out n) && n != null)
            {
                go.activeSelfInternal = n.GetValue<bool>();
            }
            if (obj.TryGetPropertyValue("position", out n))
            {
                go.transform.localPosition = (Vector3)JsonMapper.Read(typeof(Vector3), n, Vector3.zero, true);
            }
            if (obj.TryGetPropertyValue("rotation", out n))
            {
                go.transform.localEulerAngles = (Vector3)JsonMapper.Read(typeof(Vector3), n, Vector3.zero, true);
            }
            if (obj.TryGetPropertyValue("scale", out n))
            {
                go.transform.localScale = (Vector3)JsonMapper.Read(typeof(Vector3), n, Vector3.one, true);
            }
            JsonArray components = obj.TryGetPropertyValue("components", out n) ? n as JsonArray : null;
            if (components != null)
            {
                foreach (JsonNode c in components)
                {
                    JsonObject spec = c as JsonObject;
                    string typeName = spec != null ? spec["type"].GetValue<string>() : c.GetValue<string>();
                    Type type = TypeFinder.Find(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        throw new InvalidDataException("Resources: unknown component type '" + typeName + "'");
                    }
                    Component component = go.GetComponent(type);
                    if (component == null || component.GetType() != type)
                    {
                        component = go.AddComponent(type);
                    }
                    if (spec != null)
                    {
                        SetMembers(component, spec);
                    }
                }
            }
            JsonArray children = obj.TryGetPropertyValue("children", out n) ? n as JsonArray : null;
            if (children != null)
            {
                foreach (JsonNode child in children)
                {
                    GameObject childGo = BuildGameObject((JsonObject)child);
                    childGo.transformInternal.parentInternal = go.transformInternal;
                    go.transformInternal.children.Add(childGo.transformInternal);
                }
            }
            return go;
        }

        // A component's values in a prefab: its serialized fields, or public settable properties by name.
        private static void SetMembers(Component component, JsonObject spec)
        {
            JsonMapper.ReadInto(component, spec, true);
            Type type = component.GetType();
            foreach (KeyValuePair<string, JsonNode> pair in spec)
            {
                if (pair.Key == "type" || JsonMapper.SerializedFields(type).Any(f => f.Name == pair.Key))
                {
                    continue;
                }
                PropertyInfo p = type.GetProperty(pair.Key, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(component, JsonMapper.Read(p.PropertyType, pair.Value, p.CanRead ? p.GetValue(component) : null, true));
                }
                else
                {
                    throw new InvalidDataException("Resources: " + type.Name + " has no member '" + pair.Key + "'");
                }
            }
        }
    }
}
