/*
 * A modal settings panel that fades in when shown and, on close, fades out and closes half a
 * second later through a one-shot timer.
 */
using FairyGUI;
using UI.Lobby;
using UnityEngine;

public class SettingWindow : WindowExtend
{
    private UISettingFrame _frmSetting;

    public SettingWindow()
    {
        useModal = true;
        modalAlpha = 0.7f;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        // Removes the pending delayed close in case the window is disposed before the 0.5 second
        // timer fires.
        Timers.inst.Remove(OnDelayClose);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _frmSetting = contentPane as UISettingFrame;

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        _frmSetting.tlFadeIn.Play();
    }

    private void InitView()
    {
        _frmSetting.InitSetting();
    }

    private void InitControl()
    {
        _frmSetting.btnClose.onClick.Add(OnCloseClick);
    }

    void OnCloseClick()
    {
        // The handler is removed first, so taps during the fade cannot queue a second delayed
        // close.
        _frmSetting.btnClose.onClick.Remove(OnCloseClick);
        _frmSetting.tlFadeOut.Play();
        Timers.inst.Add(0.5f, 1, OnDelayClose);
    }

    void OnDelayClose(object param)
    {
        Close();
    }
}
