// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): placements ready a frame after Initialize; a shown ad finishes on the next frame.
using System;
using SdkStandIns;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public class Advertisement
	{
		static bool _ready;

		public static void Initialize(string gameId)
		{
			SdkLoop.Later(1, () => _ready = true);
		}

		public static bool IsReady(string placementId)
		{
			return _ready;
		}

		// The player watches the ad to its end.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			SdkLoop.Later(1, () => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}
