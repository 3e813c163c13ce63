// Stand-in for AppsFlyer (attribution analytics): events go nowhere.
using System.Collections.Generic;

namespace AppsFlyer
{
	public static class AppsFlyerTracker
	{
		public static void Init(string key, string id) { }

		public static void StartTracking() { }

		public static void TrackEvent(string name, Dictionary<string, string> values) { }
	}
}
