// Stand-in for Bugly (crash reports): reported exceptions are kept for tests.
using System.Collections.Generic;

namespace Bugly
{
	public static class BuglyAgent
	{
		public static string appId;
		// "name: reason" of each report.
		public static readonly List<string> reports = new List<string>();

		public static void InitWithAppId(string id) { appId = id; }

		public static void ReportException(string name, string reason, string stackTrace) { reports.Add(name + ": " + reason); }
	}
}
