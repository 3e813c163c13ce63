/*
 * Fetches an icon texture by name through JigsawAssetBroker and shows it, tracking LOADING, DONE
 * and NONE in the state controller. The component owns the texture and frees it on refresh or
 * Dispose. PopTex hands ownership to the caller instead. With autoLoad off, setting icon only
 * records the name, and Load starts the fetch.
 */
using UnityEngine;
using FairyGUI;

namespace UI.Common
{
    /// <summary>
    /// 自动管理 加载中 完成状态 失败也是显示 完成 头像只对头像
    /// </summary>
    public partial class UIAsyncIconCom
    {
        /********** field **********/
        private ASYNC_ICON_STATE _curState;
        private string _strIconName;
        private string _strTexName;
        private NTexture _tex;
        private bool disposed;

        public bool autoLoad = true;

        /********** override **********/
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _curState = ASYNC_ICON_STATE.MAX;
        }

        public override void Dispose()
        {
            disposed = true;

            if (_tex != null)
                _tex.Dispose();

            base.Dispose();
        }

        /********** properties **********/
        public override string icon
        {
            get { return _strIconName; }
            set
            {
                // Null or empty names are ignored, so assigning empty does not clear the current
                // icon.
                if (string.IsNullOrEmpty(value) || _strIconName == value)
                    return;

                _strIconName = value;

                if (autoLoad)
                    RefreshIcon();
            }
        }

        /********** function **********/
        public void Load()
        {
            RefreshIcon();
        }

        /// 拿走 原图 注意使用完毕后 需要Dispose
        public NTexture PopTex()
        {
            if (_tex == null)
                return null;

            // Clearing the field and the image means Dispose and later refreshes no longer free
            // the texture; the caller must.
            NTexture tex = _tex;
            _tex = null;
            imgIcon.texture = null;
            return tex;
        }

        /// <summary>
        /// Gives access without transferring ownership. The texture is disposed on the next refresh
        /// or on Dispose.
        /// </summary>
        public NTexture texShare
        {
            get
            {
                return _tex;
            }
        }

        private void RefreshIcon()
        {
            // _strTexName records the last name actually requested. Load with an unchanged name
            // therefore does nothing, unlike UIAsyncHeadCom.Load.
            if (_strTexName == _strIconName)
                return;

            _strTexName = _strIconName;

            if (_tex != null)
                _tex.Dispose();
            
            _tex = null;

            this.ChangeState(ASYNC_ICON_STATE.LOADING);
            
            JigsawAssetBroker.FetchIconTexAsync(_strTexName, (tex) =>
            {
                // Results arriving after Dispose are dropped, so no texture is created for a freed
                // component.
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
                }
            }, true);
        }

        private void ChangeState(ASYNC_ICON_STATE state)
        {
            if (_curState == state)
                return;

            _curState = state;
            ctrlState.selectedIndex = (int)_curState;

            touchable = _curState == ASYNC_ICON_STATE.DONE;
        }
    }
}
