// Stand-in for the Facebook SDK (app events, login, share, invite): nothing leaves the device; what it was given is kept for tests.
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookService
	{
		public static bool IsInitialized { get; private set; }
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();
		// Shared links and invite messages.
		public static readonly List<string> shares = new List<string>();
		public static readonly List<string> invites = new List<string>();

		public static void Init() { IsInitialized = true; }

		public static void ActivateApp() { }

		public static void LogAppEvent(string name, IDictionary<string, object> parameters)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, object>>(name,
				parameters == null ? null : new Dictionary<string, object>(parameters)));
		}

		// No Facebook account on this device: the login is cancelled.
		public static bool LogIn() { return false; }

		public static void ShareLink(string contentURL, string title, string description, string photoURL) { shares.Add(contentURL); }

		public static void AppRequest(string message) { invites.Add(message); }
	}
}
