// Stand-in for the Android local-notifications plug-in's Velnotia.Notifications.NotificationBuilder: the
// fluent builder of a Notification.
namespace Velnotia.Notifications
{
    public class NotificationBuilder
    {
        private readonly int _id;
        private readonly string _title;
        private readonly string _body;
        private string _largeIcon;

        public NotificationBuilder(int id, string title, string body)
        {
            _id = id;
            _title = title;
            _body = body;
        }

        public NotificationBuilder setLargeIcon(string iconName)
        {
            _largeIcon = iconName;
            return this;
        }

        public Notification build()
        {
            return new Notification(_id, _title, _body, _largeIcon);
        }
    }
}
