// Stand-in for Firebase (auth, remote config, analytics, realtime database): an anonymous user, the config defaults it was given, events kept for tests.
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
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();
		public static readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();
		public static string currentScreen;

		public static void LogEvent(string name, IDictionary<string, object> parameters)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, object>>(name,
				parameters == null ? null : new Dictionary<string, object>(parameters)));
		}

		public static void SetUserProperty(string name, string value) { userProperties[name] = value; }

		public static void SetCurrentScreen(string screenName, string screenClass) { currentScreen = screenName; }
	}

	// The realtime database: one record per path.
	public static class FirebaseDatabase
	{
		static readonly Dictionary<string, Dictionary<string, object>> _records = new Dictionary<string, Dictionary<string, object>>();

		public static void Save(string path, IDictionary<string, object> data, bool deleteBeforeSave)
		{
			Dictionary<string, object> record;
			if (deleteBeforeSave || !_records.TryGetValue(path, out record))
				_records[path] = record = new Dictionary<string, object>();
			foreach (var item in data)
				record[item.Key] = item.Value;
		}

		public static Dictionary<string, object> Load(string path)
		{
			Dictionary<string, object> record;
			return _records.TryGetValue(path, out record) ? new Dictionary<string, object>(record) : null;
		}
	}
}
