// Stand-in for the Heyzap ads SDK's Heyzap.HeyzapAds: starting the SDK with the publisher id. Recorded in
// StandIn.AdsHost.
using StandIn;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisher_id, int options)
        {
            AdsHost.PublisherId = publisher_id;
            AdsHost.Calls.Add("HeyzapAds.Start");
        }
    }
}
