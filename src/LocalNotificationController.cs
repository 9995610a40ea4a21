/*
 * On start, schedules the Android notification named "reminder" with the launcher large icon, if a
 * builder by that name exists.
 */
using UnityEngine;
using Velnotia.Notifications;

public class LocalNotificationController : MonoBehaviour {

	// Use this for initialization
	void Start () {

		NotificationBuilder nb = AndroidNotifications.GetNotificationBuilderByName("reminder");
		if (nb != null)
		{
			nb.setLargeIcon("ic_launcher");
			AndroidNotifications.scheduleNotification(nb.build());
		}

	}

}
