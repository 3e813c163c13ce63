/*
 * Wraps the AppsFlyer tracker. SetAppsFlyerConfig stores the keys, and Init starts tracking only
 * when both keys are non-empty. SendAnalyticsEvent forwards events only after that, optionally
 * filtered by the check callback.
 */
using System;
using System.Collections.Generic;
using AppsFlyer;
using ThirdSdk;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class AppsFlyerManager
	{
		private static readonly AppsFlyerManager _inst = new AppsFlyerManager();
		private string _devKey;
		private string _appId;
		private bool _hasInitComplete = false;
		private CheckSendAnalyticsEventCallback _checkCallback;

		public AppsFlyerManager () {
			
		}
		
		public static AppsFlyerManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init(GameObject rootObj)
		{
			if (string.IsNullOrEmpty(_devKey) || string.IsNullOrEmpty(_appId))
				return;
			_hasInitComplete = true;
			AppsFlyerTracker.Init(_devKey, _appId);
			AppsFlyerTracker.StartTracking();
		}

		public void OnActive()
		{
		}

		public void SetAppsFlyerConfig(string appsFlyerKey, string appId)
		{
			_devKey = appsFlyerKey;
			_appId = appId;
		}

		public void SetAppsFlyerCheckEventCallback(CheckSendAnalyticsEventCallback callback)
		{
			_checkCallback = callback;
		}

		public void SendAnalyticsEvent(string eventName, IDictionary<string, System.Object> dicParam)
		{
			if (!_hasInitComplete)
				return;
			// A null check callback lets every event through; a callback that returns false drops
			// the event.
			if (_checkCallback != null && !_checkCallback(eventName))
				return;
			// The tracker takes string values, so each value becomes its ToString text and null
			// becomes an empty string; for example, 3 becomes "3".
			Dictionary<string, string> _dicTemp = new Dictionary<string, string>();
			if (dicParam != null)
			{
				foreach (var item in dicParam)
					_dicTemp.Add(item.Key, item.Value == null ? String.Empty : item.Value.ToString());
			}
			AppsFlyerTracker.TrackEvent(eventName, _dicTemp);
		}
	}
}
