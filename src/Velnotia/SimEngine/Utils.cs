using UnityEngine;

namespace Velnotia.SimEngine
{
    public static class Utils
    {
        /// <summary>
        /// Casts a ray straight down from the given point; on a hit, point is set to where it met
        /// the ground.
        /// </summary>
        public static bool GetTerrainPoint(Vector3 from, ref Vector3 point)
        {
            RaycastHit hit;
            if (Physics.Raycast(from, Vector3.down, out hit))
            {
                point = hit.point;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the object across scene loads; only a root object can be kept, so it is detached
        /// first.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject go)
        {
            go.transform.SetParent(null);
            Object.DontDestroyOnLoad(go);
        }
    }
}
