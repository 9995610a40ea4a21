// Stand-in for the Heyzap ads SDK's Heyzap.HZInterstitialAd: interstitial ads. Availability comes from
// StandIn.AdsHost, which records each call. The display listener hears, at once: Fetch -> "available" or
// "fetch_failed"; Show -> "show", then "hide"; Show with nothing available -> "failed".
using StandIn;

namespace Heyzap
{
    public static class HZInterstitialAd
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
            AdsHost.Calls.Add("HZInterstitialAd.Fetch");
            Notify(AdsHost.InterstitialAvailable ? "available" : "fetch_failed");
        }

        public static bool IsAvailable()
        {
            return AdsHost.InterstitialAvailable;
        }

        public static void Show()
        {
            AdsHost.Calls.Add("HZInterstitialAd.Show");

            if (!AdsHost.InterstitialAvailable)
            {
                Notify("failed");
                return;
            }

            Notify("show");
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
