/*
 * Static access to game-wide settings (build values, minimum DLC level and purchase items) from
 * the ConfigDataHolder asset that the static constructor loads from Resources/Config/GameConfig.
 * Init only forces that load.
 */
using System.Collections.Generic;
using Velnotia.Config.IAP;
using UnityEngine;

namespace Velnotia.Config {
    public static class GameConfig {
        private static ConfigDataHolder _data;

        static GameConfig() {
            _data = (ConfigDataHolder)Resources.Load("Config/GameConfig");
            if (_data == null)
                UnityLogger.Log.Err("Can't load game config");
        }

        public static void Init() {
            
        }

        public static int MinDlcLevel {
            get { return _data.minDlcLevel; }
        }

        public static string MoreAppsUrl {
            get { return _data.MoreAppsUrl; }
        }

        public static string CrossPromoUrl {
            get { return _data.CrossPromoUrl; }
        }
        
        public static string AppleGameId {
            get { return _data.AppleGameId; }
        }

        public static List<IAPItem> IAPItems { get { return _data.IAPItems; } }

        public static IAPItem GetIAPItem(IAPKeys key) {
            // Returns the first item whose Sku equals key, or null if none does; throws if the
            // asset failed to load.
            return _data.IAPItems.Find(s => s.Sku == key);
        }
    }
}
