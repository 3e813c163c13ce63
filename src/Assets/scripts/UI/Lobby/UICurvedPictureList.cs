/*
 * Shows pictures in a horizontally scrolling virtual list with three placeholder entries padded on
 * each side, so the first and last real picture can still reach the selection slot. The selection
 * is the first visible item plus DELTA_CNT. It is held in _cachedIdx and reported through
 * OnSltChanged when a scroll ends or when SetPictures or Scroll2Picture runs. The component also
 * paints itself into a render texture and re-wraps that texture in _texShadow whenever it changes.
 * ConstructFromXML must bind the children before ConstructFromResource reads them, and SetPictures
 * must run before any of the lookup methods.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Common;
using UnityEngine;

namespace UI.Lobby
{
    public class UICurvedPictureList : GComponent
	{
        /// <summary>
        /// These are shared by every instance and overwritten by whichever instance was constructed
        /// last; Dispose clears only MiddlePosCache.
        /// </summary>
        public static Transform MiddlePosCache;
        public static Transform LeftPosCache;
        /// <summary>
        /// This is the world-space x distance from gpLeft to gpMiddle, recomputed by OnWidthChange.
        /// </summary>
        public static float _deltaHalf;

        private PackageInfo _curInfo;
        /// <summary>
        /// This is the padded id list: -3, -2, -1, then the real ids, then -4, -5, -6. A real
        /// picture's list index is therefore its position plus DELTA_CNT.
        /// </summary>
        private List<int> _lstPictureId;
        private int _curPictureId;

        /// <summary>
        /// The same id must be passed to EnterPaintingMode and LeavePaintingMode.
        /// </summary>
        private int _paintId = 1024;
        private NTexture _texShadow;

        /// <summary>
        /// Records when a click started a scroll; OnScrollingSound ignores scroll events within 0.6
        /// seconds of it.
        /// </summary>
        private float _lastClickSweepSec;
        /// <summary>
        /// This is the selected index into the padded list. -1 means none, and SetPictures resets
        /// it so the next OnSltUpdate is not skipped.
        /// </summary>
        private int _cachedIdx;
        private int _lastSoundCacheIdx = -1;
        /// <summary>
        /// This is the count of placeholders on each side, and also the offset between the selected
        /// index and the first visible child.
        /// </summary>
        private const int DELTA_CNT = 3;

        public DelegateDef.calleeInt2Void OnPictureClick;
        public DelegateDef.calleeInt2Void OnSltChanged;
        public DelegateDef.calleeVoid OnShadowTexUpdate;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.gpLeft = (FairyGUI.GGraph)this.GetChild("gpLeft");
            this.gpMiddle = (FairyGUI.GGraph)this.GetChild("gpMiddle");
            this.lstPictures = (FairyGUI.GList)this.GetChild("lstPictures");

        }
        /// <summary>
        /// Order matters: the position transforms are cached, InitView enters painting mode and
        /// makes the list virtual, InitControl hooks events, and OnWidthChange computes _deltaHalf
        /// once without waiting for a size event.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            MiddlePosCache = this.gpMiddle.displayObject.cachedTransform;
            LeftPosCache = this.gpLeft.displayObject.cachedTransform;
            InitView();
            InitControl();
            OnWidthChange();
        }

        /// <summary>
        /// The painting hook is removed while displayObject still exists, before base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            this.ReleaseShadowTex();
            OnSltChanged = null;
            OnShadowTexUpdate = null;
            MiddlePosCache = null;
            base.Dispose();
        }

        /// <summary>
        /// Example: ids [10,20,30] with no selection give _curPictureId 10 and the padded list
        /// [-3,-2,-1,10,20,30,-4,-5,-6]. IndexOf(10) is 3, so tgtIdx is 0 and item 0 becomes the
        /// first visible item, which leaves 10 in the selection slot. An empty list with no
        /// selection throws at _lstPictureId[0].
        /// </summary>
        public void SetPictures(IList<int> lstPictureId, int selectPicture = -1, bool anm = true)
        {
            _cachedIdx = -1;
            _lstPictureId = lstPictureId.ToList();
            // The default is taken before padding, so it is the first real id and never a
            // placeholder.
            _curPictureId = selectPicture == -1 ? _lstPictureId[0] : selectPicture;
            _lstPictureId.Insert(0, -1);
            _lstPictureId.Insert(0, -2);
            _lstPictureId.Insert(0, -3);
            _lstPictureId.Add(-4);
            _lstPictureId.Add(-5);
            _lstPictureId.Add(-6);
            this.lstPictures.numItems = _lstPictureId.Count;

            // An id that is missing gives IndexOf -1, which equals the reset _cachedIdx, so
            // OnSltUpdate returns without firing OnSltChanged.
            OnSltUpdate(_lstPictureId.IndexOf(_curPictureId));
            int tgtIdx = _cachedIdx - DELTA_CNT;
            if (anm)
            {
                InitPos4ScrollAnm(tgtIdx);
            }
            lstPictures.ScrollToView(tgtIdx, true);
        }

        /// <summary>
        /// Unknown ids and the current selection are ignored. The selection updates at once, so
        /// when the scroll ends OnScrollEnd computes the same index and OnSltUpdate returns early.
        /// </summary>
        public void Scroll2Picture(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (-1 == idx)
            {
                return;
            }
            if (_cachedIdx == idx)
            {
                return;
            }
            OnSltUpdate(idx);
            lstPictures.ScrollToView(_cachedIdx - DELTA_CNT, true);
        }

        /// <summary>
        /// Only holders the virtual list has currently realized are searched. If the picture is
        /// scrolled out of view, nothing plays. The holder's idx is set in OnRenderPage.
        /// </summary>
        public void PlayLit(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (idx == -1)
            {
                return;
            }
            foreach (var o in this.lstPictures.GetChildren())
            {
                var holder = o as UICurvedPictureItemHolder;
                if (null != holder && holder.idx == idx)
                {
                    holder.comPicture.comPictureMark.RefreshInfo();
                    holder.comPicture.comPictureMark.comNewRecord.PlayNewRecord();
                    UISettleEffectCom.PlayEffect(holder);
                    break;
                }
            }
        }

        public void PlayUnlock(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (idx == -1)
            {
                return;
            }
            foreach (var o in this.lstPictures.GetChildren())
            {
                var holder = o as UICurvedPictureItemHolder;
                if (null != holder && holder.idx == idx)
                {
                    UIUnlockEffectCom.PlayEffect(holder);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns Rect.zero both for unknown ids and for pictures whose holder is not currently
        /// realized.
        /// </summary>
        public Rect CalPictureRect(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (idx == -1)
            {
                return Rect.zero;
            }
            foreach (var o in this.lstPictures.GetChildren())
            {
                var holder = o as UICurvedPictureItemHolder;
                if (null != holder && holder.idx == idx)
                {
                    return holder.CalIconRect();
                }
            }
            return Rect.zero;
        }

        /// <summary>
        /// This stays null until OnRenderImage first runs.
        /// </summary>
        public NTexture texCached
        {
            get
            {
                return _texShadow;
            }
        }

        public void PlayFullUnlock(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (idx == -1)
            {
                return;
            }
            for (int i = 0, n = this.lstPictures.numChildren; i < n; i++)
            {
                var holder = this.lstPictures.GetChildAt(i) as UICurvedPictureItemHolder;
                if (null != holder && holder.idx == idx)
                {
                    UIUnlockEffectCom.PlayEffect(holder, UIAnmCfg.fullPackUnlockClumpDur);
                    break;
                }
            }
        }

        /// <summary>
        /// Every realized holder except the target gets OnUnlocked, including holders rendered as
        /// placeholders.
        /// </summary>
        public void PlayUnlockOthers(int pictureId)
        {
            int idx = _lstPictureId.IndexOf(pictureId);
            if (idx == -1)
            {
                return;
            }
            for (int i = 0, n = this.lstPictures.numChildren; i < n; i++)
            {
                var holder = this.lstPictures.GetChildAt(i) as UICurvedPictureItemHolder;
                if (null != holder && holder.idx != idx)
                {
                    holder.OnUnlocked();
                }
            }
        }

        private void InitView()
        {
            this.InitShadowTex();
            // In a virtual list only the visible items exist and they are recycled, so item state
            // must come from OnRenderPage.
            lstPictures.SetVirtual();
            lstPictures.itemRenderer = this.OnRenderPage;
        }

        private void InitControl()
        {
            this.onSizeChanged.Add(OnWidthChange);
            lstPictures.scrollPane.onScroll.Add(OnScrollingSound);
            lstPictures.scrollPane.onScrollEnd.Add(OnScrollEnd);
            lstPictures.onClickItem.Add(OnItemClick);
        }

        /// <summary>
        /// click_idx is the first-visible index that would put the clicked item in the selection
        /// slot. Example: clicking item 5 gives 2. If 2 is already first in view, the item is
        /// selected and OnPictureClick fires; otherwise the list scrolls there.
        /// </summary>
        private void OnItemClick(EventContext context)
        {
            var item = context.data as UICurvedPictureItemHolder;
            int click_idx = item.idx - DELTA_CNT;
            // The left placeholders at indices 0 to 2 give negative values and are ignored.
            if (click_idx < 0)
            {
                //空占位
                return;
            }

            int scrollIdx = this.lstPictures.GetFirstChildInView();
            if (click_idx != scrollIdx)
            {
                this.lstPictures.ScrollToView(click_idx, true);
                _lastClickSweepSec = Time.time;
            }
            else
            {
                OnPictureClick(_curPictureId);
            }
        }

        private void OnWidthChange(EventContext context = null)
        {
            _deltaHalf = (gpMiddle.displayObject.cachedTransform.position - gpLeft.displayObject.cachedTransform.position).x;
        }

        /// <summary>
        /// Runs on every scroll event but acts only when the first visible index changes, and
        /// returns when a click started the scroll less than 0.6 seconds earlier.
        /// </summary>
        private void OnScrollingSound(EventContext context)
        {
            int idx = this.lstPictures.GetFirstChildInView();
            if (idx == _lastSoundCacheIdx)
            {
                return;
            }
            _lastSoundCacheIdx = idx;
            var deltaT = Time.time - _lastClickSweepSec;
            if (deltaT <= 0.6f)
            {
                return;
            }
        }

        /// <summary>
        /// Example: with first visible child 4, the selected padded index becomes 7.
        /// </summary>
        private void OnScrollEnd(EventContext context)
        {
            int idx = this.lstPictures.GetFirstChildInView();
            if (idx < 0)
            {
                return;
            }
            idx += DELTA_CNT;
            OnSltUpdate(idx);
        }

        /// <summary>
        /// Copies the list's selectedIndex into _cachedIdx without firing OnSltChanged.
        /// </summary>
        private void OnTestScrollEnd(EventContext context)
        {
            int idx = lstPictures.selectedIndex;
            if (_cachedIdx != idx)
            {
                _cachedIdx = idx;
            }
        }

        /// <summary>
        /// The index is stored on the holder because PlayLit, CalPictureRect and the other lookups
        /// match holders by it. The camera and gallery ids are tested before the generic negative
        /// test, so every other negative id, including all six placeholders, renders empty.
        /// </summary>
        private void OnRenderPage(int index, GObject item)
        {
            UICurvedPictureItemHolder holder = item as UICurvedPictureItemHolder;
            holder.idx = index;
            int pictureId = _lstPictureId[index];
            if (pictureId == VirtualPictureId.PICTURE_CAMERA)
            {
                holder.ShowCamera();
            }
            else if (pictureId == VirtualPictureId.PICTURE_GALLERY)
            {
                holder.ShowGallery();
            }
            else if (pictureId < 0)
            {
                holder.ShowEmpty();
            }
            else
            {
                holder.ShowPicture(_lstPictureId[index], index);
            }
        }

        /// <summary>
        /// Repeated indices are ignored. idx must be a valid index into _lstPictureId unless it
        /// equals _cachedIdx.
        /// </summary>
        private void OnSltUpdate(int idx)
        {
            if (_cachedIdx == idx)
            {
                return;
            }
            _cachedIdx = idx;
            _curPictureId = _lstPictureId[idx];
            if (null != OnSltChanged)
            {
                OnSltChanged(_curPictureId);
            }
        }

        /// <summary>
        /// Painting mode renders the component into a render texture and raises onPaint, which
        /// OnRenderImage uses to track that texture.
        /// </summary>
        private void InitShadowTex()
        {
            _texShadow = null;
            this.displayObject.EnterPaintingMode(_paintId, null);
            this.displayObject.onPaint += this.OnRenderImage;
        }

        private void ReleaseShadowTex()
        {
            this.displayObject.onPaint -= this.OnRenderImage;
            this.displayObject.LeavePaintingMode(_paintId);
        }

        /// <summary>
        /// The existing NTexture is kept while the native render texture is unchanged. When the
        /// texture changes, it is wrapped on first use or reloaded after that, and only then is
        /// OnShadowTexUpdate raised.
        /// </summary>
        private void OnRenderImage()
        {
            if (this.isDisposed)
            {
                return;
            }
            RenderTexture rt = (RenderTexture)this.displayObject.paintingGraphics.texture.nativeTexture;
            if (_texShadow != null && _texShadow.nativeTexture == rt)
            {
                return;
            }

            if (_texShadow == null)
            {
                _texShadow = new NTexture(rt);
            }
            else
            {
                _texShadow.Reload(rt, null);
            }
            if (null != OnShadowTexUpdate)
            {
                OnShadowTexUpdate();
            }
        }

        /// <summary>
        /// 入场动画的乱象解决
        /// </summary>
        private void InitPos4ScrollAnm(int idxTgt)
        {
            // Only when the target is below DELTA_CNT does it first jump without animation to
            // index 6, clamped to the last index. The animated scroll in SetPictures then moves
            // back toward the start. Example: two real pictures give a count of 8, target 0, and
            // an anchor of 6.
            int refreshAnchorIdx = 0;
            if (idxTgt < DELTA_CNT)
            {
                refreshAnchorIdx += 6;
            }
            if (refreshAnchorIdx > (_lstPictureId.Count - 1))
            {
                refreshAnchorIdx = _lstPictureId.Count - 1;
            }
            if (refreshAnchorIdx > 0)
            {
                this.lstPictures.ScrollToView(refreshAnchorIdx);
            }
        }

        public static UICurvedPictureList CreateInstance()
		{
			// Builds the CurvedPictureList component from the Lobby package and casts it to this
			// class.
			return (UICurvedPictureList)UIPackage.CreateObject("Lobby","CurvedPictureList");
		}

		public const string URL = "ui://37b09f24sos8wcl";

		/// <summary>
		/// These are bound by name in ConstructFromXML.
		/// </summary>
		public GGraph gpLeft;
		public GGraph gpMiddle;
		public GList lstPictures;
	}
}
