/*
 * Shows a full-screen modal loading screen with a looping animation until a download ends or a
 * timeout fires. When built with a picture id, it downloads that picture's image and reports size,
 * time and success to analytics. On success it marks the file loaded in GameModel, then closes.
 * Without an id it only waits to be closed. The timeout closes the window and shows a tip.
 */
using FairyGUI;
using System.IO;
using UI.Lobby;
using UnityEngine;

public class FullLoadingWindow : WindowExtend
{
    private string _strPictureUrl;
    private string _strFileName;
    private float _startSec;
    private UIFullLoadingTipFrame _frmTips;
    /// <summary>
    /// Seconds before OnLoadTimeout fires: 30 unless the float constructor passes another value.
    /// </summary>
    private float _durTimeout = 30f;

    /// <summary>
    /// -1 means there is no picture to download.
    /// </summary>
    private int _pictureId = -1;

    public FullLoadingWindow()
    {
        Init();
    }

    public FullLoadingWindow(float timeOut)
    {
        Init(timeOut);
    }

    public FullLoadingWindow(int pictureId)
    {
        _pictureId = pictureId;
        Init();
    }

    private void Init(float timeOut = 30)
    {
        _durTimeout = timeOut;
        useModal = true;
        fitType = FitScreen.FullScreen;
        closeWhenClickModal = false;
    }

    public override void Dispose()
    {
        _strFileName = _strPictureUrl = null;
        _pictureId = -1;
        // Removing the timer keeps OnLoadTimeout from closing a window that is already disposed.
        Timers.inst.Remove(OnLoadTimeout);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _frmTips = contentPane as UIFullLoadingTipFrame;
        // A repeat count of -1 makes the loading timeline loop until the window goes away.
        _frmTips.tlLoading.Play(-1, 0, null);

        Timers.inst.Add(_durTimeout, 1, OnLoadTimeout);

        if (_pictureId != -1) { LoadBigPicture(); }
    }

    private void OnLoadTimeout(object param)
    {
        Close();
        WinTool.ShowConfirm(GameText.TIPS_30);
    }

    private void LoadBigPicture()
    {
        PictureInfo info = GameModel.inst.FetchPictureInfo(_pictureId);

        _strFileName = info.file;

        _strPictureUrl = Path.Combine(GamePath.IMG_RES_ROOT_URL, _strFileName);

        // Start time for the duration sent to analytics; realtimeSinceStartup is not affected by
        // Time.timeScale.
        _startSec = Time.realtimeSinceStartup;

        JigsawAssetUtil.DownloadFile(_strPictureUrl, OnDownLoaded, Path.Combine("Illustrate/", _strFileName));
    }

    private void OnDownLoaded(string url, byte[] param)
    {
        // Callbacks for other URLs are ignored, so only this window's own request closes it.
        if (url != _strPictureUrl) { return; }

        float dur = Time.realtimeSinceStartup - _startSec;

        // A null payload means the download failed: analytics gets size 0 and a failure flag, and
        // the user sees a tip, but the window still closes.
        if (param != null)
        {
            AnalysticsUtil.CollectDownloadInfo(_pictureId, _strFileName, param.Length, dur, true);

            GameModel.inst.MarkFileLoaded(_strFileName, false);
        }
        else
        {
            AnalysticsUtil.CollectDownloadInfo(_pictureId, _strFileName, 0, dur, false);
            WinTool.ShowConfirm(GameText.TIPS_31);
        }

        Close();
    }
}
