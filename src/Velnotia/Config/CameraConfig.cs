/*
 * Static access to per-layer cull distances from a CameraConfigDataHolder asset loaded from
 * Resources/Config/CameraConfig; Init only forces the load, and after a failed load LayerSettings
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velnotia.Config {
    public static class CameraConfig {
        private static CameraConfigDataHolder _data;

        static CameraConfig() {
            _data = (CameraConfigDataHolder)Resources.Load("Config/CameraConfig");
            if (_data == null)
                UnityLogger.Log.Err("Can't load camera config");
        }

        public static void Init() {            
        }

        public static List<LayerCullDistance> LayerSettings {
            get { return _data.LayerSettings; }
        }
    }
}
