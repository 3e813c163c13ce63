/*
 * Shows an image downloaded from a URL. Setting icon or calling Load disposes the old texture,
 * moves the state controller to LOADING and starts a download. The callback either builds a
 * texture and moves to DONE, or moves to NONE on a null result. The component is touchable only in
 * DONE.
 */
using UnityEngine;
using FairyGUI;

namespace UI.Common
{
    /// <summary>
    /// 自动管理 加载中 完成状态 失败也是显示 完成 头像只对头像
    /// </summary>
    public partial class UIAsyncHeadCom
    {
        private ASYNC_ICON_STATE _curState;

        private string _strHeadUrl;
        private NTexture _tex;

        private bool disposed;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // MAX differs from LOADING, NONE and DONE, which ChangeState is given, so the first
            // real state always reaches the controller.
            _curState = ASYNC_ICON_STATE.MAX;
        }

        public override void Dispose()
        {
            disposed = true;

            if (_tex != null)
                _tex.Dispose();

            base.Dispose();
        }

        public override string icon
        {
            get { return _strHeadUrl; }
            set
            {
                // Assigning the same URL again does not download again; Load forces a new request.
                if (_strHeadUrl == value)
                    return;

                _strHeadUrl = value;
                RefreshIcon();
            }
        }

        public void Load()
        {
            RefreshIcon();
        }

        private void RefreshIcon()
        {
            if (_tex != null)
                _tex.Dispose();
            imgIcon.texture = _tex = null;

            this.ChangeState(ASYNC_ICON_STATE.LOADING);

            JigsawAssetUtil.DownloadFile(_strHeadUrl, (string url, byte[] bytes) =>
            {
                // Drops the result if the component is disposed or the URL has changed since the
                // request. This stops an older, slower download from replacing a newer image.
                if (disposed || url != _strHeadUrl)
                    return;

                if (bytes == null)
                {
                    this.ChangeState(ASYNC_ICON_STATE.NONE);
                }
                else
                {
                    // A repeated request for the same URL, as from two Load calls, can finish
                    // after one has already set a texture. The earlier texture is freed here.
                    if (_tex != null)
                        _tex.Dispose();
                    _tex = new NTexture(JigsawAssetUtil.GenTex(bytes));

                    imgIcon.texture = _tex;
                    this.ChangeState(ASYNC_ICON_STATE.DONE);
                }
            }, string.Empty);
        }

        private void ChangeState(ASYNC_ICON_STATE state)
        {
            if (_curState == state)
                return;

            _curState = state;
            ctrlState.SetSelectedIndex((int)_curState);
            
            touchable = _curState == ASYNC_ICON_STATE.DONE;
        }
    }
}
