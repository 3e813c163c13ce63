using GoogleMobileAds.Api;

namespace Ad
{
    /// <summary>
    /// 横屏时旋转 90 度竖贴在 x 处的 banner
    /// </summary>
    public class RotatedBannerView : BannerView
    {
        /// <summary>
        /// Built through the BannerView constructor with the given size and position.
        /// </summary>
        public RotatedBannerView(string adUnitId, AdSize adSize, int x, AdPosition position)
            : base(adUnitId, adSize, position)
        {
        }
    }
}
