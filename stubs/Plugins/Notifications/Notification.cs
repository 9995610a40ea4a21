// Stand-in for the Android local-notifications plug-in's Velnotia.Notifications.Notification: a built
// notification, ready to schedule. It holds what its builder was given.
namespace Velnotia.Notifications
{
    public class Notification
    {
        internal Notification(int id, string title, string body, string largeIcon)
        {
            Id = id;
            Title = title;
            Body = body;
            LargeIcon = largeIcon;
        }

        public int Id { get; private set; }

        public string Title { get; private set; }

        public string Body { get; private set; }

        public string LargeIcon { get; private set; }
    }
}
