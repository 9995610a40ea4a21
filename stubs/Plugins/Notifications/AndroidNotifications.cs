// Stand-in for the Android local-notifications plug-in's Velnotia.Notifications.AndroidNotifications: named
// notifications and scheduling them on the device. On a device the named notifications come from the
// plug-in's settings, which are not here: every name has one, its id fixed by the order names are first
// asked for (from 1), its title the name, its body empty. Scheduling shows nothing; the notification is
// recorded in StandIn.NotificationsHost.Scheduled.
using System.Collections.Generic;
using StandIn;

namespace Velnotia.Notifications
{
    public static class AndroidNotifications
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static NotificationBuilder GetNotificationBuilderByName(string name)
        {
            int id;
            if (!_ids.TryGetValue(name, out id))
            {
                id = _ids.Count + 1;
                _ids.Add(name, id);
            }

            return new NotificationBuilder(id, name, string.Empty);
        }

        public static void scheduleNotification(Notification notification)
        {
            NotificationsHost.Scheduled.Add(notification);
        }
    }
}
