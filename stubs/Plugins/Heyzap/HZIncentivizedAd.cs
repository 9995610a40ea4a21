// Stand-in for the Heyzap ads SDK's Heyzap.HZIncentivizedAd: rewarded videos. Availability and the video's
// outcome come from StandIn.AdsHost, which records each call. The display listener hears, at once:
// Fetch -> "available" or "fetch_failed"; Show -> "show", then "incentivized_result_complete" or
// "incentivized_result_incomplete", then "hide"; Show with nothing available -> "failed".
using StandIn;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private const string DEFAULT_TAG = "default";

        private static AdDisplayListener _listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _listener = listener;
        }

        public static void Fetch()
        {
            AdsHost.Calls.Add("HZIncentivizedAd.Fetch");
            Notify(AdsHost.RewardedAvailable ? "available" : "fetch_failed");
        }

        public static bool IsAvailable()
        {
            return AdsHost.RewardedAvailable;
        }

        public static void Show()
        {
            AdsHost.Calls.Add("HZIncentivizedAd.Show");

            if (!AdsHost.RewardedAvailable)
            {
                Notify("failed");
                return;
            }

            Notify("show");
            Notify(AdsHost.RewardedCompletes ? "incentivized_result_complete" : "incentivized_result_incomplete");
            Notify("hide");
        }

        private static void Notify(string state)
        {
            if (_listener != null)
            {
                _listener(state, DEFAULT_TAG);
            }
        }
    }
}
