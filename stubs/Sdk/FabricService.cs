// Stand-in for Fabric Crashlytics (crash reports): records go nowhere.
namespace Fabric
{
	public static class Crashlytics
	{
		public static void RecordCustomException(string name, string reason, string stackTrace) { }
	}
}
