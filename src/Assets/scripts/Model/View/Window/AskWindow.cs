/*
 * Modal prompt that shows UBB text with confirm, cancel and close buttons. Close and cancel both
 * fire onCancel and confirm fires onConfirm. Each button starts the standard scale fade-out, and
 * the window closes itself in OnStandFadeOut once that fade-out ends.
 */
using FairyGUI;

/// <summary>
/// 询问窗口
/// </summary>
public class AskWindow : WindowExtend
{
	/// <summary>
	/// 显示内容
	/// </summary>
	private string _ubbContent = null;
	private UI.Common.UIAskFrame _uiPanel;
	public EventListener onConfirm;
	public EventListener onCancel;

	protected AskWindow()
	{
		useModal = true;
		// The listeners are created before the window is shown, so callers can subscribe right
		// after construction.
		onConfirm = new EventListener(this, "onConfirm");
		onCancel = new EventListener(this, "onCancel");
	}

	public AskWindow(string ubbContent)
		: this()
	{
		_ubbContent = ubbContent;
	}

	protected override void OnInit()
	{
		base.OnInit();
 
		_uiPanel = base.contentPane as UI.Common.UIAskFrame;

		InitView();
		InitControl();

		StandScaleFadeIn();
	}

    /// <summary>
    /// 初始化显示
    /// </summary>
    private void InitView()
    {
        _uiPanel.txtContent.text = _ubbContent;
    } 

	/// <summary>
	/// 初始化消息事件
	/// </summary>
	private void InitControl()
	{
		_uiPanel.btnClose.onClick.Add(OnCloseClick);
		_uiPanel.btnCancel.onClick.Add(OnCloseClick);
		_uiPanel.btnConfirm.onClick.Add(OnConfirmClick);
	}

	/// <summary>
	/// 点击关闭按钮事件
	/// </summary>
	private void OnCloseClick(EventContext context)
	{
		// Cancel fires before the fade-out starts, while confirm starts the fade-out first and
		// then fires.
		onCancel.Call();
		StandScaleFadeOut();
	}

	/// <summary>
	/// 点击确认按钮事件
	/// </summary>
	protected virtual void OnConfirmClick(EventContext context)
	{
		StandScaleFadeOut();
        onConfirm.Call();
	}

	/// <summary>
	/// Closing here instead of in the click handlers lets the fade-out animation finish before the
	/// window goes away.
	/// </summary>
	protected override void OnStandFadeOut(object param)
	{
		Close();
    }

}
