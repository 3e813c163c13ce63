// Stand-in for the UTNotifications plugin: scheduled local notifications are kept in Manager.scheduled and, as the device keeps them between runs, in the data folder; the host taps one with Manager.Click.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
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
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		public static readonly List<ReceivedNotification> scheduled = Load();
		static string FilePath => Path.Combine(Application.persistentDataPath, "notifications.json");
		// the tapped notification, handed to the game once the plugin is initialized
		static ReceivedNotification _clicked;
		static bool _initialized;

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

		public bool Initialize(bool willHandleReceivedNotifications)
		{
			_initialized = true;
			RaiseClicked();
			return true;
		}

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
			Save();
		}

		static List<ReceivedNotification> Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<List<ReceivedNotification>>(File.ReadAllText(FilePath), json) : new List<ReceivedNotification>();
		}

		static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(scheduled, json));
		}

		// The host: the user taps the scheduled notification with this id (before the game starts: the game opens from it); false when there is none.
		public static bool Click(int id)
		{
			_clicked = scheduled.Find(x => x.id == id);
			if (_clicked == null) return false;
			if (_initialized) RaiseClicked();
			return true;
		}

		static void RaiseClicked()
		{
			ReceivedNotification n = _clicked;
			_clicked = null;
			if (n != null) Instance.OnNotificationClicked?.Invoke(n);
		}

		public void CancelNotification(int id) { scheduled.RemoveAll(n => n.id == id); Save(); }

		public void CancelAllNotifications() { scheduled.Clear(); Save(); }

		public void SetBadge(int badgeNumber) { }
	}
}
