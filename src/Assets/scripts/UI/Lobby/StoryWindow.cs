/*
 * A modal panel for the currently selected picture. A picture already passed shows state 0, with
 * its story text loaded asynchronously; otherwise state 1 shows the picture info. Either button
 * detaches both handlers, fades the panel out and closes it half a second later. The start button
 * also sends a message to begin the jigsaw just before closing.
 */
using FairyGUI;
using UI.Lobby;

public class StoryWindow : WindowExtend
{
    private UIStoryFrame _frmStory;
    private bool _joinAfterClose;

    public StoryWindow()
    {
        useModal = true;
        modalAlpha = 0.7f;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        Timers.inst.Remove(OnDelayClose);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _frmStory = contentPane as UIStoryFrame;

        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        UIFadeProxy.FadeIn(_frmStory);
    }

    private void InitView()
    {
        if (RecordModel.inst.HasPassed(GameSltInfo.CurSltPictureId))
        {
            _frmStory.ctrlState.selectedIndex = 0;
            AsyncGameDataUtil.AsyncCachePictureStory(GameSltInfo.CurSltPictureId, OnStoryCached);
        }
        else
        {
            _frmStory.ctrlState.selectedIndex = 1;
            _frmStory.comPicture.InitPictureInfo(GameSltInfo.CurSltPictureId);
        }
    }

    private void OnStoryCached(int id, string txt)
    {
        // The story arrives asynchronously and may come after disposal, so the text is set only
        // while the panel still exists.
        if (this.isDisposed || this._frmStory == null)
        {
            return;
        }

        _frmStory.lblStory.text = txt;
    }

    private void InitControl()
    {
        _frmStory.btnClose.onClick.Add(OnCloseClick);
        _frmStory.btnStartJigsaw.onClick.Add(OnStartClick);
    }

    void OnStartClick(EventContext context)
    {
        _joinAfterClose = true;
        OnClose();
    }

    void OnCloseClick()
    {
        _joinAfterClose = false;
        OnClose();
    }

    void OnClose()
    {
        // Both handlers are removed, so a second tap during the fade cannot schedule another
        // close.
        _frmStory.btnClose.onClick.Remove(OnCloseClick);
        _frmStory.btnStartJigsaw.onClick.Remove(OnStartClick);
        UIFadeProxy.FadeOut(_frmStory, () => { });
        Timers.inst.Add(0.5f, 1, OnDelayClose);
    }

    private void OnDelayClose(object param)
    {
        // The start message is sent after the fade delay, just before Close.
        if (_joinAfterClose)
        {
            Message.Send(MsgType.LOBBY_START_JIGSAW_FROM_STORY);
        }

        Close();
    }
}
