/*
 * Wraps Firebase auth, database, remote config and analytics behind one availability flag that
 * Init sets. Remote-config defaults are kept in a local dictionary. Before Init, that dictionary
 * answers HasRemoteConfig and GetRemoteConfigValue directly; at Init and on every later change it
 * is pushed as the Firebase defaults. Init also signs in anonymously, and user data is saved under
 * a path built from the database url, the root name and the signed-in user id.
 */
using System;
using System.Collections.Generic;
using Firebase;
using UnityEngine;

namespace ThirdInnerSdk
{
	public class FirebaseSDK
	{
		private static readonly FirebaseSDK _inst = new FirebaseSDK();
		private bool _isAvaliable = false;
		private string _dataUrl;
		private string _rootName;
		private Dictionary<string, object> _dictDefaultCfg = new Dictionary<string, object>();

		public FirebaseSDK () {
			
		}
		
		public static FirebaseSDK inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
			if (_isAvaliable)
				return;
			// A second Init returns at the check above, so the defaults are pushed and anonymous
			// sign-in runs only once.
			_isAvaliable = true;
			FirebaseRemoteConfig.SetDefaults(_dictDefaultCfg);
			LoginAnonymous();
		}

		public void OnActive()
		{
		}

		public bool IsFirebaseAvaliable()
		{
			return _isAvaliable;
		}

		public void SetDataBaseUrl(string dataUrl, string rootName)
		{
			_dataUrl = dataUrl;
			_rootName = rootName;
		}

		private string UserDataPath()
		{
			// Example: url "U", root "users" and user id "abc" give "U/users/abc".
			return string.Format("{0}/{1}/{2}", _dataUrl, _rootName, GetUserId());
		}

		public void SaveUserData(IDictionary<string, System.Object> upData, bool deleteBeforeSave)
		{
			// Saving is skipped when no user is signed in, so the path never ends in an empty id.
			if (!HasLoggedin())
				return;
			FirebaseDatabase.Save(UserDataPath(), upData, deleteBeforeSave);
		}

		public void GetUserData()
		{
		}

		public bool HasLoggedin()
		{
			return FirebaseAuth.CurrentUser != null;
		}

		public string GetDisplayName()
		{
			return HasLoggedin() ? FirebaseAuth.CurrentUser.DisplayName : string.Empty;
		}

		public string GetUserId()
		{
			return HasLoggedin() ? FirebaseAuth.CurrentUser.UserId : string.Empty;
		}

		public string GetUserToken()
		{
			return HasLoggedin() ? FirebaseAuth.CurrentUser.Token : string.Empty;
		}

		public void LoginWithGoogle(string webClientId)
		{
			Debug.Log("FirebaseSDK LoginWithGoogle: no google account, stay " + GetUserId());
		}

		public void LoginAnonymous()
		{
			FirebaseAuth.SignInAnonymously();
		}

		public void SignOut(bool force)
		{
			FirebaseAuth.SignOut();
		}

		public void SetRemoteConfig(Dictionary<string, object> dictCfg)
		{
			// The dictionary is copied, so later changes to the caller's dictionary do not alter
			// the stored defaults.
			_dictDefaultCfg = new Dictionary<string, object>(dictCfg);
			if (_isAvaliable)
				FirebaseRemoteConfig.SetDefaults(_dictDefaultCfg);
		}

		public void AddRemoteConfig(string key, System.Object value)
		{
			_dictDefaultCfg[key] = value;
			if (_isAvaliable)
				FirebaseRemoteConfig.SetDefaults(_dictDefaultCfg);
		}

		public void FetchRemoteConfig()
		{
			if (!_isAvaliable)
				return;
			FirebaseRemoteConfig.Fetch(null);
		}

		public bool HasRemoteConfig(string key)
		{
			return _isAvaliable ? FirebaseRemoteConfig.HasKey(key) : _dictDefaultCfg.ContainsKey(key);
		}

		public T GetRemoteConfigValue<T>(string key)
		{
			object value;
			if (_isAvaliable)
				value = FirebaseRemoteConfig.GetValue(key);
			else
				_dictDefaultCfg.TryGetValue(key, out value);
			// A missing key gives default(T), for example 0 for int.
			if (value == null)
				return default(T);
			if (value is T)
				return (T)value;
			// A value of another type is converted, so a stored long 5 read as int gives 5; a
			// value that cannot be converted makes ChangeType throw.
			return (T)Convert.ChangeType(value, typeof(T));
		}

		public void SetUserProperty(string name, string property)
		{
			if (!_isAvaliable)
				return;
			FirebaseAnalytics.SetUserProperty(name, property);
		}

		public void SendAnalyticsEvent(string eventName, IDictionary<string, System.Object> dicParam)
		{
			if (!_isAvaliable)
				return;
			FirebaseAnalytics.LogEvent(eventName, dicParam);
		}

		public void SetAnalyticsCurrentScreen(string screenName, string screenClass)
		{
			if (!_isAvaliable)
				return;
			FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
		}
	}
}
