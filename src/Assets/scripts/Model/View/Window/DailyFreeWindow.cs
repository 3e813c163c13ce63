/*
 * A modal offer of a daily free picture, claimed by watching the SCN_VIDEO_DAILY ad. The VIEW
 * event is logged at construction. Only the video button is visible, and the confirm button stays
 * hidden. A rewarded view runs OnGetClick, which adds the picture, logs GET and fades out. After
 * 0.5 s it opens PICTURE_OP on this picture and closes. Closing without claiming logs CLOSE and
 * closes after the same 0.5 s fade.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class DailyFreeWindow : WindowExtend, IWinPriority
{

    UIDailyFreeFrame _frmDailyFree;
    PictureInfo _info;

    public DailyFreeWindow(PictureInfo info)
    {
        useModal = true;
        fitType = FitScreen.Center;
        modalAlpha = 0.65f;
        _info = info;
        // _info must not be null. VIEW is logged when the window object is built, not when it is
        // shown.
        AnalysticsUtil.OnDailyFreePicture(_info.id, (int)DAILY_IN_TYPE.VIEW);
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnDelayClose);
        base.Dispose();
        _info = null;
    }

    protected override void OnInit()
    {
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();
        _frmDailyFree = contentPane as UIDailyFreeFrame;

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();
        _frmDailyFree.tlFadeIn.Play();
    }

    void InitView()
    {
        _frmDailyFree.btnVideoGet.visible = true;
        _frmDailyFree.btnConfirm.visible = false;
        _frmDailyFree.comIcon.icon = GameDataUtil.IconPicker(_info, true);
    }

    void InitControl()
    {
        _frmDailyFree.btnConfirm.onClick.Add(OnGetClick);
        _frmDailyFree.btnClose.onClick.Add(OnCloseClick);
        _frmDailyFree.btnVideoGet.onClick.Add(OnVideoGetClick);
    }

    void OnVideoGetClick(FairyGUI.EventContext context)
    {
        //弹出视频
        if(!ADTrader.inst.IsAvaiable(AdSceneName.SCN_VIDEO_DAILY))
        {
            return;
        }
        ADTrader.inst.Show(AdSceneName.SCN_VIDEO_DAILY, OnVideoClose);
    }

    void OnVideoClose(bool canReward)
    {
        // A new ad load is requested after every view, rewarded or not.
        ADTrader.inst.Load(AdSceneName.SCN_VIDEO_DAILY);
        if(canReward)
        {
            OnGetClick();
        }
    }

    void OnCloseClick(FairyGUI.EventContext context)
    {
        AnalysticsUtil.OnDailyFreePicture(_info.id, (int)DAILY_IN_TYPE.CLOSE);
        _frmDailyFree.tlFadeOut.Play();
        Timers.inst.Add(0.5f,1, OnDelayClose);
    }

    /// <summary>
    /// This is called only from a rewarded video close, since the confirm button that is also bound
    /// to it is hidden in InitView.
    /// </summary>
    void OnGetClick()
    {
        GameModel.inst.AddPicture2Mine(_info, ACHIEVE_TYPE.DAILY, (int)PictureTheme.PRE_BUILD,false);
        AnalysticsUtil.OnDailyFreePicture(_info.id, (int)DAILY_IN_TYPE.GET);
        _frmDailyFree.tlFadeOut.Play();
        Timers.inst.Add(0.5f, 1, OnDelayJoinClose);
    }

    void OnDelayJoinClose(object param)
    {
        // The selected theme is cleared before PICTURE_OP opens on the going pictures, focused on
        // this picture's id.
        GameSltInfo.CurSltThemeInfo = null;
        WindowManager.Open(WindowId.PICTURE_OP,GameModel.inst.FetchGoingPictures(),_info.id,GameText.TIPS_25);
        Close();
    }

    void OnDelayClose(object param)
    {
        Close();
    }
}
