/*
 * A modal popup that unlocks a daily pack by watching the SCN_VIDEO_UNLOCK ad. If an ad is ready
 * at init, ctrlState goes to 0. Otherwise it goes to 2, a load is requested, and the window
 * listens for AD_VIDEO_STATE_CHANGE while a 10 s timer runs. The listener switches to 0 once the
 * ad is available, and the timeout moves state 2 to 1. Dispose removes both. A rewarded view adds
 * the pack to the daily list and logs it.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class DailyPackUnlockWindow : WindowExtend
{
    int _dailyPackId;
    UIDailyPackUnlockFrame _frmVideo;
    public DailyPackUnlockWindow(int packId)
    {
        useModal = true;
        closeWhenClickModal = false;
        _dailyPackId = packId;
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnLoadTimeout);
        Message.RemoveListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmVideo = contentPane as UIDailyPackUnlockFrame;

        AnalysticsUtil.CollectEvent("UNLOCK_DAILY_AD");
        InitView();
        InitControl();
    }

    void InitView()
    {
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_UNLOCK))
        {
            _frmVideo.ctrlState.selectedIndex = 0;
        }
        else
        {
            _frmVideo.ctrlState.selectedIndex = 2;
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
            Message.AddListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
            Timers.inst.Add(10.0f, 1, OnLoadTimeout);
        }
    }

    void InitControl()
    {
        _frmVideo.btnClose.onClick.Add(OnCloseClick);
        _frmVideo.btnConfirm.onClick.Add(OnConfirmClick);
    }

    void OnCloseClick()
    {
        Close();
    }

    void OnConfirmClick()
    {
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.UNLOCK);
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_UNLOCK, OnVideoClose);
    }

    void OnVideoClose(bool canBeReward)
    {
        // The window closes before the reward is granted. _dailyPackId is a field, so it is still
        // set for the calls below.
        Close();
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_UNLOCK);
        if (canBeReward)
        {
            GameModel.inst.AddNewPack2Daily(_dailyPackId);
            AnalysticsUtil.CollectBuyJigsaw(_dailyPackId, 0, true);
        }
    }

    void OnVideoStateChange(object obj)
    {
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_UNLOCK))
        {
            // This check runs on every state change message, so it can also move state 1 back to 0
            // after the timeout.
            _frmVideo.ctrlState.SetSelectedIndex(0);
        }
    }
    void OnLoadTimeout(object param)
    {
        // The state is changed only while it is still 2, so a switch to 0 made before the timeout
        // is kept.
        if(_frmVideo.ctrlState.selectedIndex == 2)
        {
            _frmVideo.ctrlState.selectedIndex = 1;
        }
    }
}
