/*
 * Wraps an AdMob InterstitialAd as a native-interstitial type. It re-raises each SDK event with
 * this wrapper as the sender and forwards load, show and destroy to the underlying ad.
 */
using System;
using GoogleMobileAds.Api;

namespace Ad
{
    /// <summary>
    /// AdMob 原生插屏: 以插屏展示原生广告, isTrap 时整屏可点
    /// </summary>
    public class NativeInterstitialAd
    {
        private InterstitialAd _ad;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public NativeInterstitialAd(string adUnitId)
        {
            _ad = new InterstitialAd(adUnitId);
            // The null check inside each lambda means an event with no subscribers is simply
            // dropped.
            _ad.OnAdLoaded += (sender, args) => { if (OnAdLoaded != null) OnAdLoaded(this, args); };
            _ad.OnAdFailedToLoad += (sender, args) => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, args); };
            _ad.OnAdOpening += (sender, args) => { if (OnAdOpening != null) OnAdOpening(this, args); };
            _ad.OnAdClosed += (sender, args) => { if (OnAdClosed != null) OnAdClosed(this, args); };
            _ad.OnAdLeavingApplication += (sender, args) => { if (OnAdLeavingApplication != null) OnAdLeavingApplication(this, args); };
        }

        public void LoadAd(AdRequest request)
        {
            _ad.LoadAd(request);
        }

        public void Show(bool isTrap, bool isVideo)
        {
            // Only the wrapped interstitial's Show is called here.
            _ad.Show();
        }

        public void Destroy()
        {
            _ad.Destroy();
        }
    }
}
