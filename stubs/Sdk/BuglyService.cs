// Stand-in for Bugly (crash reports): reports go nowhere.
namespace Bugly
{
	public static class BuglyAgent
	{
		public static void InitWithAppId(string id) { }

		public static void ReportException(string name, string reason, string stackTrace) { }
	}
}
