/*
 * Wraps the crash-report agent. SetBuglyConfig stores the app id, and Init starts the agent only
 * when that id is non-empty. RecordException reports nothing until Init has done so.
 */
using Bugly;

namespace ThirdInnerSdk
{
	public class BuglyManager
	{
		private static readonly BuglyManager _inst = new BuglyManager();
		private string _appId;
		private bool _hasInitComplete = false;

		public BuglyManager () {
			
		}
		
		public static BuglyManager inst
		{
			get
			{
				return _inst;
			}
		}

		public void Init()
		{
			if (string.IsNullOrEmpty(_appId))
				return;
			_hasInitComplete = true;
			BuglyAgent.InitWithAppId(_appId);
		}

		public void OnActive()
		{
		}

		public void SetBuglyConfig(string appId)
		{
			_appId = appId;
		}

		public void RecordException(string name, string reason, string stackTrace)
		{
			if (!_hasInitComplete)
				return;
			BuglyAgent.ReportException(name, reason, stackTrace);
		}
	}
}
