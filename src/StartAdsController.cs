/*
 * Two seconds after the scene starts, shows an interstitial unless the player paid real money. The
 * first game load shows none and only clears its flag, so ads begin on later loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Velnotia;
public class StartAdsController : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        if (RpgData.IsBuyForRealMoney) yield break;
        if (!RpgData.IsFirstTimeLoadedGame)
        {
            // Stops quietly when no AdsController exists or no interstitial is loaded.
            if (AdsController.Instance == null || !AdsController.Instance.IsInterstitialAdsAvailable())
            {
                yield break;
            }

            AdsController.Instance.ShowInterstitial();
        }
        else
        {
            RpgData.IsFirstTimeLoadedGame = false;
        }
    }
}
