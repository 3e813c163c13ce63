// Stand-in for AppsFlyer (attribution analytics): tracked events are kept for tests.
using System.Collections.Generic;

namespace AppsFlyer
{
	public static class AppsFlyerTracker
	{
		public static string devKey, appId;
		public static bool started;
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void Init(string key, string id)
		{
			devKey = key;
			appId = id;
		}

		public static void StartTracking() { started = true; }

		public static void TrackEvent(string name, Dictionary<string, string> values)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, values));
		}
	}
}
