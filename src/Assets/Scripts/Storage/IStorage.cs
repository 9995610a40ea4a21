/*
 * Declares typed get and set pairs keyed by string. Each getter except GetObject takes a fallback
 * value for a missing key; GetLong's fallback has no default, so callers must always pass one.
 */
namespace Assets.Scripts.Storage {
    /// <summary>
    /// A key-value backend for LocalStorage; PlayerPrefsStorage is the one in use.
    /// </summary>
    public interface IStorage {
        int GetInt(string key, int defaultValue = 0);

        void SetInt(string key, int value);

        string GetString(string key, string defaultValue = "");

        void SetString(string key, string value);

        float GetFloat(string key, float defaultValue = 0f);

        void SetFloat(string key, float value);

        bool GetBool(string key, bool defaultValue = false);

        void SetBool(string key, bool value);

        T GetObject<T>(string key);

        void SetObject<T>(string key, T obj);

        long GetLong(string key, long defaultvalue);

        void SetLong(string key, long value);
    }
}
