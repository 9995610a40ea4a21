using UnityEngine;

namespace Velnotia.SimEngine
{
    /// <summary>
    /// Tunable stats of an animal: combat values, reach, senses, speeds and the rewards it gives.
    /// StatUpdater overwrites some of them from the remote table.
    /// </summary>
    public class Stats : MonoBehaviour
    {
        [Header("Combat")]
        public int attack = 10;
        public int maxHealth = 100;
        public int critPercents = 5;
        public float hitDistance = 3f;
        public float hitAngle = 60f;

        [Header("Senses")]
        public float senseDistance = 15f;

        [Header("Speeds (per second)")]
        public float walkSpeed = 2f;
        public float runSpeed = 6f;
        public float turnSpeed = 120f;

        [Header("Rewards")]
        public int rewardXp = 10;
        public int rewardMana = 10;
        public int rewardHealth = 10;
    }
}
