/*
 * A full-screen subscription offer with week, month and year plans. OnShown builds the view, wires
 * the handlers, fades the parts in, preselects the year plan and records the opening in
 * DailyResetModel and GlobalDef. _curIdx, the position of the chosen plan in _lstItem, selects the
 * product id, trial days and price text. Confirm starts a purchase of that product, and
 * subscription updates from StoreModel switch the plans between free-trial and plain wording. The
 * window reports occlusion to UIStacker on init and on dispose, and it follows visibility requests
 * through OnOcclusUpdate.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using ThirdSdk;
using UI.Lobby;
using UnityEngine;

public class SubscriptionWindow : WindowExtend, IOcclusionFullWin
{
    /// <summary>
    /// Pairs the selected button with the entries at the same index in SUB_ID_LIST,
    /// FREE_TRIAL_DAYS, _arrTimeDec and _arrSubDec.
    /// </summary>
    private int _curIdx = 0;

    private SUB_OP_TYPE _from;

    private UIVIPFrame _frmPictureOp;

    private List<UISubscprtionBtn> _lstItem;
    private string[] _arrTimeDec;
    private string[] _arrSubDec;

    /// <summary>
    /// Set when confirm is pressed without a subscription, so a later close is not logged as a
    /// direct exit.
    /// </summary>
    private bool _hasClickFree = false;

    public SubscriptionWindow(SUB_OP_TYPE from)
    {
        useModal = true;
        _from = from;
        fitType = FitScreen.FullScreen;
        modalAlpha = 0.8f;
    }

    public override void Dispose()
    {
        _lstItem = null;
        ReleaseControl();
        base.Dispose();
        UIStacker.OcclusionFullWinUpdate(false);
    }

    public void OnOcclusUpdate(bool show)
    {
        visible = show;
    }

    protected override void OnInit()
    {
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();

        _frmPictureOp = contentPane as UIVIPFrame;
        // Both arrays are indexed in step with _lstItem, whose order is week, month, year.
        _arrTimeDec = new string[] { GameText.TIME_0, GameText.TIME_1, GameText.TIME_2 };
        _arrSubDec = new string[] { GameText.TIPS_36, GameText.TIPS_39, GameText.TIPS_40 };

        _lstItem = new List<UISubscprtionBtn>() { _frmPictureOp.itemWeek, _frmPictureOp.itemMonth, _frmPictureOp.itemYear };
    }

    protected override void OnShown()
    {
        base.OnShown();

        InitView();
        InitControl();
        PlayFadeIn();
        // -1 matches no plan, so the next SelectItem misses the early return in UpdateSltInfo and
        // refreshes all of the year plan's text.
        _curIdx = -1;
        SelectItem(_frmPictureOp.itemYear);
        UpdatePopInfo();
    }

    private void InitView()
    {
        UpdateState();
        InitDec();
        _frmPictureOp.lblRecover.visible = false;
        _frmPictureOp.ctrlState.selectedIndex = 1;
    }

    private void InitControl()
    {
        // Close listens on onTouchBegin, and OnCloseClick stops propagation so the touch goes no
        // further.
        _frmPictureOp.btnClose.onTouchBegin.Add(OnCloseClick);
        _frmPictureOp.lblRecover.onClick.Add(OnRecoverClick);
        _frmPictureOp.comDec.lblDec.onClickLink.Add(OnLinkClick);
        _frmPictureOp.btnConfirm.onClick.Add(OnConfirmClick);
        _frmPictureOp.itemMonth.onClick.Add(OnSltClick);
        _frmPictureOp.itemWeek.onClick.Add(OnSltClick);
        _frmPictureOp.itemYear.onClick.Add(OnSltClick);
        StoreModel.inst.AddListener(StoreEvent.SUBSCRIPTION_UPDATE, OnSubscriptionUpdate);
    }


    private void ReleaseControl()
    {
        Timers.inst.Remove(OnDelayClose);
        StoreModel.inst.RemoveListener(StoreEvent.SUBSCRIPTION_UPDATE, OnSubscriptionUpdate);
        _frmPictureOp.lblRecover.onClick.Remove(OnRecoverClick);
        _frmPictureOp.btnClose.onTouchBegin.Remove(OnCloseClick);
    }

    private void OnSubscriptionUpdate(object obj)
    {
        UpdateState();
    }

    private void UpdateState()
    {
        // The free-trial wording is shown on all three plans only while there is no subscription.
        if (StoreModel.inst.hasSubscribe)
        {
            _frmPictureOp.itemWeek.useFree = false;
            _frmPictureOp.itemMonth.useFree = false;
            _frmPictureOp.itemYear.useFree = false;
        }
        else
        {
            _frmPictureOp.itemWeek.useFree = true;
            _frmPictureOp.itemMonth.useFree = true;
            _frmPictureOp.itemYear.useFree = true;
        }

        UpdateConfirmBtnDec();
    }

    private void UpdateConfirmBtnDec()
    {
        if (StoreModel.inst.hasSubscribe)
        {
            _frmPictureOp.btnConfirm.text = GameText.TIPS_34;
        }
        else
        {
            // Uses the trial days of the plan at _curIdx; when InitView calls this on the first
            // show, _curIdx still holds its initial 0.
            _frmPictureOp.btnConfirm.text = string.Format(GameText.TIPS_33, IAPProductId.FREE_TRIAL_DAYS[_curIdx]);
        }
    }

    private void OnCloseClick(EventContext context)
    {
        // Stopping propagation keeps the touch from reaching elements below; removing the handler
        // keeps repeated taps during the 0.5 second fade from queueing more closes.
        context.StopPropagation();
        _frmPictureOp.btnClose.onTouchBegin.Remove(OnCloseClick);
        _frmPictureOp.tlFadeOut.Play();
        _frmPictureOp.itemMonth.tlFadeOut.Play();
        _frmPictureOp.itemWeek.tlFadeOut.Play();
        _frmPictureOp.itemYear.tlFadeOut.Play();
        Timers.inst.Add(0.5f, 1, OnDelayClose);
        if (!StoreModel.inst.hasSubscribe && !_hasClickFree)
        {
            //Test 统计 直接退出
            AnalysticsUtil.OnSubOp(2, _from);
        }
    }

    private void OnRecoverClick(EventContext context)
    {
        ThirdSDK.inst.Restore();
    }

    private void OnConfirmClick(EventContext context)
    {
        if (!StoreModel.inst.hasSubscribe)
        {
            OnTryClick();
        }

        // The purchase runs whether or not there is a subscription; only the trial logging above
        // depends on it.
        string Key = IAPProductId.SUB_ID_LIST[_curIdx];
        AdLabor.MayCauseGameBack();

        ThirdSDK.inst.DoIapPurchase(Key);
    }

    private void OnLinkClick(EventContext context)
    {
        // Only the "policy" link id opens the privacy policy page; other link ids are ignored.
        if (context.data.ToString() == "policy")
        {
            Application.OpenURL("http://www.puzzle-studio.example/privacy-policy.html");
        }
    }

    private void OnSltClick(EventContext context)
    {
        SelectItem(context.sender as UISubscprtionBtn);
    }

    private void SelectItem(UISubscprtionBtn item)
    {
        // All three plans are deselected first, so only the one UpdateSltInfo marks stays
        // selected.
        _frmPictureOp.itemWeek.selected = _frmPictureOp.itemMonth.selected = _frmPictureOp.itemYear.selected = false;
        var idx = _lstItem.IndexOf(item);
        UpdateSltInfo(idx);
    }

    private void UpdateSltInfo(int idx)
    {
        // If the same plan is clicked again, only its selected flag is restored, because
        // SelectItem just cleared it, and the text is left as it is.
        if (_curIdx == idx)
        {
            _lstItem[idx].selected = true;
            return;
        }

        _curIdx = idx;
        _lstItem[idx].selected = true;
        UpdateConfirmBtnDec();

        // The free-trial text takes the price, period and trial days; the plain text takes the
        // price and then the period twice.
        if (_lstItem[idx].useFree)
        {
            _frmPictureOp.lblSltTips.text = string.Format(GameText.TIPS_35,
                ThirdSDK.inst.GetIapPrice(IAPProductId.SUB_ID_LIST[idx]),
                _arrTimeDec[idx], IAPProductId.FREE_TRIAL_DAYS[idx]);
        }
        else
        {
            var rule = _arrSubDec[idx];
            _frmPictureOp.lblSltTips.text = string.Format(rule,
                ThirdSDK.inst.GetIapPrice(IAPProductId.SUB_ID_LIST[idx]), _arrTimeDec[idx], _arrTimeDec[idx]);
        }
    }

    private void InitDec()
    {
        string dec = GameText.TIPS_78;
        _frmPictureOp.comTitle.ctrlFrom.selectedIndex = (_from == SUB_OP_TYPE.CUSTOM) ? 1 : 0;

        // The description is filled with 10 and then the prices of products 0, 1 and 2 in that
        // order; UBB is turned on so the text's markup is parsed, which link clicks for
        // OnLinkClick need.
        string str = string.Format(dec, 10,
            ThirdSDK.inst.GetIapPrice(IAPProductId.SUB_ID_LIST[0]),
            ThirdSDK.inst.GetIapPrice(IAPProductId.SUB_ID_LIST[1]),
            ThirdSDK.inst.GetIapPrice(IAPProductId.SUB_ID_LIST[2]));
        _frmPictureOp.comDec.lblDec.UBBEnabled = true;
        _frmPictureOp.comDec.lblDec.text = str;
    }

    private void PlayFadeIn()
    {
        _frmPictureOp.tlFadeIn.Play();
        // The plan buttons fade in one after another, with delays of 0.5, 0.6 and 0.8 seconds
        // after the panel's own fade starts.
        _frmPictureOp.itemWeek.DelayFadeIn(0.5f);
        _frmPictureOp.itemMonth.DelayFadeIn(0.6f);
        _frmPictureOp.itemYear.DelayFadeIn(0.8f);
    }

    private void OnDelayClose(object param)
    {
        Close();
    }

    private void OnTryClick()
    {
        _hasClickFree = true;
        AnalysticsUtil.OnSubOp(1, _from); //Test 统计 试用
    }

    private void UpdatePopInfo()
    {
        DailyResetModel.inst.OnVipOpenOnce();
        // Stores Time.time, the seconds since startup, as the time of the last automatic VIP
        // pop-up.
        GlobalDef.LastAutoPopVipSec = Time.time;
    }
}
