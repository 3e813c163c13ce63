// Stand-in for Firebase (auth, remote config, analytics, realtime database): an anonymous user and the config defaults it was given; events and saved data go nowhere.
using System;
using System.Collections.Generic;

namespace Firebase
{
	public class FirebaseUser
	{
		public string UserId;
		public string DisplayName = string.Empty;
		public string Token;
		public bool IsAnonymous;
	}

	public static class FirebaseAuth
	{
		public static FirebaseUser CurrentUser { get; private set; }

		// the device keeps its anonymous user (id and token) across launches, in the data folder
		static string SavedUserPath => System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "firebase_user");

		public static FirebaseUser SignInAnonymously()
		{
			if (CurrentUser == null)
			{
				string[] saved = System.IO.File.Exists(SavedUserPath) ? System.IO.File.ReadAllText(SavedUserPath).Split(' ') : null;
				CurrentUser = new FirebaseUser { UserId = saved != null ? saved[0] : Guid.NewGuid().ToString("N"), Token = saved != null ? saved[1] : Guid.NewGuid().ToString("N"), IsAnonymous = true };
				System.IO.File.WriteAllText(SavedUserPath, CurrentUser.UserId + " " + CurrentUser.Token);
			}
			return CurrentUser;
		}

		public static void SignOut() { CurrentUser = null; System.IO.File.Delete(SavedUserPath); }
	}

	// No server: a fetch activates nothing, the values are the defaults.
	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			foreach (var item in defaults)
				_values[item.Key] = item.Value;
		}

		public static void Fetch(Action<bool> onFetched)
		{
			if (onFetched != null) onFetched(false);
		}

		public static bool HasKey(string key) { return _values.ContainsKey(key); }

		public static object GetValue(string key)
		{
			object value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
	}

	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, IDictionary<string, object> parameters) { }

		public static void SetUserProperty(string name, string value) { }

		public static void SetCurrentScreen(string screenName, string screenClass) { }
	}

	// The realtime database: nothing reads the user's data back, so nothing is kept.
	public static class FirebaseDatabase
	{
		public static void Save(string path, IDictionary<string, object> data, bool deleteBeforeSave) { }
	}
}
