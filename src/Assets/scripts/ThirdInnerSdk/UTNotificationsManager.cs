/*
 * Bridges the UTNotifications plugin to the game through a singleton. The private constructor
 * subscribes to the plugin Manager's click, receive and registration-id events. Clicks and
 * received batches are forwarded to ThirdEvent as UTNotifyData. Init initializes the plugin using
 * the two public flags and can then clear everything, so those flags must be set before Init runs.
 * The scheduling methods reorder their arguments into the plugin's parameter order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThirdInnerSdk;
using ThirdSdk;
using UTNotifications;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class UTNotificationsManager
	{
		private static readonly UTNotificationsManager _inst = new UTNotificationsManager();
		/// <summary>
		/// Both flags are read only inside Init. Changing them afterwards has no effect until Init
		/// is called again.
		/// </summary>
		public bool WillHandleReceivedNotifications = true;
		public bool CleanAllWhileInit = true;
		
		/// <summary>
		/// Only the static readonly _inst calls this constructor, so the plugin events are
		/// subscribed exactly once, when the class is first used.
		/// </summary>
		private UTNotificationsManager()
		{
			Manager.Instance.OnNotificationClicked += OnNotificationClicked;
			Manager.Instance.OnNotificationsReceived += OnNotificationsReceived;
			Manager.Instance.OnSendRegistrationId += OnSendRegistrationId;
		}
		
		public static UTNotificationsManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
			UTNotifications.Manager.Instance.Initialize(WillHandleReceivedNotifications);
			if (CleanAllWhileInit)
			{
				CleanAll();
			}
		}
		
		public void OnActive()
		{
			
		}

		/// <summary>
		/// The id moves from first place to after the text, and the profile and badge defaults of
		/// null and -1 are passed to the plugin as given.
		/// </summary>
		public void ScheduleNotification(int id, DateTime triggerDateTime, string title, string text,
			IDictionary<string, string> userData, string notificationProfile = null, int badgeNumber = -1)
		{
			UTNotifications.Manager.Instance.ScheduleNotification(
				triggerDateTime, title, text, id, userData, notificationProfile, badgeNumber);
		}

		public void ScheduleNotification(int id, int triggerInSeconds, string title, string text,
			IDictionary<string, string> userData, string notificationProfile = null, int badgeNumber = -1)
		{
			UTNotifications.Manager.Instance.ScheduleNotification(
				triggerInSeconds, title, text, id, userData, notificationProfile, badgeNumber);
		}
		
		public void ScheduleNotificationRepeating(int id, DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, 
			IDictionary<string, string> userData, string notificationProfile = null, int badgeNumber = -1)
		{
			UTNotifications.Manager.Instance.ScheduleNotificationRepeating(
				firstTriggerDateTime, intervalSeconds, title, text, id, userData, notificationProfile, badgeNumber);
		}

		/// <summary>
		/// A repeating schedule whose interval is TimeUtils.DaysToSeconds(1). Otherwise it is the
		/// same as ScheduleNotificationRepeating.
		/// </summary>
		public void ScheduleNotificationRepeatingByDay(int id, DateTime firstTriggerDateTime,string title, string text, 
			IDictionary<string, string> userData, string notificationProfile = null, int badgeNumber = -1)
		{
			UTNotifications.Manager.Instance.ScheduleNotificationRepeating(
				firstTriggerDateTime, TimeUtils.DaysToSeconds(1), title, text, id, userData, notificationProfile, badgeNumber);
		}

		public void CancelNotification (int id)
		{
			UTNotifications.Manager.Instance.CancelNotification(id);
		}
		
		public bool NotificationsAllowed()
		{
			return UTNotifications.Manager.Instance.NotificationsAllowed();
		}
		
		private void OnNotificationClicked(ReceivedNotification notification)
		{
			ThirdEvent.inst.SendEvent(THIRD_EVENT_TYPE.TET_NOTIFICATIONS_CLICK, 
				new UTNotifyData(notification.id, notification.userData));
		}
		
		/// <summary>
		/// The whole batch is sent as one TET_NOTIFICATIONS_MESSAGE event carrying a list, rather
		/// than one event per notification. An empty batch still sends an event, with an empty
		/// list.
		/// </summary>
		private void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
		{
			List<UTNotifyData> _list = new List<UTNotifyData>();
			foreach (var item in receivedNotifications)
			{
			   _list.Add(new UTNotifyData(item.id, item.userData));
			} 
			ThirdEvent.inst.SendEvent(THIRD_EVENT_TYPE.TET_NOTIFICATIONS_MESSAGE, _list);
		}

		private void OnSendRegistrationId(string providerName, string registrationId)
		{
		}
		
		/// <summary>
		/// The coroutine runs on the plugin's Manager object. Cancellation therefore happens at the
		/// end of the current frame, not during this call.
		/// </summary>
		public void CleanAll()
		{
			UTNotifications.Manager.Instance.StartCoroutine(CleanNotifications());
		}

		private IEnumerator CleanNotifications()
		{
			yield return new WaitForEndOfFrame();
			CancelAll();
		}

		/// <summary>
		/// Cancels every scheduled notification and resets the app badge to 0.
		/// </summary>
		private void CancelAll()
		{
			UTNotifications.Manager.Instance.CancelAllNotifications();
			UTNotifications.Manager.Instance.SetBadge(0);
		}
	}
}
