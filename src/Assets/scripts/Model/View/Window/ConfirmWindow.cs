/*
 * Modal notice with UBB content and an optional title. Its confirm and close buttons both just
 * close the window, and no result reaches the caller. The standard scale fade animation is enabled
 * in the constructor.
 */
using FairyGUI;

public class ConfirmWindow : WindowExtend
{
    private UI.Common.UIConfirmFrame _uiPanel;
	private string       _ubbContent;
	private string       _title;
    private ConfirmWindow()
    {
        useModal = true;
        UseStandScaleFadeAnm(); 
    }
	public ConfirmWindow(string ubbContent, string title)
		: this()
	{
		_ubbContent = ubbContent;
		_title = title;
    }

    protected override void OnInit()
    {
        base.OnInit();

        _uiPanel = base.contentPane as UI.Common.UIConfirmFrame;

    	InitView();
	    InitControl();
    }
    /// <summary>
    /// 初始化显示
    /// </summary>
    private void InitView()
    {
        _uiPanel.txtContent.text = _ubbContent;
		// A null or empty title leaves the title text as authored in the package.
		if( !string.IsNullOrEmpty( _title ) )
		{
			_uiPanel.txtTitle.text = _title;
		}
    }

    /// <summary>
    /// 初始化消息事件
    /// </summary>
    private void InitControl()
    {
		// Confirm shares the close handler, so the two buttons behave the same way.
		_uiPanel.btnConfirm.onClick.Add(OnCloseClick);
		_uiPanel.btnClose.onClick.Add( OnCloseClick );
    }

    /// <summary>
    /// 点击关闭按钮事件
    /// </summary>
    private void OnCloseClick()
    {
        Close();
    }
} 
