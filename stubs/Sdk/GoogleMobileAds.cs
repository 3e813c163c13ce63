// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): ads load a frame after LoadAd; shown full-screen ads close, a rewarded video with its reward.
using System;
using SdkStandIns;

namespace GoogleMobileAds.Api
{
	public class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static int FullWidth = -1;
		public AdSize(int width, int height) { }
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	// What every ad format shares: the load/open/close events and the load on a later frame.
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		internal bool loaded, destroyed;

		internal void Load()
		{
			loaded = false;
			SdkLoop.Later(1, () => { if (destroyed) return; loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
		}

		// Full screen: opens on the next frame and is closed by the player the frame after.
		internal void ShowFullScreen(Action onStarted, Action onEnded)
		{
			if (!loaded || destroyed) return;
			loaded = false;
			SdkLoop.Later(1, () => { OnAdOpening?.Invoke(this, EventArgs.Empty); onStarted?.Invoke(); });
			SdkLoop.Later(2, () => { onEnded?.Invoke(); OnAdClosed?.Invoke(this, EventArgs.Empty); });
		}

		public void Destroy() { destroyed = true; loaded = false; }
	}

	public class BannerView : AdBase
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public BannerView(string adUnitId, AdSize adSize, int x, int y) { }
		public void LoadAd(AdRequest request) { Load(); }
		public void Show() { }
		public void Hide() { }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { Load(); }
		public void Show() { ShowFullScreen(null, null); }
	}

	public class RewardBasedVideoAd : AdBase
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId) { destroyed = false; Load(); }

		// The video is watched to its end: Started, then Rewarded before Closed.
		public void Show()
		{
			ShowFullScreen(() => OnAdStarted?.Invoke(this, EventArgs.Empty),
				() => OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 }));
		}
	}
}
