/*
 * Static access to shared prefabs from a PrefabDataHolder asset loaded from
 * Resources/Config/PrefabList. Init creates and at once destroys five of them.
 */
using UnityEngine;

public static class PrefabManager {
    private static PrefabDataHolder _data;

    static PrefabManager() {
        _data = (PrefabDataHolder) Resources.Load("Config/PrefabList");
        if (_data == null)
            Debug.LogError("Can't load game config");
    }

    public static void Init() {
        CheckPref(StealthAttackLabel);
        CheckPref(DamageLabel);
        CheckPref(StatsLabel);
        CheckPref(LevelUp);
        CheckPref(EatPreyTrigger);
    }

    private static void CheckPref(GameObject pref) {
        // Instantiate throws on a null prefab, so a checked field left unassigned raises an
        // exception during Init; Destroy takes effect at the end of the frame.
        var go = GameObject.Instantiate(pref);
        GameObject.Destroy(go);
    }

    public static GameObject StealthAttackLabel { get { return _data.StealthAttackLabel; } }
    public static GameObject DamageLabel { get { return _data.DamageLabel; } }
    public static GameObject StatsLabel { get { return _data.StatsLabel; } }
    public static GameObject PouncedAttackLabel { get { return _data.PouncedAttackLabel; } }
    public static GameObject DummySign { get { return _data.DummySign; } }
    public static GameObject LevelUp { get { return _data.LevelUp; } }
    public static GameObject EatPreyTrigger { get { return _data.EatPreyTrigger; } }
}
