/*
 * On Start, asks the AdsController singleton to show an interstitial ad, and logs an error instead
 * when no controller exists.
 */
using UnityEngine;

namespace Velnotia {
    public class ShowAdsOnStart : MonoBehaviour {

        private static UnityLogger.ILog Log = UnityLogger.LogManager.GetLogger("ShowAdsOnStart");
        
        void Start() {
            if (AdsController.Instance != null) {
                AdsController.Instance.ShowInterstitial();
            }
            else {
                Log.Err("No ads controller");
            }
        }
    }
}
