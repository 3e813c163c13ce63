/*
 * Provides the game's single facade over the inner SDK managers. ThirdEvent keeps one combined
 * delegate per event type and posts each send through a ThirdEventMainThread, so handlers run
 * through that object's Invoke. ThirdSDK is a singleton that forwards each call to the matching
 * inner manager, and SendAnalyticsEvent fans out to four of them. Order matters here. InitEvent
 * must come before any event is sent, or the events are dropped. SetUMengConfig and
 * SetNotificationInitParams must come before Init or InitSdk, because UMeng and the notification
 * manager read those values only during their own Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThirdInnerSdk;
using UnityEngine;

namespace ThirdSdk
{
	/// <summary>
	/// Its setters are private, so the values can be set only through the constructor.
	/// </summary>
	public class PurchasePriceInfo
	{
		public PurchasePriceInfo(decimal price, string currencyCode, string priceString)
		{
			Price = price;
			CurrencyCode = currencyCode;
			PriceString = priceString;
		}

		public decimal Price { get; private set; }
		public string CurrencyCode { get; private set; }
		public string PriceString { get; private set; }
	}

	public class ThirdEvent
	{

		private static readonly ThirdEvent _inst = new ThirdEvent();
		private ThirdEventMainThread _eventMainThread;

		/// <summary>
		/// Each event type maps to one multicast delegate. AddListener and RemoveListener combine
		/// listeners into it and take them out of it.
		/// </summary>
		private Dictionary<THIRD_EVENT_TYPE, System.Action<object>> _list =
			new Dictionary<THIRD_EVENT_TYPE, System.Action<object>>();

		public ThirdEvent () {
			
		}
		
		public static ThirdEvent inst
		{
			get
			{
				return _inst;
			}
		}
		
		/// <summary>
		/// The first main-thread object wins. Later calls return without replacing it.
		/// </summary>
		public void Init(ThirdEventMainThread mainThread)
		{
			if (_eventMainThread != null)
				return;
			_eventMainThread = mainThread;
		}

		/// <summary>
		/// With no main-thread object set, the event is discarded, not queued. The listener lookup
		/// happens inside the lambda, so it sees the table as it is when the lambda runs, not as it
		/// was when SendEvent was called.
		/// </summary>
		public void SendEvent(THIRD_EVENT_TYPE eventType, object param = null)
		{
			if (_eventMainThread != null)
				_eventMainThread.Invoke(() =>
				{
					if (_list.ContainsKey(eventType))
					{
						var handler = _list[eventType];
						handler(param);
					}
				});
		}

		public void AddListener(THIRD_EVENT_TYPE eventType, System.Action<object> listener)
		{
			// Removing before adding keeps a delegate from being subscribed twice. If handler H is
			// added twice, it still runs once per event.
			if (_list.ContainsKey(eventType))
			{
				_list[eventType] -= listener;
				_list[eventType] += listener;
			}
			else
				_list[eventType] = listener;
		}

		public void RemoveListener(THIRD_EVENT_TYPE eventType, System.Action<object> listener)
		{
			if (!_list.ContainsKey(eventType))
				return;
			_list[eventType] -= listener;
			// Once the last listener is removed, the combined delegate becomes null and the key is
			// deleted. This keeps ContainsKey in SendEvent from finding an empty entry.
			if (_list[eventType] == null)
			{
				_list.Remove(eventType);
			}
		}
	}

	
	public class ThirdSDK
	{
		
		private static readonly ThirdSDK _inst = new ThirdSDK();

		public ThirdSDK () {
			
		}
		
		public static ThirdSDK inst
		{
			get
			{
				return _inst;
			}
		}

		public void InitEvent(ThirdEventMainThread mainThread)
		{
			ThirdEvent.inst.Init(mainThread);
		}
		
		/// <summary>
		/// Starts every inner SDK in this fixed order. UMeng starts only if SetUMengConfig was
		/// called first. The notification manager uses whatever flags SetNotificationInitParams set
		/// beforehand.
		/// </summary>
		public void Init(GameObject rootObj)
		{
			ThirdInnerSdk.FirebaseSDK.inst.Init();
			ThirdInnerSdk.FacebookSDK.inst.Init();
			ThirdInnerSdk.UTNotificationsManager.inst.Init();
			ThirdInnerSdk.PurchaseManager.inst.Init();
			ThirdInnerSdk.UMengManager.inst.Init();
			ThirdInnerSdk.BuglyManager.inst.Init();
			ThirdInnerSdk.AppsFlyerManager.inst.Init(rootObj);
		}

		public void OnActive()
		{
			ThirdInnerSdk.FirebaseSDK.inst.OnActive();
			ThirdInnerSdk.FacebookSDK.inst.OnActive();
			ThirdInnerSdk.UTNotificationsManager.inst.OnActive();
			ThirdInnerSdk.PurchaseManager.inst.OnActive();
			ThirdInnerSdk.UMengManager.inst.OnActive();
			ThirdInnerSdk.BuglyManager.inst.OnActive();
			ThirdInnerSdk.AppsFlyerManager.inst.OnActive();
		}

		/// <summary>
		/// Starts only the named SDK. An enum value with no case here does nothing.
		/// </summary>
		public void InitSdk(THIRD_SDK_TYPE sdkType, GameObject rootObj)
		{
			switch (sdkType)
			{
				case THIRD_SDK_TYPE.TST_FACEBOOK:
					ThirdInnerSdk.FacebookSDK.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_FIREBASE:
					ThirdInnerSdk.FirebaseSDK.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_UTNOTIFICATIONS:
					ThirdInnerSdk.UTNotificationsManager.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_PURCHASE:
					ThirdInnerSdk.PurchaseManager.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_UMENG:
					ThirdInnerSdk.UMengManager.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_BUGLY:
					ThirdInnerSdk.BuglyManager.inst.Init();
					break;
				case THIRD_SDK_TYPE.TST_APPSFLYER:
					ThirdInnerSdk.AppsFlyerManager.inst.Init(rootObj);
					break;
			}
		}

		public void AddListener(THIRD_EVENT_TYPE eventType, System.Action<object> listener)
		{
			ThirdEvent.inst.AddListener(eventType, listener);
		}

		public void RemoveListener(THIRD_EVENT_TYPE eventType, System.Action<object> listener)
		{
			ThirdEvent.inst.RemoveListener(eventType, listener);
		}

		public void SetDataBaseUrl(string dataUrl, string rootName)
		{
			ThirdInnerSdk.FirebaseSDK.inst.SetDataBaseUrl(dataUrl, rootName);
		}

		public void SaveUserData(IDictionary<string, System.Object> upData, bool deleteBeforeSave = false)
		{
			ThirdInnerSdk.FirebaseSDK.inst.SaveUserData(upData, deleteBeforeSave);
		}

		public void GetUserData()
		{
			ThirdInnerSdk.FirebaseSDK.inst.GetUserData();
		}

		public bool HasLoggedin()
		{
			return ThirdInnerSdk.FirebaseSDK.inst.HasLoggedin();
		}

		public string GetDisplayName()
		{
			return ThirdInnerSdk.FirebaseSDK.inst.GetDisplayName();
		}

		public string GetUserId()
		{
			return ThirdInnerSdk.FirebaseSDK.inst.GetUserId();
		}

		public string GetUserToken()
		{
			return ThirdInnerSdk.FirebaseSDK.inst.GetUserToken();
		}

		public void LoginWithGoogle(string webClientId)
		{
			ThirdInnerSdk.FirebaseSDK.inst.LoginWithGoogle(webClientId);
		}

		public void LoginWithFacebook()
		{
			ThirdInnerSdk.FacebookSDK.inst.Login();
		}

		public void LoginWithTwitter()
		{
			
		}

		public void LoginAnonymous()
		{
			ThirdInnerSdk.FirebaseSDK.inst.LoginAnonymous();
		}

		public void SignOut(bool force = false)
		{
			ThirdInnerSdk.FirebaseSDK.inst.SignOut(force);
		}

		public void SetRemoteConfig(Dictionary<string, object> dictCfg)
		{
			ThirdInnerSdk.FirebaseSDK.inst.SetRemoteConfig(dictCfg);
		}

		public void AddRemoteConfig(string key, System.Object value)
		{
			ThirdInnerSdk.FirebaseSDK.inst.AddRemoteConfig(key, value);
		}

		public void FetchRemoteConfig()
		{
			ThirdInnerSdk.FirebaseSDK.inst.FetchRemoteConfig();
		}

		public bool HasRemoteConfig(string key)
		{
			return ThirdInnerSdk.FirebaseSDK.inst.HasRemoteConfig(key);
		}

		public T GetRemoteConfigValue<T>(string key)
		{
			return ThirdInnerSdk.FirebaseSDK.inst.GetRemoteConfigValue<T>(key);
		}

		public void SetUserProperty(string name, string property)
		{
			ThirdInnerSdk.FirebaseSDK.inst.SetUserProperty(name, property);
		}

		/// <summary>
		/// Sends the same event to UMeng, Firebase, AppsFlyer and Facebook in turn. UMeng skips it
		/// if it has not been initialized.
		/// </summary>
		public void SendAnalyticsEvent(string eventName, IDictionary<string, System.Object> dicParam = null)
		{
			ThirdInnerSdk.UMengManager.inst.SendAnalyticsEvent(eventName, dicParam);
			ThirdInnerSdk.FirebaseSDK.inst.SendAnalyticsEvent(eventName, dicParam);
			ThirdInnerSdk.AppsFlyerManager.inst.SendAnalyticsEvent(eventName, dicParam);
			ThirdInnerSdk.FacebookSDK.inst.SendAnalyticsEvent(eventName, dicParam);
		}

		public void SetAnalyticsCurrentScreen(string screenName, string screenClass = "")
		{
			ThirdInnerSdk.FirebaseSDK.inst.SetAnalyticsCurrentScreen(screenName, screenClass);
		}

		public bool IsFirebaseAvaliable()
		{
			return FirebaseSDK.inst.IsFirebaseAvaliable();
		}

		public void Share(string contentURL, string contentTitle = "", string contentDescription = "", string photoURL = "")
		{
			ThirdInnerSdk.FacebookSDK.inst.Share(contentURL, contentTitle, contentDescription, photoURL);
		}

		public void Invite(string message)
		{
			ThirdInnerSdk.FacebookSDK.inst.Invite(message);
		}


		/// <summary>
		/// Forwards the three product-id lists unchanged. The subscription list may be omitted and
		/// stays null.
		/// </summary>
		public void InitUnityPurchase(List<string> lstConsumableProduct, List<string> lstNonConsumableProduct,
			List<string> lstSubscriptionProduct = null)
		{
			ThirdInnerSdk.PurchaseManager.inst.InitUnityPurchase(lstConsumableProduct, lstNonConsumableProduct, lstSubscriptionProduct);
		}

		public void DoIapPurchase(string productId)
		{
			ThirdInnerSdk.PurchaseManager.inst.DoIapPurchase(productId);
		}

		public void Restore()
		{
			ThirdInnerSdk.PurchaseManager.inst.Restore();
		}
		
		public string GetIapPrice(string productId)
		{
			return ThirdInnerSdk.PurchaseManager.inst.GetIapPrice(productId);
		}

		public PurchasePriceInfo GetIapPriceDetailInfo(string productId)
		{
			return ThirdInnerSdk.PurchaseManager.inst.GetIapPriceInfo(productId);
		}

		/// <summary>
		/// The notification profile and badge number are not exposed here, so the inner defaults of
		/// null and -1 always apply.
		/// </summary>
		public void ScheduleNotification(int id, DateTime triggerDateTime, string title, string text,
			IDictionary<string, string> userData = null)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.ScheduleNotification(id, triggerDateTime, title, text, userData);
		}

		public void ScheduleNotification(int id, int triggerInSeconds, string title, string text,
			IDictionary<string, string> userData = null)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.ScheduleNotification(id, triggerInSeconds, title, text, userData);
		}
		
		public void ScheduleNotificationRepeating(int id, DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, 
			IDictionary<string, string> userData = null)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.ScheduleNotificationRepeating(id, firstTriggerDateTime, intervalSeconds, title, text, userData);
		}

		public void ScheduleNotificationRepeatingByDay(int id, DateTime firstTriggerDateTime, string title, string text,
			IDictionary<string, string> userData = null)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.ScheduleNotificationRepeatingByDay(id, firstTriggerDateTime, title, text, userData);
		}

		/// <summary>
		/// The exception is recorded with both Fabric and Bugly.
		/// </summary>
		public void RecordException(string name, string reason, string stackTrace)
		{
			ThirdInnerSdk.FabricManager.inst.RecordException(name, reason, stackTrace);
			ThirdInnerSdk.BuglyManager.inst.RecordException(name, reason, stackTrace);
		}

		/// <summary>
		/// Only stores the values. They take effect on the next UMengManager.Init, through Init or
		/// InitSdk(TST_UMENG).
		/// </summary>
		public void SetUMengConfig(string appKey, string channelId)
		{
			ThirdInnerSdk.UMengManager.inst.SetUMengConfig(appKey, channelId);
		}

		public void StartAnalyticsLevel(string level)
		{
			ThirdInnerSdk.UMengManager.inst.StartAnalyticsLevel(level);
		}
		public void FinishAnalyticsLevel(string level)
		{
			ThirdInnerSdk.UMengManager.inst.FinishAnalyticsLevel(level);
		}

		public void SetBuglyConfig(string appId)
		{
			ThirdInnerSdk.BuglyManager.inst.SetBuglyConfig(appId);
		}

		public void SetAppsFlyerConfig(string appsFlyerKey, string appId)
		{
			ThirdInnerSdk.AppsFlyerManager.inst.SetAppsFlyerConfig(appsFlyerKey, appId);
		}

		public void SetAppsFlyerCheckEventCallback(CheckSendAnalyticsEventCallback callback)
		{
			ThirdInnerSdk.AppsFlyerManager.inst.SetAppsFlyerCheckEventCallback(callback);
		}
		
		/// <summary>
		/// Writes the two flags that UTNotificationsManager.Init reads. Call this before Init or
		/// InitSdk(TST_UTNOTIFICATIONS) so the flags are in place when the plugin starts.
		/// </summary>
		public void SetNotificationInitParams(bool willHandleReceivedNotifications, bool cleanAllWhileInit)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.WillHandleReceivedNotifications = willHandleReceivedNotifications;
			ThirdInnerSdk.UTNotificationsManager.inst.CleanAllWhileInit = cleanAllWhileInit;
		}

		public void CancelNotification(int id)
		{
			ThirdInnerSdk.UTNotificationsManager.inst.CancelNotification(id);
		}

		public string GetCurCountryCode()
		{
			return ThirdInnerSdk.CommonManager.inst.GetCurCountryCode();
		}

		public string GetCurFixedCountryCode()
		{
			return ThirdInnerSdk.CommonManager.inst.GetCurFixedCountryCode();
		}
	}
}
