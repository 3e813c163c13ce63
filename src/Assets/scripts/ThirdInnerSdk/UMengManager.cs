/*
 * Wraps Umeng analytics behind a singleton. SetUMengConfig stores the app key and channel, and it
 * must be called before Init. Init starts Umeng only when both values are non-empty, then raises
 * TET_UMENG_INIT_COMPLETE through ThirdEvent. Every analytics call is dropped silently while
 * _hasInitComplete is false.
 */
using System;
using System.Collections.Generic;
using ThirdSdk;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class UMengManager
	{
		private string _appKey;
		private string _channelId;
		private static readonly UMengManager _inst = new UMengManager();
		private bool _hasInitComplete = false;

		public UMengManager () {
			
		}
		
		public static UMengManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
			// If either value is null or empty, Init returns without starting Umeng. The manager
			// stays uninitialized, and later analytics calls do nothing.
			if (string.IsNullOrEmpty(_appKey) || string.IsNullOrEmpty(_channelId))
				return;
			_hasInitComplete = true;
			Umeng.Analytics.StartWithAppKeyAndChannelId(_appKey, _channelId);
			ThirdEvent.inst.SendEvent(THIRD_EVENT_TYPE.TET_UMENG_INIT_COMPLETE);
		}

		public void OnActive()
		{
		}

		public void SetUMengConfig(string appKey, string channelId)
		{
			_appKey = appKey;
			_channelId = channelId;
		}

		public void SendAnalyticsEvent(string eventName, IDictionary<string, System.Object> dicParam)
		{
			if (!_hasInitComplete)
				return;
			if (dicParam != null)
			{
				// Umeng receives string values here, so each value is converted with ToString and
				// a null becomes String.Empty. For example, {"level": 3, "mode": null} becomes
				// {"level": "3", "mode": ""}.
				Dictionary<string, string> _dicTemp = new Dictionary<string, string>();
				foreach (var item in dicParam)
				{
					if (item.Value == null)
						_dicTemp.Add(item.Key, String.Empty);
					else
						_dicTemp.Add(item.Key, item.Value.ToString());
				}
				Umeng.Analytics.Event(eventName, _dicTemp);
			}
			else
				Umeng.Analytics.Event(eventName);
		}
		
		public void StartAnalyticsLevel(string level)
		{
			if (!_hasInitComplete)
				return;
			Umeng.GA.StartLevel(level);
		}
		
		public void FinishAnalyticsLevel(string level)
		{
			if (!_hasInitComplete) 
				return;
			Umeng.GA.FinishLevel(level);
		}
	}
}
