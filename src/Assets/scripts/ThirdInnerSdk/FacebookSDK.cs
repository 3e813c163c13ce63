/*
 * Thin wrapper over FacebookService. Init initializes the service and logs app activation once,
 * OnActive logs activation again only once the service is initialized, and analytics events are
 * dropped until then. Login, Share and Invite call the service directly.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class FacebookSDK
	{
		private static readonly FacebookSDK _inst = new FacebookSDK();

		public FacebookSDK () {
			
		}
		
		public static FacebookSDK inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
			if (FacebookService.IsInitialized)
				return;
			FacebookService.Init();
			FacebookService.ActivateApp();
		}

		public void OnActive()
		{
			if (FacebookService.IsInitialized)
				FacebookService.ActivateApp();
		}

		public void Login()
		{
			// A false result from LogIn is only logged; nothing else changes.
			if (!FacebookService.LogIn())
				Debug.Log("FacebookSDK Login cancelled");
		}

		public void SendAnalyticsEvent(string eventName, IDictionary<string, System.Object> dicParam)
		{
			if (!FacebookService.IsInitialized)
				return;
			FacebookService.LogAppEvent(eventName, dicParam);
		}

		public void Share(string contentURL, string contentTitle, string contentDescription, string photoURL)
		{
			FacebookService.ShareLink(contentURL, contentTitle, contentDescription, photoURL);
		}

		public void Invite(string message)
		{
			FacebookService.AppRequest(message);
		}
	}
}
