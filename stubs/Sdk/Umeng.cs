// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): every event and level start/finish is kept in Analytics.events.
using System.Collections.Generic;

namespace Umeng
{
	public class Analytics
	{
		public static string appKey, channelId;
		// Name and parameters of each event; levels as "StartLevel"/"FinishLevel" with {"level": name}.
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Analytics.appKey = appKey;
			Analytics.channelId = channelId;
		}

		public static void Event(string eventId)
		{
			Event(eventId, null);
		}

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventId, attributes));
		}
	}

	public class GA : Analytics
	{
		public static void StartLevel(string level)
		{
			Event("StartLevel", new Dictionary<string, string> { { "level", level } });
		}

		public static void FinishLevel(string level)
		{
			Event("FinishLevel", new Dictionary<string, string> { { "level", level } });
		}
	}
}
