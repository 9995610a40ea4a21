// Test hook of the analytics stand-in (TapjoyUnity.Tapjoy). Only example/ and tests/ use it: the session
// state Connect sets, how often Connect was called, the last user level, and every event tracked, in order.
using System.Collections.Generic;

namespace StandIn
{
    public static class AnalyticsHost
    {
        public static bool Connected;

        public static int ConnectCount;

        /// <summary>
        /// -1 until the game sets a level.
        /// </summary>
        public static int UserLevel = -1;

        public static readonly List<TrackedEvent> Events = new List<TrackedEvent>();

        public static void Reset()
        {
            Connected = false;
            ConnectCount = 0;
            UserLevel = -1;
            Events.Clear();
        }
    }
}
