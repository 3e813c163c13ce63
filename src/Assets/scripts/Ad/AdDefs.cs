/*
 * Shared ad definitions: scene names, delegate types, enums for unit type, channel, state and
 * native style, and the interfaces that banner and native units implement.
 */
using UnityEngine;

/// <summary>
/// 广告场景 ADTrader
/// </summary>
public enum AdSceneName
{
    /// <summary>
    /// Member names are used as config scene names through ToString, so renaming one breaks its
    /// match in the config.
    /// </summary>
    SCN_VIDEO_COIN,
    SCN_VIDEO_UNLOCK,
    SCN_VIDEO_ROULETTE,
    SCN_VIDEO_DAILY,
    SCN_VIDEO_SETTLE,
    SCN_VIDEO_LOGIN,
    SCN_VIDEO_START,
    SCN_VIDEO_CONTINUE,
    SCN_NATIVE_SETTLE,
    SCN_NATIVE_CAMOUFLAGE,
    SCN_BANNER_GAME,
    SCN_INTERSTITIAL_BACK,
}

/// <summary>
/// 广告对外回调定义
/// </summary>
public class ADExternalHandleDef
{
    public delegate void calleeBool2Void(bool value);
}

namespace Ad {
    /// <summary>
    /// 广告单元类型, 数值即 AdCfg 中的 adType
    /// </summary>
    public enum AD_TYPE
    {
        BANNER = 0,
        INTERSTITIAL = 1,
        NATIVE = 2,
        VIDEO = 3,
        NATIVE_INTERSTITIAL = 4,
    }

    /// <summary>
    /// 广告渠道, 数值即 AdCfg 中的 adChannel
    /// </summary>
    public enum AD_CHANNEL
    {
        ADMOB = 0,
        UNITYADS = 1,
    }

    public enum AD_UNIT_STATE
    {
        /// <summary>
        /// NONE is idle or failed and can be loaded; CLOSED is set by Dispose and DisposeRawUnit
        /// and is not reloaded after a close.
        /// </summary>
        NONE,
        LOADING,
        LOADED,
        SHOWING,
        CLOSED,
    }

    /// <summary>
    /// 原生广告样式, 数值传给 NativeView.Show
    /// </summary>
    public enum NATIVE_STYLE
    {
        NORMAL = 0,
        SMALL = 1,
    }

    /// <summary>
    /// Units implementing this are skipped by the automatic loads in ADTrader.Init and
    /// ADUnitBase.OnClose.
    /// </summary>
    public interface IBanner
    {
        void CloseOnShow();
    }

    public interface INativeUnit
    {
        /// <summary>
        /// ADTrader.ShowNative treats a null return as no ad available.
        /// </summary>
        INativeWrapper PopAsWrapper();
    }

    public interface INativeWrapper
    {
        void Dispose();
        void Show();
        void Show(int x, int y, int w, int h, NATIVE_STYLE style);
        T Cvt2Native<T>() where T : class;
        bool UseCustomUI();
    }

    public interface IFBNativeBannerHolder
    {
        GameObject gameObject4Banner { get; }
        RectTransform rectIcon { get; }
        RectTransform rectButton { get; }
        object adChoices { get; }
        void SetAdContent(int uniqueId, string title, string sponsored, string btnText);
        void Close(int uniqueId);
    }
}
