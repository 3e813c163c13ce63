/*
 * A scrolling list of piece slots, marked as main or not by InitList. Pieces enter the list at
 * random positions during setup, and at the touched row when a dragged piece rolls over the list;
 * they leave again when the drag rolls out. Drag and drop messages pause and resume the swipe
 * gesture and scrolling, and an auto-match message sends the top piece to its correct place. A
 * border filter hides non-border pieces and restores them later, playing a bounce tween on the
 * list each time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.GamePlay
{
    public class UIPieceListCom : GComponent
    {
        public GList lstHolder;
        public const string URL = "ui://36y9pv8tf8f87f";


        /// <summary>
        /// Passed to every piece through Add2UI and compared in InCurList to tell which list a
        /// piece belongs to.
        /// </summary>
        private bool _isMain;
        private SwipeFinger _finger;

        private JigsawModel _modelJigsaw;

        /// <summary>
        /// Indexes into JigsawPool.inst.arrPiece for the pieces removed by FilterBorder, kept so
        /// AddPieceBack can add them again.
        /// </summary>
        private List<int> _lstHidePiece = new List<int>();

        public UIPieceListCom()
        {
        }

        public static UIPieceListCom CreateInstance()
        {
            return (UIPieceListCom) UIPackage.CreateObject("GamePlay", "PieceListCom");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            lstHolder = (GList) GetChild("lstHolder");
        }

        #region 生命周期
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _modelJigsaw = JigsawModel.inst;

            InitView();
            InitControl();
        }

        public override void Dispose()
        {
            ReleaseControl();
            _lstHidePiece = null;
            _modelJigsaw = null;
            base.Dispose();
        }

        #endregion

        private void InitView()
        {
            // These are global UIConfig values, so setting them here affects every FairyGUI
            // component, not only this list.
            UIConfig.touchDragSensitivity = 0;
            UIConfig.touchScrollSensitivity = 0;
            lstHolder.scrollPane.bouncebackEffect = true;
            lstHolder.scrollPane.snapToItem = false;
            lstHolder.scrollPane.inertiaDisabled = false;
            
            lstHolder.scrollPane.touchEffect = true;
        }

        private void InitControl()
        {
            // Each list creates its own swipe gesture, which ReleaseControl disposes.
            _finger = new SwipeFinger();
            _finger.InitGesture(lstHolder);

            onRollOver.Add(OnFingerIn);
            onRollOut.Add(OnFingerOut);
            onTouchEnd.Add(OnTouchEnd);

            Message.AddListener(MsgType.GAME_PIECE_DRAGING, OnPieceDraging);
            Message.AddListener(MsgType.GAME_PIECE_DROPED, OnPieceDroped);
            Message.AddListener(MsgType.DEV_AUTO_MATCH_IN_MAIN, OnAutoMatch);
        }

        private void ReleaseControl()
        {
            Message.RemoveListener(MsgType.DEV_AUTO_MATCH_IN_MAIN, OnAutoMatch);
            Message.RemoveListener(MsgType.GAME_PIECE_DROPED, OnPieceDroped);
            Message.RemoveListener(MsgType.GAME_PIECE_DRAGING, OnPieceDraging);

            if (_twBorderAnm != null)
            {
                _twBorderAnm.Kill();
                _twBorderAnm = null;
            }

            if (_finger != null)
            {
                _finger.Dispose();
                _finger = null;
            }
        }

        //外部
        public void InitList(List<int> lstIdx, bool isMain)
        {
            _isMain = isMain;
            var pieces = JigsawPool.inst.arrPiece;

            var to = 0;
            foreach (var i in lstIdx)
            {
                // Pieces found in the model's replay cache are left out of the list.
                if (_modelJigsaw.HasInReplayCache(i))
                    continue;
                
                // The k-th added piece goes to a random index from 0 to k-1, which never exceeds
                // the current child count; for example, the third piece lands at 0, 1 or 2.
                ++to;
                var idx = UnityEngine.Random.Range(0, to);
                PieceIn(pieces[i], idx, false);
            }
            // Scrolls to the top and flies in the first ten slots at most.
            PlayFlyIn();
        }

        //外部，滤边
        internal void FilterBorder()
        {
            var childrens = lstHolder.GetChildren();
            UIPieceHolder holder;
            foreach (var child in childrens)
            {
                if(!(child is UIPieceHolder))
                    continue;

                holder = child as UIPieceHolder;
                // Border pieces stay in the list; every other piece is hidden in the scene, its
                // index is saved, and its slot is recycled at once without a fade.
                if (holder.jigsawPiece.isBorder)
                    continue;

                holder.jigsawPiece.gameObject.SetActive(false);
                _lstHidePiece.Add(holder.PieceIdx);
                holder.RemovePiece(false);
            }
            
            BorderRefreshAnm();
        }

        /// <summary>
        /// 外部，回到主区域全显示
        /// </summary>
        internal void AddPieceBack()
        {
            if(_lstHidePiece.Count < 1)
                return;

            var pieces = JigsawPool.inst.arrPiece;
            // num tracks the child count after each insert, so the random index stays in range:
            // with 4 slots, the first restored piece goes to an index from 0 to 4.
            int num = lstHolder.numChildren;
            foreach (var idx in _lstHidePiece)
            {
                var piece = pieces[idx];
                num++;
                int to = UnityEngine.Random.Range(0, num);
                PieceIn(piece, to, false);
                piece.gameObject.SetActive(true);
            }

            _lstHidePiece.Clear();
            
            // When the lock is set, the restored pieces fly in at speed level 0; otherwise the
            // list plays the bounce tween.
            if(_modelJigsaw.LockFilterBorder)
                PlayFlyIn(0);
            else
                BorderRefreshAnm();
        }

        #region 入场动画
        private void PlayFlyIn(int speedLevel = 5)
        {
            Scroll2Top();
            // Capped at ten, so slots further down get no fly-in call.
            var len = Math.Min(10, lstHolder.numItems);
            for (var i = 0; i < len; i++)
            {
                var holder = lstHolder.GetChildAt(i) as UIPieceHolder;
                holder.FlyIn(i, speedLevel);
            }
        }
        #endregion

        public void Scroll2Top()
        {
            if(lstHolder.numChildren > 0)
                lstHolder.ScrollToView(0, false, true);
        }

        #region 事件核心
        private void OnPieceDroped(object obj)
        {
            lstHolder.scrollPane.touchEffect = true;
            // A drop restores the scrolling and swiping that OnPieceDraging turned off.
            _finger.Enable = true;
        }
        #region lstHolder item事件
        private void OnPieceDraging(object obj)
        {
            _finger.Enable = false;
            lstHolder.scrollPane.touchEffect = false;
        }
        #endregion

        private void OnAutoMatch(object obj)
        {
            AutoFly2Correct();
        }

        private bool _isFireEnd;
        private void OnFingerIn(FairyGUI.EventContext evt)
        {
            // A new roll-over clears the touch-end flag, so a later roll-out can move the piece
            // back out.
            _isFireEnd = false;

            // Only a dragged, uncombined piece that is not already in this list enters it.
            if (JigsawFinger.piece == null || JigsawFinger.piece.HasCombine || InCurList(JigsawFinger.piece))
                return;
            var pos = this.GlobalToLocal(evt.inputEvent.position);
            OnPieceIn(JigsawFinger.piece, pos);
        }

        private void OnTouchEnd(FairyGUI.EventContext evt)
        {
            // A touch that ends over the list marks the release, so the roll-out that may follow
            // does not take the piece back out.
            _isFireEnd = true;
        }

        private void OnFingerOut(FairyGUI.EventContext evt)
        {
            if(_isFireEnd)
                return;

            if (JigsawFinger.piece == null || JigsawFinger.piece.HasCombine || !InCurList(JigsawFinger.piece))
                return;
            OnPieceOut(JigsawFinger.piece);
        }

        private void OnPieceIn(JigsawPiece piece, Vector2 pos)
        {
            int idx = TouchPos2Idx(pos.y);
            // TouchPos2Idx can go past the child count near the bottom, so the index is clamped
            // before AddChildAt uses it.
            if(idx > lstHolder.numChildren){
                idx = lstHolder.numChildren;
            }
            PieceIn(piece, idx);
        }

        internal void PieceIn(JigsawPiece piece, int idx, bool fadeIn = true)
        {
            var holder = UIPieceHolder.FetchHolder();
            
            lstHolder.AddChildAt(holder, idx);
            // The slot height comes from GlobalDef.PieceHolderSize, the same size TouchPos2Idx
            // divides by, so computed rows match the slots.
            holder.height = GlobalDef.PieceHolderSize;
            
            piece.Add2UI(holder, _isMain, fadeIn);

            // Any border piece entering the list clears LockFilterBorder.
            if (piece.isBorder)
            {
                _modelJigsaw.LockFilterBorder = false;
            }
        }

        internal void AutoFly2Correct()
        {
            // At least two slots are needed, so the last remaining piece is never sent away
            // automatically.
            if (lstHolder.numChildren < 2)
                return;

            var holder = lstHolder.GetChildAt(0) as UIPieceHolder;
            if(holder == null)
                return;
            var piece = holder.jigsawPiece;

            if(piece == null)
                return;

            // Takes the top slot's piece out without a fade, then starts its flight to the correct
            // anchor.
            OnPieceOut(piece, false);
            piece.Fly2CorrectAnchor();
        }

        private void OnPieceOut(JigsawPiece piece, bool fadeOut = true)
        {
            piece.Add2Stage(fadeOut);

            if (piece.isBorder)
            {
                // When a border piece leaves, the list checks whether any border piece is still
                // left.
                CheckNeedAddbackFilter(piece.Idx);
            }
        }

        //两种情况放回该放回的
        private void CheckNeedAddbackFilter(int outPieceIdx)
        {
            // Returns at the first other slot that still holds a border piece; the leaving piece's
            // own index is skipped because its slot may still be in the list.
            foreach (var child in lstHolder.GetChildren())
            {
                if(!(child is UIPieceHolder))
                    continue;

                var holder = child as UIPieceHolder;
                if(holder.jigsawPiece == null || holder.PieceIdx == outPieceIdx)
                    continue;

                if (holder.jigsawPiece.isBorder)
                    return;
            }

            // No border piece remains, so the lock is set and the model's FilterBorder is called
            // with false.
            _modelJigsaw.LockFilterBorder = true;
            _modelJigsaw.FilterBorder(false);
        }

        private Tween _twBorderAnm;
        private void BorderRefreshAnm()
        {
            Scroll2Top();

            // Killing the previous tween lets the new bounce start from the current position.
            if (_twBorderAnm != null)
                _twBorderAnm.Kill();
            // Touch stays blocked for the whole tween and is turned back on when it completes; two
            // 0.25 s yoyo loops move the list to y = actualHeight and back in about 0.5 s.
            touchable = false;
            _twBorderAnm = DOTween.To(() => lstHolder.y, 
                value => { lstHolder.y = value; }, 
                actualHeight, 
                0.25f)
            .SetEase(Ease.OutQuint)
            .SetLoops(2, LoopType.Yoyo)
            .OnComplete(()=>
            {
                touchable = true;
            });
        }

        private int TouchPos2Idx(float yPos)
        {
            // Converts a local y to a row by adding the scroll offset and dividing by the slot
            // height, rounded to the nearest row: with a slot height of 100, posY 250 and touch y
            // 130, (250+130)/100 = 3.8 rounds to 4.
            return (int) Math.Round((lstHolder.scrollPane.posY + yPos)/GlobalDef.PieceHolderSize);
        }

        private bool InCurList(JigsawPiece piece)
        {
            // A piece belongs to this list when it is in some list and its main flag matches this
            // list's flag.
            return piece.InList && piece.InMainList == _isMain;
        }
        #endregion
    }
}
