/*
 * Shows the lobby home screen as a full-screen, non-modal window. On init it sets up the career
 * and config models and, unless every guide is passed, starts GuideManager. On a fresh show it
 * queues IAP setup, theme setup and the lobby-initialized message on CodePipeline; coming back
 * from a game skips these. OnOcclusUpdate shows or hides the window as other full windows cover
 * it, and on uncover refreshes the home UI state and tries the sign-in and daily pop-ups.
 */
using FairyGUI;
using UI.Common;
using UI.Lobby;

public class MainWindow : WindowExtend, IOcclusionFullWin
{
    private UIThemeFrame _frmMain;

    public MainWindow()
    {
        useModal = false;
        fitType = FitScreen.FullScreen;
    }

    public override void Dispose()
    {
        _frmMain = null;
        base.Dispose();
    }

    public void OnOcclusUpdate(bool show)
    {
        // Acts only on an actual change, so the pop-up checks run once per uncover rather than on
        // every update.
        if (base.visible == show) { return; }
        base.visible = show;

        // The pack icon slider is enabled only while the home window is visible.
        UIPackIconSlider.enable = show;
        if (show)
        {
            UIStacker.UpdateUIState(UI_STATE.HOME);

            LobbyUtil.UpdateScreenName(0, 0, string.Empty);

            SignInUtil.CheckAutoPopUp();
            DailyFreeUtil.TryPopDailyFree();

            GameUtil.OnGameBack2Main();
        }
    }

    protected override void OnInit()
    {
        UIStacker.OcclusionFullWinUpdate(false);
        base.OnInit();
        _frmMain = contentPane as UIThemeFrame;

        InitModel();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        Message.Send(MsgType.LOBBY_MAIN_OPEN);

        if (GameSltInfo.BackFromGame) { CheckShowVIP(); }
        else
        {
            // Pushed in this order: IAP setup, then themes, then LOBBY_INITIALIZED.
            CodePipeline.Push4Invoke(IAPCenter.inst.Init);
            CodePipeline.Push4Invoke(InitThemesInfo);
            CodePipeline.Push4Invoke(NotifyInitOver);
        }
    }

    private void InitModel()
    {
        MyCareerModel.inst.Init();
        GameModel.inst.InitCfgInfo();
    }

    private void InitControl()
    {
        // GuideManager's listeners are registered only while some guide is still unpassed.
        if (!GuideUtil.AllGuidePassed)
        {
            GuideManager.inst.Init();
        }
    }

    private void CheckShowVIP()
    {
    }

    private void OnChangeVisible(object obj)
    {
        base.visible = (bool)obj;
    }

    private void NotifyInitOver()
    {
        PreloadTracker.Log("UIMainFrame DelayNotifyInitOver");
        Message.Send(MsgType.LOBBY_INITIALIZED);
    }

    private void InitThemesInfo()
    {
        _frmMain.Init();
    }
}
