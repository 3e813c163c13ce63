/*
 * Drives one jigsaw piece through its life. A pool creates it and calls Init, which builds its
 * outline, shadow and highlight children and gives it a starting orientation. While the player
 * drags, rotates and drops it, the piece either moves alone or, once merged into a JigsawBlock,
 * moves and rotates that block's transform instead. Each placement is registered in JigsawModel's
 * anchor heaps and, unless suppressed, cached for replay. After each snap PieceMatch merges pieces
 * that sit in the right relative spot with the same orientation, and JigsawFinger.touchable stays
 * cleared while a snap or rotation animation runs.
 */
using System;
using DG.Tweening;
using UI.GamePlay;
using UI.Lobby;
using UnityEngine;

public class JigsawPiece : MonoBehaviour
{
    #region fields
    public bool isFixed;
    
    /// <summary>
    /// Index of the piece in the finished picture and its slot in JigsawPool.arrPiece; -1 until
    /// Init runs or it is preset in the inspector.
    /// </summary>
    public int Idx = -1;
    /// <summary>
    /// Anchor slot the piece occupies on the stage, or -1 while it sits in the UI list or has not
    /// been placed.
    /// </summary>
    internal int _curAnchorIdx = -1;
    
    private float _zOrder;
    internal ORIENT _curOrient;
    private PIECE_STATE _curState;

    internal PieceTailor _tailor;
    internal JigsawShadow _shadow;

    private JigsawModel _modelJigsaw;
    /// <summary>
    /// Block this piece has merged into; when non-null, moves and rotations go to the block's
    /// transform (the parent) instead of this piece.
    /// </summary>
    internal JigsawBlock _block;

    private GameObject _imgShing;
    private bool _annihilated;

    #endregion

    #region Func_MonoBehavior

    /// <summary>
    /// Pieces made by JigsawPool still have Idx = -1 here and are set up later by Init; only a
    /// piece with a preset Idx initialises itself now.
    /// </summary>
    private void Awake()
    {
        _modelJigsaw = JigsawModel.inst;
        if (Idx != -1) {
            InitPieceInfo();
        }
    }

    private void OnDestroy()
    {
        _shadow = null;
        _imgShing = null;
        _modelJigsaw = null;
        _tailor = null;
    }

    #endregion

    #region Func_Command
    
    public void Init(int idx)
    {
        Idx = idx;
        isBorder = JigsawUtil.IsBorderPiece(idx);
        transform.parent = GlobalDef.playStage;
        InitPieceInfo();
    }

    /// <summary>
    /// A merged piece lets its block toggle the shadow, so the whole group casts or drops it
    /// together.
    /// </summary>
    public void CastShadow(bool cast)
    {
        if (HasCombine) {
            _block.CastShadow(cast);
        }
        else {
            _shadow.CastShadow(cast);
        }
    }

    /// <summary>
    /// With solo set, only this piece flashes even inside a block; otherwise the block decides
    /// which pieces flash.
    /// </summary>
    public void Shing(bool solo = false)
    {
        if (HasCombine && !solo) {
            _block.Shing(this);
        }
        else {
            _imgShing.SetActive(true);
            _imgShing.GetComponent<PieceShing>().Shing();
        }
    }

    public void Fly2SweepBack(float delay)
    {
        // Only loose stage pieces fly back; merged pieces and pieces already in the list are left
        // alone.
        if (HasCombine || isOnUI){ return; }

        // The target is the list's top position made relative to the current parent, because
        // DOLocalMove works in the parent's space; the delay comes from
        // JigsawPool.SweepBackSinglePieceOnStage.
        this.transform.DOLocalMove(UIPlayOpBar.posTopInUnity - this.transform.parent.position, 0.25f)
            .SetDelay(delay)
            .SetEase(Ease.InQuad)
            .OnComplete(() => {
                Message.Send(MsgType.GAME_PIECE_SWEEP_BACK, this);
            });
    }

    public void Fly2CorrectAnchor()
    {
        if (isOnUI) { return; }
        
        // Sets UP without writing replay data, then snaps to the anchor whose index equals the
        // piece's own, its slot in the finished picture.
        SetPieceOrient(ORIENT.UP, null, false);
        FitAnchorIdx(Idx);
        // Recorded so JigsawPool.Shing2Annihilate can spread its effect outward from this piece.
        JigsawFinger.lastTouchPieceIdx = Idx;
    }

    #endregion

    #region Func_Life

    /// <summary>
    /// Reparents with zero rotation, so the block's own rotation now carries the piece's
    /// orientation.
    /// </summary>
    internal void Set2Block(JigsawBlock block, Vector3 localPos)
    {
        _block = block;
        transform.parent = block.transform;
        transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
        transform.localPosition = localPos;
    }

    internal void Annihilate()
    {
        // Repeated calls do nothing, which lets Shing2Annihilate hit the same piece on every tween
        // step without replaying the effect.
        if (_annihilated){ return; }
        
        _annihilated = true;
        _tailor.gameObject.SetActive(false);
        _shadow.gameObject.SetActive(false);
        _imgShing.GetComponent<PieceShing>().FinalShing();
    }

    private void InitPieceInfo()
    {
        _tailor = gameObject.GetComponentInChildren<PieceTailor>();
        _tailor.Init(Idx);
        BoxCollider2D colliderPiece = gameObject.GetComponent<BoxCollider2D>();
        colliderPiece.size = GlobalDef.sizePiece;

        _shadow = transform.GetComponentInChildren<JigsawShadow>();
        _shadow.InitShadow(Idx);

        // The highlight child is enabled only around InitShing and stays hidden until Shing turns
        // it on.
        _imgShing = transform.Find("imgShing").gameObject;
        _imgShing.SetActive(true);
        _imgShing.GetComponent<PieceShing>().InitShing(Idx);
        _imgShing.SetActive(false);
        if (GlobalDef.LockOrent) {
            SetPieceOrient(ORIENT.UP, null, false);
        }
        else {
            SetPieceOrient(JigsawUtil.RandomOrient(), null, false);
        }
    }

    /// <summary>
    /// Applies the orientation at once when calleeAni is null, or animates it and runs calleeAni at
    /// the end; cache=false skips the replay record, as during setup and restore.
    /// </summary>
    private void SetPieceOrient(ORIENT value, TweenCallback calleeAni = null, bool cache = true)
    {
        if (cache) {
            _modelJigsaw.Cache4Replay(Idx, _curAnchorIdx, value);
        }

        // Input is blocked only while an animation runs; the callback passed in must set touchable
        // back to true, as RotatePieceOnClick's does.
        JigsawFinger.touchable = calleeAni == null;
        if (HasCombine) {
            transform.GetComponentInParent<JigsawBlock>().UpdatePiecesOrient(value);
            if (calleeAni == null) {
                // Turns the whole block about this piece by the gap between the target angle and
                // the block's current z rotation, so the result is absolute, not cumulative.
                transform.parent.RotateAround(transform.position, Vector3.forward, -JigsawUtil.Orient2Angle(value) - transform.parent.localEulerAngles.z);
            }
            else {
                // The animated block path always turns by GlobalDef.DELTA_ANGLE, so it matches a
                // single step from the current orientation.
                AniBlockRotate(transform.position, calleeAni);
            }
        }
        else {
            _curOrient = value;
            if (calleeAni == null) {
                transform.localEulerAngles = new Vector3(0, 0, -JigsawUtil.Orient2Angle(value));
            }
            else if (value == ORIENT.UP) {
                transform.DOLocalRotate(Vector3.zero, GlobalDef.ROTATE_DURATION).OnComplete(calleeAni);
            }
            else {
                transform.DOLocalRotate(new Vector3(0, 0, -JigsawUtil.Orient2Angle(value)), GlobalDef.ROTATE_DURATION).OnComplete(calleeAni);
            }
        }

        CastShadow(false);
    }

    #endregion

    #region Func_UpdateFace

    internal bool HasCombine => _block != null;

    internal bool HasCombineCorrect => _block != null && isFixed;

    /// <summary>
    /// After the animation a block recomputes its anchors, while a lone upright piece has its
    /// rotation reset to exactly zero; merging is then checked before input is unblocked.
    /// </summary>
    public void RotatePieceOnClick()
    {
        var toOrient = JigsawUtil.NextOrient(_curOrient);
        SetPieceOrient(toOrient, () => {
            if (HasCombine) {
                _block.ReAnchor();
            }
            else {
                if (_curOrient == ORIENT.UP) {
                    transform.localEulerAngles = Vector3.zero;
                }
            }
            CheckMatch();
            JigsawFinger.touchable = true;
        });
    }

    /// <summary>
    /// Helper object and caches are static and shared by every piece, so the rotation tween assumes
    /// one block turns at a time, which the cleared touchable flag supports.
    /// </summary>
    private static GameObject _objHelp;
    private static Vector2 posCache;
    private static Vector3 _posCachePivotBlockRotateAround;
    private void AniBlockRotate(Vector3 posPivot, TweenCallback onEnd)
    {
        _posCachePivotBlockRotateAround = posPivot;
        if (_objHelp == null) {
            _objHelp = new GameObject("RotateHelper");
        }
        else {
            _objHelp.transform.position = Vector3.zero;
        }
        posCache = Vector2.zero;
        // The helper's x is tweened from 0 to DELTA_ANGLE and each update turns the block by the
        // change in x since the last one; e.g., updates reading x = 30, 70 and 90 turn it by 30,
        // 40 and 20 degrees.
        _objHelp.transform.DOMoveX(GlobalDef.DELTA_ANGLE, GlobalDef.ROTATE_DURATION).OnComplete(() => {
            // Run again on completion so any remainder up to the final x is applied; if the last
            // update already reached it, the delta is zero.
            AdjustBlockRotateOnTween();
            onEnd();
        }).OnUpdate(AdjustBlockRotateOnTween);
    }

    private void AdjustBlockRotateOnTween()
    {
        var delta = _objHelp.transform.position.x - posCache.x;
        posCache.x = _objHelp.transform.position.x;
        transform.parent.RotateAround(_posCachePivotBlockRotateAround, Vector3.forward, delta);
    }

    /// <summary>
    /// Converts a world position into what MoveToPos expects: relative to the play stage for a
    /// merged piece, relative to the current parent for a loose one.
    /// </summary>
    public void DragToPos(Vector3 pos)
    {
        Vector3 localPos;
        if (HasCombine) {
            localPos = pos - GlobalDef.playStage.position;
        }
        else {
            localPos = pos - transform.parent.position;
        }
        MoveToPos(localPos);
    }

    /// <summary>
    /// A piece still in the UI list snaps back to its holder; otherwise it snaps to the anchor
    /// nearest its current position.
    /// </summary>
    public void Droped()
    {
        if (_curState == PIECE_STATE.UI) {
            FitUIPos();
        }
        else {
            FitAnchorPos();
        }
    }

    /// <summary>
    /// For a merged piece localPos says where this piece should end up relative to the play stage,
    /// and the block shifts by the same world offset so the group keeps its shape; e.g., a piece
    /// that must move 2 units right moves the block's local x by 2.
    /// </summary>
    private void MoveToPos(Vector3 localPos, TweenCallback calleeAni = null)
    {
        if (HasCombine) {
            Vector3 delta = GlobalDef.playStage.position + localPos - transform.position;
            localPos = transform.parent.localPosition + delta;
            // The caller's z is always replaced with the stored z-order so stacking survives drags
            // and tweens.
            localPos.z = _zOrder;
            if (calleeAni == null) {
                transform.parent.localPosition = localPos;
            }
            else {
                transform.parent.DOLocalMove(localPos, GlobalDef.MOVE_DURATION).OnComplete(calleeAni);
            }
        }
        else {
            localPos.z = _zOrder;
            if (calleeAni == null) {
                transform.localPosition = localPos;
            }
            else {
                transform.DOLocalMove(localPos, GlobalDef.MOVE_DURATION).OnComplete(calleeAni);
            }
        }
    }

    private void FitAnchorPos()
    {
        FitAnchorIdx(CurFitAnchorIdx);
    }

    /// <summary>
    /// The anchor is registered before the move starts, so the model sees the new slot while the
    /// tween runs; input stays blocked until OnFitAnchorPosComplete.
    /// </summary>
    private void FitAnchorIdx(int idx)
    {
        Vector3 localPos = _modelJigsaw.curCfg.arrPivotPos[idx];
        UpdateAnchor(idx);
        JigsawFinger.touchable = false;

        MoveToPos(localPos, OnFitAnchorPosComplete);
    }

    /// <summary>
    /// After a snap a block recomputes every member's anchor and depth; then merge checks run for
    /// the block or the lone piece.
    /// </summary>
    private void OnFitAnchorPosComplete()
    {
        if (HasCombine) {
            _block.ReAnchor();
            _block.CorrectZorder();
        }
        CheckMatch();
        JigsawFinger.touchable = true;
    }

    private void FitUIPos()
    {
        if (_curUIHolder == null) {
            Debug.Log("A UI piece miss a holder");
            return;
        }
        // While the holder is still fading in, the piece jumps there without locking input;
        // otherwise it tweens back and then asks the holder to refresh the piece position.
        if (_curUIHolder.isFadeInPlaying) {
            MoveToPos(_curUIHolder.WorldPos - transform.parent.position);
        }
        else {
            JigsawFinger.touchable = false;
            MoveToPos(_curUIHolder.WorldPos - transform.parent.position, () => {
                JigsawFinger.touchable = true;
                _curUIHolder?.InvalidPiecePos();
            });
        }
    }

    /// <summary>
    /// Places the piece at once without caching, then runs the usual completion so restored pieces
    /// can merge.
    /// </summary>
    private void InitAnchorPos(int idx)
    {
        Vector3 localPos = _modelJigsaw.curCfg.arrPivotPos[idx];
        UpdateAnchor(idx, false);
        transform.localPosition = localPos;
        OnFitAnchorPosComplete();
    }

    public void UpdateZOrder(float order)
    {
        _zOrder = order;
        if (HasCombine) {
            Vector3 localPos = transform.parent.localPosition;
            localPos.z = _zOrder;
            transform.parent.localPosition = localPos;
        }
        else {
            var localPos = transform.localPosition;
            localPos.z = _zOrder;
            transform.localPosition = localPos;
        }
    }

    private void CheckMatch()
    {
        if (HasCombine) {
            _block.BorderMatch();
        }
        else {
            PieceMatch();
        }
    }

    /// <summary>
    /// Merges only when a piece that belongs next to this one in the picture sits on the
    /// neighbouring anchor with the same orientation.
    /// </summary>
    internal void PieceMatch()
    {
        if( _curAnchorIdx == -1){return;}

        //尝试合并
        int[] arrNeighborAnchor = _modelJigsaw.GetNeighborIdx(_curAnchorIdx);
        // arrNeighbor holds the true neighbours by picture index; FixIdx4Orient maps stage
        // direction i to the matching entry for the current orientation, since a rotated piece's
        // sides face other directions.
        int[] arrNeighbor = _modelJigsaw.GetNeighborIdx(this.Idx);
        int idxNeighbor = -1;
        int idxFixed;
        for (int i = 0; i < GlobalDef.NeighborCount; i++) {
            var anchors = _modelJigsaw.GetHeapInAnchor(arrNeighborAnchor[i]);
            if (anchors == null ||anchors.Count == 0) { continue; }

            idxFixed = JigsawUtil.FixIdx4Orient(i, _curOrient);
            idxNeighbor = arrNeighbor[idxFixed];
            if (anchors.Contains(idxNeighbor)) {
                var tgtPiece = JigsawPool.inst.arrPiece[idxNeighbor];
                if (tgtPiece._curOrient != this._curOrient){continue;}

                // A loose piece joins the neighbour's block or forms a new block with it.
                if (!HasCombine) {
                    if (tgtPiece.HasCombine) {
                        tgtPiece._block.AddPiece(this, true, false);
                    }
                    else {
                        JigsawBlock.CombinePiece(this, tgtPiece);
                    }
                }
                else {
                    // Both already share a block parent, so there is nothing to merge.
                    if(transform.parent == tgtPiece.transform.parent){continue;}
                    if (tgtPiece.HasCombine) {
                        JigsawBlock.MergeBlock(_block, tgtPiece._block);
                    }
                    else {
                        _block.AddPiece(tgtPiece, true, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Offset from the piece's correct pivot to the pivot of the anchor it sits on; zero means it
    /// is in its correct slot. _curAnchorIdx must be a real anchor, not -1.
    /// </summary>
    public Vector3 DeltaPos2Dis
    {
        get
        {
            var arrPivotPos = _modelJigsaw.curCfg.arrPivotPos;
            Vector3 pivotPiecePos = arrPivotPos[Idx];
            Vector3 tgtPivotPos = arrPivotPos[_curAnchorIdx];
            return tgtPivotPos - pivotPiecePos;
        }
    }

    /// <summary>
    /// Moves this piece's entry in the model's anchor heaps from the old slot to the new one; the
    /// same slot is a no-op and -1 only removes. The replay cache records the new slot with the
    /// current orientation unless cache is false.
    /// </summary>
    private void UpdateAnchor(int idxAnchor, bool cache = true)
    {
        if (_curAnchorIdx == idxAnchor) {
            return;
        }
        if (_curAnchorIdx >= 0) {
            _modelJigsaw.RmFromAnchor(Idx, _curAnchorIdx);    
        }
        _curAnchorIdx = idxAnchor;
        if (_curAnchorIdx != -1) {
            _modelJigsaw.AddToAnchor(Idx, _curAnchorIdx);
        }

        if (cache) {
            _modelJigsaw.Cache4Replay(Idx, _curAnchorIdx, _curOrient);
        }
    }

    internal void ReAnchor()
    {
        UpdateAnchor(CurFitAnchorIdx, true);
    }

    /// <summary>
    /// Nearest anchor for the current world position, measured from the play stage origin.
    /// </summary>
    private int CurFitAnchorIdx
    {
        get
        {
            var mPos = transform.position;
            mPos -= GlobalDef.playStage.position;
            return JigsawUtil.Pos2FitAnchorIdx(mPos, true);
        }
    }

    #endregion

    #region Func_UIHolder

    public bool isOnUI => _curState == PIECE_STATE.UI;
    
    public bool isBorder { get; private set; }

    public bool InMainList { get; private set; }

    private UIPieceHolder _curUIHolder;

    /// <summary>
    /// A merged piece always stays in STAGE whatever is requested. Entering the UI shrinks the
    /// piece to list scale and removes it from its anchor without touching the replay cache.
    /// </summary>
    private void ChangeState(PIECE_STATE state)
    {
        if (HasCombine) {
            _curState = PIECE_STATE.STAGE;
            return;
        }

        _curState = state;
        if (state == PIECE_STATE.UI) {
            transform.localScale = GlobalDef.scale4UI;
            if(_curAnchorIdx >= 0){
                _modelJigsaw.RmFromAnchor(Idx, _curAnchorIdx);
                _curAnchorIdx = -1;
            }
        }
        else {
            transform.localScale = Vector3.one;
        }
    }
    
    /// <summary>
    /// Drops the replay entry, since a piece in the list has no stage position to replay.
    /// </summary>
    public void Add2UI(UIPieceHolder holder, bool inMain, bool fadeIn = false)
    {
        _curUIHolder = holder;
        _curUIHolder.AddPiece(this, inMain, fadeIn);
        ChangeState(PIECE_STATE.UI);
        InMainList = inMain;
        
        _modelJigsaw.ClearInCache(Idx);
    }

    /// <summary>
    /// The holder is released before the state returns to STAGE at full scale.
    /// </summary>
    public void Add2Stage(bool fadeOut = true)
    {
        RemoveUIHolder(fadeOut);
        ChangeState(PIECE_STATE.STAGE);
    }

    public bool InList => _curState == PIECE_STATE.UI;

    /// <summary>
    /// Ignored unless both pieces have holders and neither is fading in; the holders move the
    /// pieces, then the references are swapped so each piece points at its new holder.
    /// </summary>
    public void SwapUIHolder(JigsawPiece tgt)
    {
        if(_curUIHolder == null || tgt._curUIHolder == null 
                                || _curUIHolder.isFadeInPlaying || tgt._curUIHolder.isFadeInPlaying){return;}
        _curUIHolder.SweepPiece(tgt._curUIHolder);
        var tmpHolder = _curUIHolder;
        _curUIHolder = tgt._curUIHolder;
        tgt._curUIHolder = tmpHolder;
    }

    private void RemoveUIHolder(bool fadeOut = true)
    {
        if(_curUIHolder == null){return;}
        _curUIHolder.RemovePiece(fadeOut);
        _curUIHolder = null;
    }

    #endregion

    /// <summary>
    /// Orientation is restored before the anchor so the merge check run at placement compares
    /// restored orientations.
    /// </summary>
    public void InitFromCache(PieceReplayInfo info)
    {
        SetPieceOrient(info.ort, null, false);
        InitAnchorPos(info.anchorIdx);
    }
}
