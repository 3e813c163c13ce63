/*
 * Holds the ad module's shared state: the analytics and state-change callbacks the game assigns,
 * and a persistent coroutine host. It also provides screen metrics in dp and a notch offset for
 * positioning native ads. The hidden host component reports app resume to calleeGameBack.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace Ad
{
    public delegate void calleeADData(string strEvent, string source, string unit, string reason, double loadSec, long game, long fcnt, long ftotal, string scene, string group);

    /// <summary>
    /// 广告模块的工具: 协程宿主, 屏幕尺寸(dp), 对外回调
    /// </summary>
    public static class ADUtil
    {
        class ADRootMono : MonoBehaviour
        {
            void OnApplicationPause(bool pause)
            {
                // Only a resume (pause false) triggers the callback, and only when a handler is
                // set.
                if (!pause && calleeGameBack != null) calleeGameBack();
            }
        }

        private static ADRootMono _rootMono;

        public static ADExternalHandleDef.calleeBool2Void calleeVideoStateChange;
        public static calleeADData calleeADDataCollect;
        /// <summary>
        /// These default to no-op delegates, so callers can invoke them without a null check.
        /// </summary>
        public static Func<bool> calleeNativeInterstitialTrap = () => false;
        public static Action calleeNativeInterstitialCatchOnce = () => { };
        public static Action calleeGameBack;

        public static MonoBehaviour rootMono
        {
            get
            {
                // The host object is created lazily on first use and survives scene loads, so
                // coroutines started here are not cut off by a scene change.
                if (_rootMono == null)
                {
                    var go = new GameObject("ADRoot");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _rootMono = go.AddComponent<ADRootMono>();
                }
                return _rootMono;
            }
        }

        public static Vector2Int _ScreenSizeInDP
        {
            get { return UnitCvtUtil.Size2DP(new Vector2(Screen.width, Screen.height)); }
        }

        public static int _screenCutoutSize
        {
            get { return GlobalDef.ScreenCutoutSize; }
        }

        /// <summary>
        /// 横屏时 banner 竖着贴在右边
        /// </summary>
        public static bool _useRotateBannerInLandscape
        {
            get { return Screen.width > Screen.height; }
        }

        public static int _smartBannerFullWidthInDp
        {
            // Returns the height (y) of the dp screen size, not the width.
            get { return _ScreenSizeInDP.y; }
        }

        public static Camera validCamera4NativeAd
        {
            get { return StageCamera.main; }
        }

        /// <summary>
        /// 刘海屏: 原生广告的元素往里让出刘海的宽度
        /// </summary>
        public static void FixNativePosWithScreenCutSize(RectTransform rect, int dir)
        {
            // Does nothing when there is no notch (size ≤ 0). dir gives the sign: with a 40 px
            // cutout and dir -1, x moves left by 40.
            if (rect == null || _screenCutoutSize <= 0) return;
            var pos = rect.localPosition;
            pos.x += _screenCutoutSize * dir;
            rect.localPosition = pos;
        }
    }
}
