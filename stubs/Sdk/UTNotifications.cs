// Stand-in for the UTNotifications plugin: scheduled local notifications are kept in Manager.scheduled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public int id;
		public string title, text, notificationProfile;
		public IDictionary<string, string> userData;
		public int badgeNumber;
		public DateTime triggerDateTime;
		public int intervalSeconds;
	}

	public class Manager : MonoBehaviour
	{
		public static readonly List<ReceivedNotification> scheduled = new List<ReceivedNotification>();

		static Manager _inst;
		public static Manager Instance
		{
			get
			{
				if (_inst == null)
				{
					GameObject go = new GameObject("UTNotificationsManager");
					DontDestroyOnLoad(go);
					_inst = go.AddComponent<Manager>();
				}
				return _inst;
			}
		}

		public event Action<ReceivedNotification> OnNotificationClicked;
		public event Action<IList<ReceivedNotification>> OnNotificationsReceived;
		public event Action<string, string> OnSendRegistrationId;

		public bool Initialize(bool willHandleReceivedNotifications) { return true; }

		public bool NotificationsAllowed() { return true; }

		public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
		{
			Add(id, triggerDateTime, 0, title, text, userData, notificationProfile, badgeNumber);
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
		{
			Add(id, DateTime.Now.AddSeconds(triggerInSeconds), 0, title, text, userData, notificationProfile, badgeNumber);
		}

		public void ScheduleNotificationRepeating(DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
		{
			Add(id, firstTriggerDateTime, intervalSeconds, title, text, userData, notificationProfile, badgeNumber);
		}

		// A notification scheduled again under the same id replaces the earlier one.
		static void Add(int id, DateTime time, int interval, string title, string text, IDictionary<string, string> userData, string profile, int badgeNumber)
		{
			scheduled.RemoveAll(n => n.id == id);
			scheduled.Add(new ReceivedNotification { id = id, triggerDateTime = time, intervalSeconds = interval, title = title, text = text, userData = userData, notificationProfile = profile, badgeNumber = badgeNumber });
		}

		public void CancelNotification(int id) { scheduled.RemoveAll(n => n.id == id); }

		public void CancelAllNotifications() { scheduled.Clear(); }

		public void SetBadge(int badgeNumber) { }
	}
}
