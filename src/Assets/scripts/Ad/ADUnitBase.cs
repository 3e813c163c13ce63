/*
 * Base class for one ad unit. It tracks the unit's load state and runs the caller's close callback
 * with whether a reward was earned. Subclasses call LoadAd and Show, then report SDK events back
 * through OnLoaded, OnError, OnImpression, OnVideoReward and OnClose. These hooks move the state
 * NONE → LOADING → LOADED → SHOWING, back to NONE on close, and then reload. CLOSED marks a
 * disposed unit, which OnClose will not reload. Each event is also forwarded to
 * ADUtil.calleeADDataCollect for analytics.
 */
using System.Collections;
using UnityEngine;

namespace Ad
{
    /// <summary>
    /// 广告单元基类: 加载状态, 展示后的关闭回调(是否可以发奖励)
    /// </summary>
    public class ADUnitBase
    {
        protected string _key;
        protected string _code;
        protected string _strCh;
        protected AD_UNIT_STATE _curState = AD_UNIT_STATE.NONE;

        private bool _rewarded;
        private float _loadStartTime;
        private ADExternalHandleDef.calleeBool2Void _calleeClose;

        internal AD_TYPE adType { get; private set; }

        internal bool isAvaiable { get { return IsUnitAvaiable(); } }

        internal bool isShowing { get { return _curState == AD_UNIT_STATE.SHOWING; } }

        internal virtual bool occupied { get { return false; } }

        protected void InitUint(AdUnitRawData info)
        {
            _key = info.key;
            // The report code is taken from the same key as _key.
            _code = info.key;
            _strCh = info.adChannel.ToString();
            adType = info.adType;
        }

        protected virtual bool IsUnitAvaiable()
        {
            return _curState == AD_UNIT_STATE.LOADED;
        }

        internal virtual void LoadAd()
        {
            _curState = AD_UNIT_STATE.LOADING;
            // This start time is the base for the load-duration seconds reported by OnLoaded and
            // OnError.
            _loadStartTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// 展示, 关闭时回调是否看完(可发奖励)
        /// </summary>
        internal void Show(ADExternalHandleDef.calleeBool2Void calleeClose)
        {
            _calleeClose = calleeClose;
            // The flag resets on every show, so a reward from a previous showing cannot carry
            // over.
            _rewarded = false;
            Show();
        }

        protected virtual void Show()
        {
            _curState = AD_UNIT_STATE.SHOWING;
        }

        internal virtual void Dispose()
        {
            // The callback is dropped, so a later OnClose notifies no one; the CLOSED state also
            // stops OnClose from reloading.
            _calleeClose = null;
            _curState = AD_UNIT_STATE.CLOSED;
        }

        internal virtual void DisposeRawUnit()
        {
            _curState = AD_UNIT_STATE.CLOSED;
        }

        internal virtual void RebuildRawUnit()
        {
            _curState = AD_UNIT_STATE.NONE;
        }

        protected void OnLoaded()
        {
            _curState = AD_UNIT_STATE.LOADED;
            Collect("ad_loaded", string.Empty, Time.realtimeSinceStartup - _loadStartTime);
        }

        protected void OnLoadFeedback()
        {
            Debug.Log("AD load skipped " + _key + " state " + _curState);
        }

        protected void OnError(string msg)
        {
            // Returning to NONE lets ADTrader.Load retry this unit.
            _curState = AD_UNIT_STATE.NONE;
            Collect("ad_load_fail", msg, Time.realtimeSinceStartup - _loadStartTime);
        }

        protected void OnImpression()
        {
            Collect("ad_impression", string.Empty, -1);
        }

        protected void OnVideoReward()
        {
            _rewarded = true;
            Collect("ad_video_reward", string.Empty, -1);
        }

        protected void OnClose()
        {
            // A disposed unit (CLOSED) stays closed. Any other unit returns to NONE and, unless it
            // is a banner, starts its next load right away.
            if (_curState != AD_UNIT_STATE.CLOSED)
            {
                _curState = AD_UNIT_STATE.NONE;
                //关闭后加载下一个(banner 关闭时仍在展示)
                if (!(this is IBanner)) LoadAd();
            }
            var callee = _calleeClose;
            // The field is cleared before scheduling, so a second OnClose for the same showing
            // cannot run the callback twice.
            _calleeClose = null;
            if (callee != null)
            {
                //奖励回调可能晚于关闭(UnityAds), 下一帧再通知
                ADUtil.rootMono.StartCoroutine(DelayCloseCallee(callee));
            }
        }

        private IEnumerator DelayCloseCallee(ADExternalHandleDef.calleeBool2Void callee)
        {
            // Waiting one frame lets an OnVideoReward that arrives after the close still set
            // _rewarded before it is read.
            yield return null;
            callee(_rewarded);
        }

        private void Collect(string strEvent, string reason, double loadSec)
        {
            if (ADUtil.calleeADDataCollect != null)
            {
                // Non-load events pass -1 for loadSec; the remaining analytics fields are fixed
                // placeholders.
                ADUtil.calleeADDataCollect(strEvent, _strCh, _code, reason, loadSec, -1, 0, 0, string.Empty, string.Empty);
            }
        }
    }
}
