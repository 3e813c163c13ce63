/*
 * Shows a centred modal where the player confirms starting a picture. It hosts a split component
 * that handles piece selection. That component calls back here to close the window, to open the
 * full loading window for the picture, or when its selection state changes. The window is also a
 * guide target: if the start guide is needed, one second after showing it sends itself with
 * LOBBY_SHOW_GUIDE so GuideManager points at gpGuidePos. The layout controller picks a pad layout,
 * an ad-before-start layout or the default, and test builds add a toggle that flips the no-ad flag
 * through IAPCenter.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class JoinSelectWindow : WindowExtend, IGuideTgt
{
    private UIJoinPictureFrame _frmJoinGame;
    private bool _isVipUser;
    private bool _noAd;

    public JoinSelectWindow()
    {
        InitWin();
    }

    public JoinSelectWindow(bool vip)
    {
        _isVipUser = vip;
        InitWin();
    }

    private void InitWin()
    {
        useModal = true;
        fitType = FitScreen.Center;
        modalAlpha = .65f;
        // The no-ad state is read once at construction; the test toggle then flips this copy and
        // pushes it to IAPCenter.
        _noAd = IAPCenter.inst.isNoAd;
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnDelayGuide);
        Timers.inst.Remove(OnDelayClose);
        base.Dispose();
        // FinishStartGuide runs on every dispose, whatever path closed the window.
        GuideUtil.FinishStartGuide();
    }

    public GObject objGuidePos
    {
        // Null until OnInit has bound the frame.
        get { return _frmJoinGame == null ? null : _frmJoinGame.gpGuidePos; }
    }

    public GUIDE_TYPE guideType
    {
        get { return GUIDE_TYPE.START_JIGSAW_CLICK; }
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmJoinGame = contentPane as UIJoinPictureFrame;
        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();
        _frmJoinGame.tlFadeIn.Play();
        InitGuide();

        // Called once on show so the VIP panel matches the split component's starting state.
        OnPieceSltChange();
    }

    private void InitView()
    {
        InitViewState();
        _frmJoinGame.comSplit.isVip = _isVipUser;
        _frmJoinGame.comSplit.OnPictureSltChange();

        if (AnalysticsUtil.isTest)
        {
            _frmJoinGame.btnTestNoAd.visible = true;
            _frmJoinGame.btnTestNoAd.text = _noAd ? "noAd" : "hasAd";
            _frmJoinGame.btnTestNoAd.selected = _noAd;
        }
        else { _frmJoinGame.btnTestNoAd.visible = false; }
    }

    private void InitControl()
    {
        _frmJoinGame.comSplit.calleeConfirm = OnGetClick;
        _frmJoinGame.comSplit.calleeCachePicture = LoadPicture;
        _frmJoinGame.comSplit.calleePieceSltChange = OnPieceSltChange;

        _frmJoinGame.btnClose.onClick.Add(OnCloseClick);
        _frmJoinGame.comVip.btnOpenVip.onClick.Add(OnVipClick);

        if (AnalysticsUtil.isTest)
        {
            _frmJoinGame.btnTestNoAd.onClick.Add(OnTestNoAdClick);
        }
    }

    private void OnPieceSltChange()
    {
        int idx = _frmJoinGame.comSplit.ctrlState.selectedIndex;

        // Split states 2 and 5 set the VIP panel's source controller to 1; every other state sets
        // 0.
        if (idx == 2 || idx == 5)
        {
            _frmJoinGame.comVip.ctrlFrom.selectedIndex = 1;
        }
        else { _frmJoinGame.comVip.ctrlFrom.selectedIndex = 0; }
    }

    private void OnTestNoAdClick(EventContext context)
    {
        _noAd = !_noAd;
        _frmJoinGame.btnTestNoAd.text = _noAd ? "noAd" : "hasAd";
        _frmJoinGame.btnTestNoAd.selected = _noAd;
        IAPCenter.inst.DevSetNoAd(_noAd);
    }

    private void OnCloseClick(EventContext context)
    {
        _frmJoinGame.comSplit.OnCloseClick();
        _frmJoinGame.tlFadeOut.Play();
        // The half-second delay lets the fade-out timeline play before the window closes.
        Timers.inst.Add(.5f, 1, OnDelayClose);
    }

    private void OnVipClick(EventContext context)
    {
        WindowManager.Open(WindowId.SUBSCRIPTION, SUB_OP_TYPE.CONTINUE);
    }

    private void OnGetClick()
    {
        Close();
    }

    private void OnDelayClose(object param)
    {
        Close();
    }

    private void LoadPicture()
    {
        WindowManager.Open(WindowId.FULL_LOADING, GameSltInfo.CurSltPictureInfo.id);
    }

    private void InitGuide()
    {
        // Removing first stops a repeated show from queueing two guide timers.
        Timers.inst.Remove(OnDelayGuide);
        if (GuideUtil.NeedGuideStart)
        {
            Timers.inst.Add(1f, 1, OnDelayGuide);
        }
    }

    private void OnDelayGuide(object param)
    {
        // Checked again because the guide may have been finished during the one-second wait.
        if (!GuideUtil.NeedGuideStart) { return; }

        Message.Send(MsgType.LOBBY_SHOW_GUIDE, this);
    }

    private void InitViewState()
    {
        // The pad layout takes precedence over the ad layout.
        if (GlobalDef.isPad) { _frmJoinGame.ctrlAdapt.selectedIndex = 1; }
        else if (GameUtil.NeedAd4Start()) { _frmJoinGame.ctrlAdapt.selectedIndex = 2; }
        else { _frmJoinGame.ctrlAdapt.selectedIndex = 0; }
    }
}
