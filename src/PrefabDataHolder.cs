/*
 * An inspector-assigned set of prefab references that PrefabManager reads.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PrefabList", menuName = "Scriptables/Prefab manager list", order = 3)]
public class PrefabDataHolder : ScriptableObject {
    public GameObject StealthAttackLabel;
    public GameObject DamageLabel;
    public GameObject StatsLabel;
    public GameObject PouncedAttackLabel;
    public GameObject DummySign;
    public GameObject LevelUp;
    public GameObject EatPreyTrigger;
}
