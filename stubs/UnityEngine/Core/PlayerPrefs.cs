// Stand-in for UnityEngine.PlayerPrefs: a key-value store in memory (int, float, string), read at first use
// from PlayerPrefs.json in Application.persistentDataPath and written there by Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    Load();
                }
                return values;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static void Load()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }
            JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
            if (root == null)
            {
                return;
            }
            ReadSection(root, "ints", n => n.GetValue<int>());
            ReadSection(root, "floats", n => n.GetValue<float>());
            ReadSection(root, "strings", n => n.GetValue<string>());
        }

        private static void ReadSection(JsonObject root, string section, System.Func<JsonNode, object> read)
        {
            JsonObject obj = root[section] as JsonObject;
            if (obj == null)
            {
                return;
            }
            foreach (KeyValuePair<string, JsonNode> pair in obj)
            {
                values[pair.Key] = read(pair.Value);
            }
        }

        public static void Save()
        {
            JsonObject ints = new JsonObject();
            JsonObject floats = new JsonObject();
            JsonObject strings = new JsonObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                if (pair.Value is int)
                {
                    ints[pair.Key] = (int)pair.Value;
                }
                else if (pair.Value is float)
                {
                    floats[pair.Key] = (float)pair.Value;
                }
                else
                {
                    strings[pair.Key] = (string)pair.Value;
                }
            }
            JsonObject root = new JsonObject { ["ints"] = ints, ["floats"] = floats, ["strings"] = strings };
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        // Forgets what is in memory; the next use reads the saved file again (as at the next start).
        internal static void Unload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
