/*
 * An IStorage built on Unity PlayerPrefs. Types PlayerPrefs lacks are encoded: bools as int 1 or
 * 0, longs as decimal strings and objects as JsonUtility JSON strings.
 */
using System;
using Assets.Scripts.Storage;
using UnityEngine;

public class PlayerPrefsStorage : IStorage {
    private static UnityLogger.ILog Log = UnityLogger.LogManager.GetLogger("PlayerPrefsStorage");

    public int GetInt(string key, int defaultValue = 0) {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    public string GetString(string key, string defaultValue = "") {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetString(string key, string value) {
        PlayerPrefs.SetString(key, value);            
    }

    public float GetFloat(string key, float defaultValue = 0f) {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void SetFloat(string key, float value) {
        PlayerPrefs.SetFloat(key, value);
    }

    public bool GetBool(string key, bool defaultValue = false) {
        // The HasKey check makes a missing key return defaultValue; a stored int reads true only
        // when it is exactly 1, so 2 reads false.
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    public void SetBool(string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public T GetObject<T>(string key) {
        // A missing key gives default(T), such as null for a class; any exception while reading
        // the JSON is logged and also gives default(T).
        if (!PlayerPrefs.HasKey(key))
            return default(T);
        try {
            var json = PlayerPrefs.GetString(key);
            return JsonUtility.FromJson<T>(json);
        } catch (Exception e) {
            Log.Err(e.Message);
            return default(T);
        }
    }

    public void SetObject<T>(string key, T obj) {
        var json = JsonUtility.ToJson(obj);
        // Stored as a plain string, so GetString with the same key returns the raw JSON.
        PlayerPrefs.SetString(key, json);
    }

    public long GetLong(string key, long defaultvalue) {
        if (!PlayerPrefs.HasKey(key))
            return defaultvalue;
        // Stored as text because PlayerPrefs has no long type; "1234567890123" reads back exactly,
        // but a non-numeric string under this key makes long.Parse throw FormatException.
        return long.Parse(PlayerPrefs.GetString(key));
    }

    public void SetLong(string key, long value) {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
