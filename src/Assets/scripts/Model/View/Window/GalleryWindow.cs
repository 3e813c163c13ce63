/*
 * Plays the completion sequence for a finished picture in a full-screen modal window. At init it
 * copies the preview texture from UIPreviewCom into the gallery wall and the scaling image, so the
 * scale-in starts at the preview's size. With no preview, it builds its own texture from TexPool
 * and takes the start scale from the screen shape. On show it plays an effect; after 1.3 s it
 * sends the picture back to the stage and starts the scale-in and mask-out. After 2.3 s it lights
 * up the wall and, when the picture has a description, loads its story asynchronously. Dispose
 * cancels both timers, the message listener and the button handler.
 */
using FairyGUI;
using UI.GamePlay;
using UnityEngine;

public class GalleryWindow : WindowExtend
{
    private UIGalleryFrame _frmGallery;

    /// <summary>
    /// Set only by ErrorAdaptInit; it is the one texture this window creates and releases in
    /// Dispose.
    /// </summary>
    private NTexture _texBig;

    public GalleryWindow()
    {
        useModal = true;
        modalAlpha = 0;
        closeWhenClickModal = false;
        fitType = FitScreen.FullScreen;
    }

    public override void Dispose()
    {
        if (_texBig != null)
        {
            // The field is cleared after Dispose, so a second Dispose skips this block.
            _texBig.Reload(null, null);
            _texBig.Dispose();
            _texBig = null;
        }

        ReleaseControl();

        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmGallery = contentPane as UIGalleryFrame;
        InitView();
        InitControl();
    }

    protected override void OnShown()
    {
        base.OnShown();

        _frmGallery.comEffect.t0.Play();

        // Both delays are counted from show, so the light-up runs one second after the sweep.
        Timers.inst.Add(1.3f, 1, OnDelaySweepPicture);
        Timers.inst.Add(2.30f, 1, OnDelayLitUp);
    }

    private void OnDelaySweepPicture(object param)
    {
        Message.Send(MsgType.GAME_PICTURE_BACK_TO_STAGE);

        _frmGallery.ctrlState.SetSelectedIndex(2);

        _frmGallery.tlScaleIn.Play();

        _frmGallery.comGalleryWall.tlMaskout.Play();
    }

    private void OnDelayLitUp(object param)
    {
        // With a description, the story panel shows and the name is filled now, while the story
        // text arrives later through OnStoryCached; without one, the story panel stays hidden.
        if (GameSltInfo.CurSltPictureInfo.hasDesc)
        {
            _frmGallery.comGalleryWall.ctrlStory.selectedIndex = 1;
            _frmGallery.comGalleryWall.lblName.text = GameSltInfo.CurSltPictureInfo.name;

            AsyncGameDataUtil.AsyncCachePictureStory(GameSltInfo.CurSltPictureId, OnStoryCached);
        }
        else
        {
            _frmGallery.comGalleryWall.ctrlStory.selectedIndex = 0;
        }

        _frmGallery.comGalleryWall.ctrlState.selectedIndex = 1;
        _frmGallery.comGalleryWall.tlLitUp.Play();
    }

    private void InitView()
    {
        var comCache = UIPreviewCom.inst;
        if (comCache != null)
        {
            _frmGallery.comGalleryWall.imgIcon.texture = comCache.imgPreview.texture;
            _frmGallery.imgScale.texture = comCache.imgPreview.texture;
            // The start scale is the preview width over the icon width: a 300-wide preview and a
            // 600-wide icon give 0.5, so the image grows from half size.
            float scale = comCache.width / _frmGallery.comGalleryWall.imgIcon.width;
            _frmGallery.tlScaleIn.SetValue("beginValue", scale, scale);
        }
        else
        {
            ErrorAdaptInit();
        }

        // All controllers start at index 0; OnDelaySweepPicture and OnScaleEnd later move the
        // frame to state 2.
        _frmGallery.ctrlState.SetSelectedIndex(0);
        _frmGallery.comGalleryWall.ctrlState.selectedIndex = 0;
        _frmGallery.comGalleryWall.ctrlStory.selectedIndex = 0;
    }

    private void InitControl()
    {
        _frmGallery.comGalleryWall.btnSettle.onClick.Add(OnSettleClick);
        Message.AddListener(MsgType.GAME_PICTURE_SCALE_END, OnScaleEnd);
    }

    private void ReleaseControl()
    {
        Timers.inst.Remove(OnDelaySweepPicture);
        Timers.inst.Remove(OnDelayLitUp);
        Message.RemoveListener(MsgType.GAME_PICTURE_SCALE_END, OnScaleEnd);
        _frmGallery.comGalleryWall.btnSettle.onClick.Remove(OnSettleClick);
    }

    private void OnSettleClick(EventContext context)
    {
        WindowManager.Open(WindowId.SETTLE);
        // Hiding the button after opening settlement keeps a second click from opening it again.
        _frmGallery.comGalleryWall.btnSettle.visible = false;
    }

    private void OnScaleEnd(object obj)
    {
        _frmGallery.ctrlState.SetSelectedIndex(2);
    }

    private void OnCloseClick()
    {
        Timers.inst.Add(.5f, 1, OnDelayClose);
    }

    private void OnDelayClose(object param)
    {
        Close();
    }

    private void ErrorAdaptInit()
    {
        // The fallback scale fits the icon to the screen: at or above the ratio threshold it uses
        // height, below it width. For 1920x1080 the ratio is about 1.78, so the scale is 1080 over
        // the icon's height.
        float scrRatio = base.width / base.height;
        float scale = 1f;

        if (scrRatio >= 1.3888888)
        {
            scale = base.height / _frmGallery.comGalleryWall.imgIcon.height;
        }
        else
        {
            scale = base.width / _frmGallery.comGalleryWall.imgIcon.width;
        }

        _frmGallery.tlScaleIn.SetValue("beginValue", scale, scale);

        _texBig = new NTexture(TexPool.inst.texIllumate);

        _frmGallery.comGalleryWall.imgIcon.texture = _texBig;
        _frmGallery.imgScale.texture = _texBig;
    }

    private void OnStoryCached(int id, string t)
    {
        // The story can arrive after the window has closed; this check stops a write into a
        // disposed frame.
        if (isDisposed || _frmGallery == null) { return; }

        _frmGallery.comGalleryWall.lblStory.text = t;
    }
}
