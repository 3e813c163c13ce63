/*
 * Initializes ads once: it sets the ADUtil callbacks, then reads the ad config from remote config
 * and falls back to the bundled Resources/cfg/AdCfg text. Banner availability depends on init
 * having run and no no-ad purchase.
 */
using Ad;
using ThirdSdk;
using UnityEngine;

/// <summary>
/// 广告初始化(第三方初始化完成后), banner 的开关
/// </summary>
public class AdAgent
{
    private static readonly AdAgent _inst = new AdAgent();

    public static AdAgent inst { get { return _inst; } }

    private bool _hasInit = false;

    public void InitAd()
    {
        // Repeat calls return here, so the SDKs and units are built only once.
        if (_hasInit) return;
        _hasInit = true;

        // The callbacks are set before ADTrader.Init, so any events raised during init already
        // reach them.
        ADUtil.calleeVideoStateChange = OnVideoStateChange;
        ADUtil.calleeADDataCollect = AnalysticsUtil.CollectAD;
        ADUtil.calleeGameBack = AdLabor.OnGameBack;

        string json = ThirdSDK.inst.GetRemoteConfigValue<string>(RmtCfgKey.AD_CFG);
        if (string.IsNullOrEmpty(json))
        {
            json = (Resources.Load("cfg/AdCfg") as TextAsset).text;
        }
        ADTrader.inst.Init(AdCfg.Parse(json));
    }

    /// <summary>
    /// 游戏内可以展示(横屏竖贴的) banner
    /// </summary>
    public bool CanRotatedBanner
    {
        get { return _hasInit && !IAPCenter.inst.isNoAd; }
    }

    public void CloseAllBanner()
    {
        ADTrader.inst.CloseAllBanner();
    }

    private void OnVideoStateChange(bool avaiable)
    {
        Message.Send(MsgType.AD_VIDEO_STATE_CHANGE, avaiable);
    }
}
