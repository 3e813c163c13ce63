/*
 * Loads an icon only while the component is on screen. Setting icon discards the current texture
 * and derives a cache path under persistentDataPath/Brief and a remote URL. Loading starts at once
 * if the screen probe reports the component in view, and otherwise when the probe callback reports
 * it entering. A cached file is decoded from disk; otherwise LoaderCluster downloads the bytes,
 * which are saved to the cache and then rendered. Leaving the screen cancels a pending download,
 * and calleeIconRendered fires whenever a texture is shown.
 */
using UnityEngine;
using FairyGUI;
using System.IO;
using DG.Tweening;
using System.Timers;
using UI.Common;

namespace UI.Common
{
    /// <summary>
    /// 懒加载 头像组件
    /// </summary>
    public partial class UIAsyncInViewIconCom
    {
        /********** field **********/
        private ASYNC_ICON_STATE _curState;

        private string _strIconName;
        /// <summary>
        /// True while nothing has been rendered for the current name. It gates AsyncShowIcon, so
        /// coming back on screen after a render does not load again.
        /// </summary>
        private bool _iconInvalid;
        private string _strUrl;
        private string _strPathLocal;

        private NTexture _tex;
        private bool disposed;

        /********** callback **********/
        public DelegateDef.calleeVoid calleeIconRendered;

        /********** override **********/
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _curState = ASYNC_ICON_STATE.MAX;

            InitControl();

            _iconInvalid = true;
        }

        public override void Dispose()
        {
            // The callback is cleared first, so nothing fires into a caller once disposal begins.
            calleeIconRendered = null;

            disposed = true;

            if (_tex != null)
                _tex.Dispose();

            CancelLoad();
            base.Dispose();
        }

        /********** properties **********/
        public override string icon
        {
            get { return _strIconName; }
            set
            {
                if (_strIconName == value)
                {
                    // An unchanged name does not reload. If the icon is already rendered, the
                    // callback fires again so the caller still gets its notification, for example
                    // when a reused item gets the same icon.
                    if (!_iconInvalid && calleeIconRendered != null)
                        calleeIconRendered();
                    return;
                }

                // Invalid cancels using the old _strUrl, so it must run before the fields are
                // overwritten. Otherwise the cancel would target the new URL.
                Invalid();

                _strIconName = value;

                // For the name "a.png", the cache path is persistentDataPath/Brief/a.png and the
                // URL is IMG_RES_ROOT_URL/a.png.
                _strPathLocal = Path.Combine(Application.persistentDataPath, Path.Combine("Brief/", _strIconName));
                _strUrl = Path.Combine(GamePath.IMG_RES_ROOT_URL, _strIconName);

                if (comScreenProbe.InView)
                    AsyncShowIcon();
            }
        }

        public NTexture texIcon
        {
            get
            {
                return _tex;
            }
        }

        /// 拿走 原图 注意使用完毕后 需要Dispose
        public NTexture PopTex()
        {
            // Ownership passes to the caller, so Invalid and Dispose no longer free this texture.
            // imgIcon still refers to it.
            NTexture tex = _tex;
            _tex = null;
            return tex;
        }

        public bool hasLoaded
        {
            get
            {
                return _curState == ASYNC_ICON_STATE.DONE;
            }
        }

        /********** mask **********/
        private void Invalid()
        {
            CancelLoad();

            if (_tex != null)
                _tex.Dispose();
            _tex = null;

            _iconInvalid = true;

            this.ChangeState(ASYNC_ICON_STATE.NONE);
        }

        private void InitControl()
        {
            comScreenProbe.Init(OnInScreenChange);
        }

        private void CancelLoad()
        {
            // Before any name is set, _strUrl is also unset, so there is nothing to cancel.
            if (string.IsNullOrEmpty(_strIconName))
                return;

            // Cancels by URL and handler together, so only this component's request for that URL
            // is withdrawn.
            LoaderCluster.inst.Cancel(_strUrl, OnFileLoaded);
        }

        private void OnInScreenChange(bool inScreen)
        {
            if (inScreen)
            {
                AsyncShowIcon();
            }
            else
            {
                CancelLoad();
            }
        }
        private void AsyncShowIcon()
        {
            // Skips the load when a texture is already rendered for this name, or when no name has
            // been given.
            if (!_iconInvalid || string.IsNullOrEmpty(_strUrl))
                return;

            this.ChangeState(ASYNC_ICON_STATE.LOADING);

            // A cache hit is decoded synchronously, so the state reaches DONE or NONE before this
            // method returns.
            if (File.Exists(_strPathLocal))
                RenderTexture(JigsawAssetUtil.GenTex(_strPathLocal));
            else
                LoaderCluster.inst.Load(_strUrl, OnFileLoaded);
        }

        private void ChangeState(ASYNC_ICON_STATE state)
        {
            if (_curState == state)
                return;

            _curState = state;
            ctrlState.SetSelectedIndex((int)_curState);

            touchable = _curState == ASYNC_ICON_STATE.DONE;
        }



        private void OnFileLoaded(byte[] bytes)
        {
            // The early return leaves _iconInvalid true, so the next time the component enters the
            // screen it tries again.
            if (bytes == null || bytes.Length == 0)
            {
                Debug.Log("Fail 2 load");
                this.ChangeState(ASYNC_ICON_STATE.NONE);
                return;
            }

            // Saving the downloaded bytes lets later showings of the same name read from disk
            // instead of the network.
            if (!string.IsNullOrEmpty(_strPathLocal))
                JigsawAssetUtil.Save2Local(_strPathLocal, bytes, false);

            Texture2D tex = JigsawAssetUtil.GenTex(bytes);
            RenderTexture(tex);
        }

        private void RenderTexture(Texture2D tex)
        {
            // After Dispose no texture is created, though a finished download has already been
            // written to the cache.
            if (disposed)
                return;

            if (tex == null)
            {
                this.ChangeState(ASYNC_ICON_STATE.NONE);
            }
            else
            {
                _tex = new NTexture(tex);

                imgIcon.texture = _tex;
                this.ChangeState(ASYNC_ICON_STATE.DONE);

                if (calleeIconRendered != null)
                    calleeIconRendered();
            }

            // This also runs when decoding gave null. A failed decode is therefore not retried on
            // re-entering the screen until icon changes.
            _iconInvalid = false;
        }
    }
}
