/*
 * Shows a non-touchable full-screen text toast. It plays a fade-in, waits KEEP_IN seconds from
 * OnInit, and plays the fade-out. It then closes FADE_OUT_DURATION seconds later, about 2.5 s in
 * total. Dispose cancels both timers and stops the fade-out, so no callback reaches the cleared
 * panel.
 */
using FairyGUI;
using UI.Common;

/// <summary>
/// 闪烁文字提示弹窗
/// </summary>
public class FlashTipWindow : WindowExtend
{
    /// <summary>
    /// This is measured from OnInit, so it includes the fade-in time.
    /// </summary>
    private const float KEEP_IN          = 1.3f;
    private const float FADE_OUT_DURATION = 1.2f;

    private UIFlashTipFrame _uiPanel;
    /// <summary>
    /// 内容
    /// </summary>
    private string _content              = string.Empty;

    public FlashTipWindow(string content)
    {
        _content = content;
        fitType = FitScreen.FullScreen;
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnFadeOut);
        Timers.inst.Remove(FadeOutComplete);
        _uiPanel.tFadeOut.Stop();
        _uiPanel = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _uiPanel = base.contentPane as UIFlashTipFrame;

        _uiPanel.touchable = false;
        _uiPanel.txtTips.text = _content;
        _uiPanel.tlFadeIn.Play();


        Timers.inst.Add(KEEP_IN, 1, OnFadeOut);
    }

    private void OnFadeOut(object param)
    {
        _uiPanel.tFadeOut.Play();
        // The close timer starts together with the fade-out transition, so this duration should
        // cover that transition.
        Timers.inst.Add(FADE_OUT_DURATION, 1, FadeOutComplete);
    }

    private void FadeOutComplete(object param)
    {
        Close();
    }
}
