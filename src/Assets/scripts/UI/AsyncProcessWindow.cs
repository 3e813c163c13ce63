/*
 * Modal full-screen window that plays a looping loading animation while an IAsyncProcesser runs.
 * It closes when the processer reports completion or when a timeout fires, whichever comes first.
 */
using UI.GamePlay;
using UI.Lobby;
using UnityEngine;

public class AsyncProcessWindow : WindowExtend
{
    private UIAsyncProcessFrame _frmTips;
    private IAsyncProcesser _processer;
    private float _durTimeout = 30;

    public AsyncProcessWindow(IAsyncProcesser processer)
    {
        Init(processer);
    }

    private void Init(IAsyncProcesser processer, float timeOut = 30)
    {
        _durTimeout = timeOut;
        _processer = processer;
        useModal = true;
        fitType = FitScreen.FullScreen;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        _processer = null;
        // Removes the pending timeout so it no longer calls OnLoadTimeout after disposal.
        FairyGUI.Timers.inst.Remove(OnLoadTimeout);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmTips = contentPane as UIAsyncProcessFrame;
        // Loops the loading transition without end and schedules a one-shot timeout of _durTimeout
        // seconds (30 through the constructor).
        _frmTips.tlLoading.Play(-1, 0,null);
        FairyGUI.Timers.inst.Add(_durTimeout, 1, OnLoadTimeout);
    }

    protected override void OnShown()
    {
        base.OnShown();
        _processer.StartProcess(OnProcessEnd);
    }

    /// <summary>
    /// The result flag is ignored; any outcome closes the window.
    /// </summary>
    private void OnProcessEnd(bool param)
    {
        Close();
    }

    private void OnLoadTimeout(object param)
    {
        Close();
    }
}
