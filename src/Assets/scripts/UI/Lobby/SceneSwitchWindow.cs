/*
 * A full-screen modal splash that schedules its own Close through TimeManager with a delay of 30
 * when it initialises, and removes that pending Close in Dispose.
 */
using FairyGUI;
using UI.Lobby;

public class SceneSwitchWindow : WindowExtend
{
    private UISceneSplashFrame _frmSp;

    public SceneSwitchWindow()
    {
        fitType = FitScreen.FullScreen;
        useModal = true;
        modalAlpha = 0.7f;
    }

    public override void Dispose()
    {
        TimeManager.Remove(Close, true);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _frmSp = contentPane as UISceneSplashFrame;

        TimeManager.Add(30, Close);
    }
}
