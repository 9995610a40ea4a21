/*
 * Wraps Heyzap interstitial and rewarded-video ads in one persistent instance. Awake starts the
 * SDK, registers both display listeners and prefetches a rewarded video. ShowAdsAndReward records
 * the reward kind in _rewardType, and the rewarded listener later reads it to grant coins or meat
 * or to report failure. Completion, an incomplete view and an unavailable video each trigger a new
 * Fetch, so another video can load.
 */
using System;
using UnityEngine;
using Velnotia;
using Heyzap;

namespace Velnotia
{
	public class AdsController : MonoBehaviour
	{
        const string ADS_KEY = "YOUR_HEYZAP_PUBLISHER_ID";
        const string VIDEO_FAILED_KEY = "VideoResultFailKey";
        const string VIDEO_COINS_SUCCESS_KEY = "VideoCoinsResultSuccessKey";
        const string VIDEO_MEAT_SUCCESS_KEY = "VideoMeatResultSuccessKey";

        int timesOpenedStatsWindow = 0;

        /// <summary>
        /// Shared between the show calls and the asynchronous listener; holds the reward kind from
        /// the most recent ShowAdsAndReward or ShowRewardedVideo call.
        /// </summary>
        Reward _rewardType;
        
        public enum Reward
        {
           COINS,
           MEAT,
           NONE
        }
		
		//Handler that is calling when interstitial is available
		public Action OnInterstitialLoaded;
		public Action OnRewardedVideoLoaded;

	    public static AdsController Instance;
	    
	    void Awake()
	    {
			// A second copy destroys its own GameObject and returns before starting the SDK or
			// registering listeners, so only the first instance owns them.
			if (Instance != null && Instance != this)
			{
				Destroy(this.gameObject);
				return;
			}

			Instance = this;

			HeyzapAds.Start(ADS_KEY, 0);

			HZIncentivizedAd.AdDisplayListener listener = delegate( string adState, string adTag ){
				if ( adState.Equals("incentivized_result_complete") ) {
                    EndRewardVideo(_rewardType);
				}
				// An incomplete view grants nothing; it shows the failure notice for the pending
				// reward kind and fetches a fresh video.
				if ( adState.Equals("incentivized_result_incomplete") ) {
                    InfoAboutReceiveMoney.Instance.ShowNotification(_rewardType, VIDEO_FAILED_KEY);
                    HZIncentivizedAd.Fetch();
				}
			};

			// Only the "available" state is acted on, and a null OnInterstitialLoaded is skipped.
			HZInterstitialAd.AdDisplayListener interstitialAdDisplayListener = delegate (string adState, string adTag) {
				if (adState.Equals ("available"))
				{
					if(OnInterstitialLoaded != null) OnInterstitialLoaded();
				}
			};
			HZInterstitialAd.SetDisplayListener (interstitialAdDisplayListener);

			HZIncentivizedAd.SetDisplayListener( listener );

			SimEngine.Utils.DontDestroyOnLoad(this.gameObject);

			HZIncentivizedAd.Fetch();
	    }
        
        public bool IsVideoAdsAvailable()
        {
            return HZIncentivizedAd.IsAvailable();
        }
        
	    public void FetchRewarded()
	    {
	        HZIncentivizedAd.Fetch();
	    }
        
	    public void ShowVideoAds()
	    {
	        if (HZIncentivizedAd.IsAvailable())
	        {
	            HZIncentivizedAd.Show();
	        }
	    }



        public void ShowAdsAndReward(Reward rewardType = Reward.COINS)
        {
            _rewardType = rewardType;

            // With no video loaded, the player sees the same failure notice as for an incomplete
            // view, and a fetch starts for the next attempt.
            if (IsVideoAdsAvailable())
            {
                ShowVideoAds();
            }
            else
            {
                InfoAboutReceiveMoney.Instance.ShowNotification(rewardType, VIDEO_FAILED_KEY);
                HZIncentivizedAd.Fetch();
            }
        }

        public void ShowRewardedVideo()
        {
            // NONE makes the completion listener grant nothing, though EndRewardVideo still
            // fetches a new video.
            _rewardType = Reward.NONE;
            ShowVideoAds();
            // we don't provide any reward here
        }

        void EndRewardVideo(Reward reward)
        {
            // COINS adds 100 coins and MEAT adds 2 meat, each with its own success notice; NONE
            // matches neither branch.
            if (reward == Reward.COINS)
            {
                RpgData.AddCoins(100);
                InfoAboutReceiveMoney.Instance.ShowNotification(reward, VIDEO_COINS_SUCCESS_KEY);

            }
            if (reward == Reward.MEAT)
            {
                RpgData.AddMeat(2);
                InfoAboutReceiveMoney.Instance.ShowNotification(reward, VIDEO_MEAT_SUCCESS_KEY);
            }
            HZIncentivizedAd.Fetch();
        }
		
		// Interstitial part of the script
	    public bool IsInterstitialAdsAvailable()
	    {
	        return HZInterstitialAd.IsAvailable();
	    }
        
	    public void FetchInterstitial()
	    {
	        HZInterstitialAd.Fetch();
	    }
        
	    public void ShowInterstitial()
	    {
	       // Shows without checking availability; StartAdsController calls
	       // IsInterstitialAdsAvailable first.
	       HZInterstitialAd.Show();
	    }
	}
}
