// Stand-in for the Facebook SDK (app events, login, share, invite): nothing leaves the device.
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookService
	{
		public static bool IsInitialized { get; private set; }

		public static void Init() { IsInitialized = true; }

		public static void ActivateApp() { }

		public static void LogAppEvent(string name, IDictionary<string, object> parameters) { }

		// No Facebook account on this device: the login is cancelled.
		public static bool LogIn() { return false; }

		public static void ShareLink(string contentURL, string title, string description, string photoURL) { }

		public static void AppRequest(string message) { }
	}
}
