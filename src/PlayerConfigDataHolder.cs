/*
 * An asset of player tuning values, editable in the inspector and read through PlayerConfig.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
[CreateAssetMenu(fileName = "PlayerConfig", menuName = "Scriptables/Player config", order = 3)]
public class PlayerConfigDataHolder : ScriptableObject {

    [Header("Stats speed (per second)")]
    public float HealthRestoreSpeed = 5f;
    public float EnergyRestoreSpeed = 5;
    public float RunDecreaseEnergySpeed = 4;
    [Space]
    [Header("Stats per point")]
    public int HealthPerPoint = 10;
    public int EnergyPerPoint = 10;
    public int AttackPerPoint = 10;
    [Header("Other")]
    [Space]
    public int MaxEnergy = 100;
    public float StealthAttackAngle = 40;
    public int ManaDecreasePerHit = 7;
    public float RestoreStatsDelay = 5f;
    [Space]
    [Header("Home Elements")]
    public int MasterCheeAttackInc = 5;
}
