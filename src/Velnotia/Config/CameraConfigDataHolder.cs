/*
 * A serializable pair of a layer and a distance, and the asset holding the list of them that
 * CameraConfig loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia.Config {
    [System.Serializable]
    public class LayerCullDistance {
        public SingleLayer Layer;
        public float Distance;
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "CameraConfig", menuName = "Scriptables/Camera config", order = 3)]
public class CameraConfigDataHolder : ScriptableObject {
    public List<Velnotia.Config.LayerCullDistance> LayerSettings;
}
