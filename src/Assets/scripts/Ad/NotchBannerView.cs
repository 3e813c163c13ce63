/*
 * A BannerView subclass that passes its unit id, size and anchor position straight to the base
 * constructor.
 */
using GoogleMobileAds.Api;

namespace Ad
{
    /// <summary>
    /// 刘海屏的 banner: 位置避开刘海
    /// </summary>
    public class NotchBannerView : BannerView
    {
        public NotchBannerView(string adUnitId, AdSize adSize, AdPosition position)
            : base(adUnitId, adSize, position)
        {
        }
    }
}
