/*
 * A modal prompt that downloads one picture's file and then builds a playable illustration from
 * it. Clicking download moves the state controller from 0 to 1 and starts the download, and each
 * frame shows loader progress as a percentage. On completion the file is marked loaded and the
 * illustration is generated: success opens the split window, failure shows a confirm tip, and the
 * window closes after either outcome unless the picture is flagged live. A click on the modal
 * layer closes the window only in state 0 and only while it is the top window.
 */
using System.IO;
using FairyGUI;
using UI.GamePlay;
using UnityEngine;

public class DownLoadWindow : WindowExtend
{
    private PictureInfo _curInfo;
    private UIDownloadTipFrame _frmDownload;

    public DownLoadWindow(PictureInfo info)
    {
        _curInfo = info;
        useModal = true;
        modalAlpha = 0.7f;
    }

    public override void Dispose()
    {
        ReleaseControl();
        _frmDownload = null;
        _curInfo = null;
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmDownload = contentPane as UIDownloadTipFrame;
        InitView();
        InitControl();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // CurProgress is scaled by 100 and formatted with two decimals, so 0.4567 shows as
        // "45.67%".
        _frmDownload.lblProgress.text = (LoaderCluster.inst.CurProgress * 100).ToString("f2") + "%";
    }

    private void InitView()
    {
        _frmDownload.ctrlState.selectedIndex = 0;
    }

    private void InitControl()
    {
        _frmDownload.btnDown.onClick.Add(OnDownClick);
        // The modal layer is shared through GRoot, so ReleaseControl has to remove this handler
        // again in Dispose.
        GRoot.inst.modalLayer.onClick.Add(OnModalClick);
    }

    private void ReleaseControl()
    {
        GRoot.inst.modalLayer.onClick.Remove(OnModalClick);
        _frmDownload.btnDown.onClick.Remove(OnDownClick);
    }

    private void OnDownClick()
    {
        _frmDownload.ctrlState.selectedIndex = 1;
        // The third argument joins the same file name under "Illustrate/", and OnDownLoaded hands
        // that same path to GenerateIllumate4Play.
        JigsawAssetUtil.DownloadFile(Path.Combine(GamePath.IMG_RES_ROOT_URL, _curInfo.file), OnDownLoaded,
            Path.Combine("Illustrate/", _curInfo.file));
    }

    //点击除遮罩区域
    private void OnModalClick()
    {
        // The modal layer is shared, so a click is ignored unless this window is on top.
        if (!base.root.GetTopWindow().Equals(this))
        {
            return;
        }

        // State 0 is idle; once OnDownClick sets 1, a modal click no longer closes the window
        // during the download.
        if (_frmDownload.ctrlState.selectedIndex == 0)
        {
            Close();
        }
    }

    private void OnDownLoaded(byte[] param)
    {
        if (param != null)
        {
            // A downloaded picture flagged live returns here without being marked, generated or
            // closed.
            if (_curInfo.live)
            {
                return;
            }

            GameModel.inst.MarkFileLoaded(_curInfo.file, false, true);
            JigsawAssetBroker.GenerateIllumate4Play(Path.Combine("Illustrate/", _curInfo.file), (success) =>
            {
                if (success)
                {
                    WindowManager.Open(WindowId.SPLIT);
                }
                else
                {
                    WinTool.ShowConfirm(GameText.TIPS_0, null);
                }

                Close();
            });
        }
        else
        {
            WinTool.ShowConfirm(GameText.TIPS_0, null);
            Close();
        }
    }
}
