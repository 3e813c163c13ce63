/*
 * Wraps an AdMob BannerView used as a native ad view. The view is created hidden at a given
 * position and size. Its SDK events are re-raised with this wrapper as the sender, and Show makes
 * the view visible. Destroy hides the view before releasing it.
 */
using System;
using GoogleMobileAds.Api;

namespace Ad
{
    /// <summary>
    /// AdMob 原生广告视图: 在指定位置以 banner 视图渲染
    /// </summary>
    public class NativeView
    {
        private BannerView _view;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public NativeView(string adUnitId, AdSize adSize, int x, int y)
        {
            _view = new BannerView(adUnitId, adSize, x, y);
            _view.OnAdLoaded += (sender, args) => { if (OnAdLoaded != null) OnAdLoaded(this, args); };
            _view.OnAdFailedToLoad += (sender, args) => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, args); };
            _view.OnAdOpening += (sender, args) => { if (OnAdOpening != null) OnAdOpening(this, args); };
            _view.OnAdClosed += (sender, args) => { if (OnAdClosed != null) OnAdClosed(this, args); };
            _view.OnAdLeavingApplication += (sender, args) => { if (OnAdLeavingApplication != null) OnAdLeavingApplication(this, args); };
            // Hiding at once means a load does not put the view on screen until Show is called.
            _view.Hide();
        }

        public void LoadAd(AdRequest request)
        {
            _view.LoadAd(request);
        }

        public void Show(AdSize adSize, int x, int y, int style)
        {
            _view.Show();
        }

        public void Destroy()
        {
            _view.Hide();
            _view.Destroy();
        }
    }
}
