/*
 * Serializable purchase definitions: each IAPItem pairs a key with a reward amount, a Unity
 * Purchasing ProductType and extra integer arguments. ConfigDataHolder is the asset that
 * GameConfig reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
namespace Velnotia.Config.IAP {
	[System.Serializable]
	public class KeyValue {
		public IAPArgsKeys Key;
		public int Value;
	}
    
	[System.Serializable]
	public class IAPItem {
		public IAPKeys Sku;
		public int Reward;
		public ProductType ProductType;
		[Tooltip("Additional args for non-consumable")]
		public List<KeyValue> args;
	}
}

[System.Serializable]
[CreateAssetMenu(fileName = "GameConfig", menuName = "Scriptables/Game config", order = 3)]
public class ConfigDataHolder : ScriptableObject {
	[Header("Build data")]
	public string AppleGameId;
	public string MoreAppsUrl;
	public string CrossPromoUrl;

	[Header("Game data")]
	public int minDlcLevel;
    
	[Header("IAP")]
	[Space(10)]
	public List<Velnotia.Config.IAP.IAPItem> IAPItems;
}
