// Test hook of the ads stand-in (Heyzap: HeyzapAds, HZIncentivizedAd, HZInterstitialAd). Only example/ and
// tests/ use it. It records every call the game makes ("HeyzapAds.Start", "HZIncentivizedAd.Fetch",
// "HZIncentivizedAd.Show", "HZInterstitialAd.Fetch", "HZInterstitialAd.Show") and holds what the ad network
// would answer: whether each kind of ad is available and whether a shown rewarded video is watched to the end.
// Defaults: both kinds available, rewarded videos complete. A completed video pays nothing by itself; the
// game's own listener pays.
using System.Collections.Generic;

namespace StandIn
{
    public static class AdsHost
    {
        public static string PublisherId;

        public static bool RewardedAvailable = true;

        public static bool InterstitialAvailable = true;

        /// <summary>
        /// True: a shown rewarded video reports "incentivized_result_complete"; false: "incentivized_result_incomplete".
        /// </summary>
        public static bool RewardedCompletes = true;

        public static readonly List<string> Calls = new List<string>();

        public static void Reset()
        {
            PublisherId = null;
            RewardedAvailable = true;
            InterstitialAvailable = true;
            RewardedCompletes = true;
            Calls.Clear();
        }
    }
}
