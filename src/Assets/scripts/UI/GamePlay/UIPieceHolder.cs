/*
 * A list slot that carries one jigsaw piece. Slots are fetched from and recycled into a static
 * pool, and each slot plays fade-in, fade-out and fly-in transitions. Every frame it compares the
 * world position of its inner graph with the last one seen; when that position changes, it drags
 * its piece to the new point, so the piece follows the scrolling list. Touch begin, touch end and
 * roll-out are forwarded to SwipeFinger. Removing a piece with a fade recycles the slot once the
 * fade-out finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.GamePlay
{
    public class UIPieceHolder : GComponent
    {

        public GGraph holder;

        public Transition anmFadeIn;

        public Transition anmFadeOut;

        public Transition anmFlyIn;

        public const string URL = "ui://36y9pv8tv3mqi";
        private Vector3 _lastPos;

        public UIPieceHolder()
        {
        }

        public static UIPieceHolder CreateInstance()
        {
            return (UIPieceHolder) UIPackage.CreateObject("GamePlay", "PieceHolder");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            holder = (GGraph) GetChild("holder");
            anmFadeIn = GetTransition("anmFadeIn");
            anmFadeOut = GetTransition("anmFadeOut");
            anmFlyIn = GetTransition("anmFlyIn");
        }

        /// <summary>
        /// Shared pool of hidden slots; FetchHolder takes from the front and Recycle appends to the
        /// end, and when the pool is empty a fresh instance is created.
        /// </summary>
        private static List<UIPieceHolder> poolReuse = new List<UIPieceHolder>();
        internal static UIPieceHolder FetchHolder()
        {
            if (poolReuse.Count == 0)
                return CreateInstance();
            
            var target = poolReuse[0];
            poolReuse.Remove(target);
            // Recycle hid the slot and turned off touch, so both are restored before the slot is
            // reused.
            target.visible = true;
            target.touchable = true;

            return target;
        }

        internal static void Recycle(UIPieceHolder holder)
        {
            // Detaches the slot from its parent first, so a pooled slot is no longer shown or laid
            // out.
            if(holder.parent != null)
                holder.parent.RemoveChild(holder);
            holder.visible = false;
            holder.touchable = false;
            poolReuse.Add(holder);
        }

        #region public
        public JigsawPiece jigsawPiece{get; private set;}
        public bool inMainList { get; private set; }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            onTouchBegin.Add(OnTouchBegin);
            onTouchEnd.Add(OnTouchEnd);
            // Roll-out is handled like touch end, so leaving the slot while pressing also reports
            // it out.
            onRollOut.Add(OnTouchEnd);
        }

        public override void Dispose()
        {
            // Cancels a pending fly-in timer so it cannot play a transition on a disposed slot.
            TimeManager.Remove(OnFlyIn);
            onRollOut.Remove(OnTouchEnd);
            onTouchBegin.Remove(OnTouchBegin);
            onTouchEnd.Remove(OnTouchEnd);
            base.Dispose();
        }

        /// <summary>
        /// inMain records which kind of list holds the slot; passing fadeIn false skips the
        /// transition, as InitList does before its fly-in.
        /// </summary>
        public void AddPiece(JigsawPiece piece, bool inMain, bool fadeIn = true)
        {
            jigsawPiece = piece;
            inMainList = inMain;
            if(fadeIn)
                FadeIn();
        }

        /// <summary>
        /// Without a fade the slot is recycled at once; with a fade, recycling waits until the
        /// fade-out completes.
        /// </summary>
        public void RemovePiece(bool fadeOut = true)
        {
            jigsawPiece = null;
            if (fadeOut)
                FadeOut();
            else
                OnFadeOutDestory();
        }

        public bool isFadeInPlaying
        {
            get
            {
                return anmFadeIn.playing;
            }
        }

        public void FadeIn()
        {
            // Calls made while the transition is playing are ignored, so it is never restarted
            // midway.
            if (anmFadeIn.playing)
                return;
            anmFadeIn.Play();
        }

        public void FadeOut()
        {
            if (anmFadeOut.playing)
                return;
            // The completion callback recycles the slot.
            anmFadeOut.Play(OnFadeOutDestory);
        }

        public void FlyIn(int idx, int speedLevel = 5)
        {
            // Sets the inner graph to y 900, then plays the fly-in after a delay: index 2 at speed
            // level 5 waits (2+5)*0.12 = 0.84 s, and speed level 0 waits idx*0.12 s.
            holder.y = 900f;
            TimeManager.Add((idx + speedLevel) * 0.12f, OnFlyIn);
        }

        /// <summary>
        /// Swaps the pieces of two slots, then moves each piece to the position of its new slot.
        /// </summary>
        public void SweepPiece(UIPieceHolder theOther)
        {
            var myPiece = jigsawPiece;
            jigsawPiece = theOther.jigsawPiece;
            theOther.jigsawPiece = myPiece;

            FixPiecePos();
            theOther.FixPiecePos();
        }

        public int PieceIdx
        {
            get
            {
                // Returns -1 when the slot holds no piece.
                return jigsawPiece == null ? -1 : jigsawPiece.Idx;
            }
        }

        #endregion

        #region private
        private void OnFadeOutDestory()
        {
            Recycle(this);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            checkPosChange();
        }

        public Vector3 WorldPos
        {
            get
            {
                // FairyGUI global coordinates grow downward while Unity screen coordinates grow
                // upward, so y is flipped before converting through the main camera.
                Vector3 pt = LocalToGlobal(new Vector2(holder.x, holder.y));
                pt.y = Screen.height - pt.y;
                return Camera.main.ScreenToWorldPoint(pt);
            }
        }

        private void FixPiecePos()
        {
            // Skips the piece JigsawFinger is holding, so the slot does not pull it away from the
            // drag.
            if(jigsawPiece == null || JigsawFinger.piece == jigsawPiece)
                return;
            jigsawPiece.DragToPos(WorldPos);
        }

        private void OnTouchBegin()
        {
            SwipeFinger.OnHolderIn(this);
        }

        private void OnTouchEnd()
        {
            SwipeFinger.OnHolderOut(this);
        }

        private void OnFlyIn()
        {
            anmFlyIn.Play();
        }

        private void checkPosChange()
        {
            // Uses the graph's world transform, which changes when the list scrolls or a
            // transition moves the graph.
            var currPos = holder.displayObject.cachedTransform.position;
            if(_lastPos == currPos)
                return;
            _lastPos = currPos;
            FixPiecePos();
        }

        public void InvalidPiecePos()
        {
            // Resetting the cached position makes the next check see a change and reposition the
            // piece immediately, unless the real position is exactly zero.
            _lastPos = Vector3.zero;
            checkPosChange();
        }
        #endregion
    }
}
