/*
 * A modal popup that offers a fixed coin reward, GameOutputDef.VIDEO_OUT, for watching the
 * SCN_VIDEO_COIN rewarded video. Confirm logs the click and shows the ad. When the ad closes, the
 * window closes and a new ad load is requested. Coins are granted through AdLabor only when the
 * view can be rewarded, on the unlock or the normal path chosen by the constructor flag.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class AutoPopVideoCoinWindow : WindowExtend, IWinPriority
{
    UIAutoPopVideoFarmCoinFrame _frmVideo;
    bool _fromUnlock;
    public AutoPopVideoCoinWindow(bool fromUnlock)
    {
        useModal = true;
        // Tapping the dark modal area does not close the window, so it closes only through the
        // close button or the ad callback.
        closeWhenClickModal = false;
        _fromUnlock = fromUnlock;
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmVideo = contentPane as UIAutoPopVideoFarmCoinFrame;

        InitView();
        InitControl();
    }

    void InitView()
    {
        _frmVideo.lblCoinCnt.text = "+" + GameOutputDef.VIDEO_OUT;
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
        AnalysticsUtil.OnVideoBtnClick(VIDEO_BTN_CLICK.SHOP_CLOSE);
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_COIN, OnVideoClose);
    }

    void OnVideoClose(bool canBeReward)
    {

        Close();
        // The reload is requested on every ad close, whether or not a reward was earned.
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_COIN);
        if (canBeReward)
        {
            AnalysticsUtil.CollectCoinAd(GameOutputDef.VIDEO_OUT);
            if (_fromUnlock)
            {
                AdLabor.OnCoinAchieve1st4Unlock(COIN_IN.SHOP_CLOSE);
            }
            else
            {
                AdLabor.OnCoinAchieve1st4Normal(COIN_IN.SHOP_CLOSE);
            }
        }      
    }
}
