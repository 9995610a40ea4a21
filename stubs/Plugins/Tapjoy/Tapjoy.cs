// Stand-in for the Tapjoy Unity SDK's TapjoyUnity.Tapjoy: the analytics session and its events. Nothing is
// sent anywhere; StandIn.AnalyticsHost holds the connection state, the user level and every tracked event.
using StandIn;

namespace TapjoyUnity
{
    public sealed class Tapjoy
    {
        private Tapjoy()
        {
        }

        public static bool IsConnected
        {
            get { return AnalyticsHost.Connected; }
        }

        public static void Connect()
        {
            AnalyticsHost.Connected = true;
            AnalyticsHost.ConnectCount++;
        }

        public static void SetUserLevel(int userLevel)
        {
            AnalyticsHost.UserLevel = userLevel;
        }

        public static void TrackEvent(string category, string name, long value)
        {
            TrackEvent(category, name, null, null, value);
        }

        public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
        {
            AnalyticsHost.Events.Add(new TrackedEvent(category, name, parameter1, parameter2, value));
        }
    }
}
