/*
 * Forwards custom exceptions straight to Crashlytics, with no initialization check or
 * configuration step of its own.
 */
using Fabric;

namespace ThirdInnerSdk
{
	public class FabricManager
	{
		private static readonly FabricManager _inst = new FabricManager();

		public FabricManager () {
			
		}
		
		public static FabricManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void RecordException(string name, string reason, string stackTrace)
		{
			Crashlytics.RecordCustomException(name, reason, stackTrace);
		}
	}
}
