/*
 * A modal offer of a coin reward for watching a video ad. ctrlState is 0 when the ad is ready.
 * Otherwise it is 2 while a load is requested, and it switches to 0 when an ad-state message finds
 * the ad ready, or to 1 if it is still loading after 10 s. Dispose removes both the listener and
 * the timer.
 */
using UI.Lobby;
using FairyGUI;

public class VideoFarmCoinWindow : WindowExtend, IWinPriority
{
    private UIVideoFarmCoinFrame _frmVideo;
    public VideoFarmCoinWindow()
    {
        useModal = true;
        // Clicks on the modal backdrop do nothing, so the window closes only through its buttons
        // or the ad callback.
        closeWhenClickModal = false;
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
        _frmVideo = contentPane as UIVideoFarmCoinFrame;
        InitView();
        InitControl();
    }

    private void InitView()
    {
        _frmVideo.lblCoinCnt.text = "+" + GameOutputDef.VIDEO_OUT;
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
        {
            _frmVideo.ctrlState.selectedIndex = 0;
        }
        else
        {
            _frmVideo.ctrlState.selectedIndex = 2;
            ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
            Message.AddListener(MsgType.AD_VIDEO_STATE_CHANGE, OnVideoStateChange);
            Timers.inst.Add(10, 1, OnLoadTimeout);
        }
    }

    private void InitControl()
    {
        _frmVideo.btnClose.onClick.Add(OnCloseClick);
        _frmVideo.btnConfirm.onClick.Add(OnConfirmClick);
    }

    private void OnCloseClick()
    {
        Close();
    }

    private void OnConfirmClick()
    {
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.COIN);
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_COIN, OnVideoClose);
    }

    private void OnVideoClose(bool canBeReward) {
        // Closes whether or not the ad earned a reward, then reloads the ad; only a reward logs
        // the coins and opens COIN_ACHIEVE with VIDEO_OUT.
        Close();
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
        if(canBeReward) {
            AnalysticsUtil.CollectCoinAd(GameOutputDef.VIDEO_OUT);
            WindowManager.Open(WindowId.COIN_ACHIEVE, GameOutputDef.VIDEO_OUT, COIN_IN.COIN);
        }
    }

    private void OnVideoStateChange(object obj)
    {
        if (ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_COIN))
        {
            _frmVideo.ctrlState.SetSelectedIndex(0);
        }
    }

    private void OnLoadTimeout(object param)
    {
        // Moves to state 1 only while still loading, so a ready state 0 set earlier is kept.
        if (_frmVideo.ctrlState.selectedIndex == 2)
        {
            _frmVideo.ctrlState.selectedIndex = 1;
        }
    }
}
