// Test hook of the device-notification stand-in (Velnotia.Notifications.AndroidNotifications). Only example/
// and tests/ use it: every notification scheduled, in order.
using System.Collections.Generic;
using Velnotia.Notifications;

namespace StandIn
{
    public static class NotificationsHost
    {
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void Reset()
        {
            Scheduled.Clear();
        }
    }
}
