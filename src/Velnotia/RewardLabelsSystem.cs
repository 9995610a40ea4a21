/*
 * Spawns floating coloured TextMeshPro labels above a game object. Show builds red health, blue
 * energy and green xp texts, each amount multiplied by RpgData.MultyplierCoinsAndExperience. It
 * stacks them using the shared _count, which resets to 0 and rises by one per label, lifting each
 * label by 0.35. SpawnLabel places a single label at the base height and returns it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia
{
    public static class RewardLabelsSystem
    {
        private const string ENERGY = " energy";
        private const string HELTH = " health";
        private const string EXPERIENCE = " xp";

        private static readonly Color HealthLabelColor = new Color(1, 0f, 0f);
        private static readonly Color EnergyLabelColor = new Color(0f, 0f, 1f);
        private static readonly Color XPLabelColor = new Color(0f, 1f, 0f);
        
        private static int _count = 0;


        public static void Show(GameObject target, int statsRewardEnergy, int statsRewardHealth, int statsRewardXp)
        {
            _count = 0;
            var healthLabel = "+" + statsRewardHealth * RpgData.MultyplierCoinsAndExperience + HELTH;
            var energyLabel = "+" + statsRewardEnergy * RpgData.MultyplierCoinsAndExperience + ENERGY;
            var xpLabel = "+" + statsRewardXp * RpgData.MultyplierCoinsAndExperience + EXPERIENCE;
           
            _SpawnLabel(target, HealthLabelColor, healthLabel);
            _SpawnLabel(target, EnergyLabelColor, energyLabel);
            _SpawnLabel(target, XPLabelColor, xpLabel);
        }
        
        private static void _SpawnLabel(GameObject o, Color c, string text)
        {
            var go = RpgUtils.SpawnTMProLabelOverObject(o, PrefabManager.StatsLabel);
            var tmp = go.GetComponent<TMPro.TextMeshPro>();
            tmp.color = c;
            tmp.text = text;
            go.transform.position = o.transform.position + GetOffset();
            _count++;
        }
        
        public static GameObject SpawnLabel(GameObject o, Color c, string text)
        {
            var go = RpgUtils.SpawnTMProLabelOverObject(o, PrefabManager.StatsLabel);
            var tmp = go.GetComponent<TMPro.TextMeshPro>();
            tmp.color = c;
            tmp.text = text;
            var offset = GetOffset();
            // Overriding y keeps single labels at the base height, ignoring any stack count.
            offset.y = 1.1f;
            go.transform.position = o.transform.position + offset;
            return go;
        }
        
        
        /// <summary>
        /// The x shift is random in -0.5 to 0.5, and y is 1.1 plus 0.35 per label already placed,
        /// so Show's labels sit at 1.1, 1.45 and 1.8.
        /// </summary>
        private static Vector3 GetOffset()
        {
            var offset = new Vector3(GetRandomVal(), _count * 0.35f, 0);
            offset.y = offset.y + 1.1f;
            return offset;
        }

        private static float GetRandomVal()
        {
            return Random.Range(-0.5f, 0.5f);
        }
    }
}
