// Stand-in for Fabric Crashlytics (crash reports): recorded exceptions are kept for tests.
using System.Collections.Generic;

namespace Fabric
{
	public static class Crashlytics
	{
		// "name: reason" of each record.
		public static readonly List<string> reports = new List<string>();

		public static void RecordCustomException(string name, string reason, string stackTrace) { reports.Add(name + ": " + reason); }
	}
}
