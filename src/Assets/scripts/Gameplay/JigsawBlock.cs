/*
 * Joins puzzle pieces into a block GameObject under the play stage. Member pieces are tracked as
 * indices into JigsawPool.inst.arrPiece, and their pivot positions come from the current config.
 * CombinePiece creates a block from two loose pieces, AddPiece grows it, and MergeBlock moves one
 * block's pieces into another and destroys the emptied block. After each join the block tests
 * whether it is fully matched, which drives the sound and the Director check, and whether it
 * should be glued, which fixes its pieces. A static registry of live blocks lets the glue-tip
 * tween change the alpha of every glued block at once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class JigsawBlock : MonoBehaviour {
    /// <summary>
    /// Set only by Glue and never cleared in this class, so once a block is glued, every piece
    /// added to it later is marked fixed straight away.
    /// </summary>
    private bool _isGlue = false;

    /// <summary>
    /// Local positions indexed by piece Idx. AddPiece places each piece at its own entry, so the
    /// pieces keep their puzzle layout inside the block.
    /// </summary>
    private Vector3[] arrPivotPos;
    /// <summary>
    /// Indices into JigsawPool.inst.arrPiece. The first entry is the reference piece for the glue
    /// and match tests.
    /// </summary>
    private List<int> _lstPieceIdx;
    /// <summary>
    /// Blocks are added in GenBlock and removed in OnDestroy. UpdateGlueAlpha walks this list.
    /// </summary>
    private static List<JigsawBlock> _lstBlock = new List<JigsawBlock>();

    internal ORIENT _curOrient;

    private void Awake() {
        arrPivotPos = JigsawModel.inst.curCfg.arrPivotPos;
        _lstPieceIdx = new List<int>();
    }
    private void OnDestroy() {
        RemoveBlock(this);

        _lstPieceIdx = null;
        arrPivotPos = null;
    }

    /// <summary>
    /// Moves every piece of block into this one with directorAction false and isMerge true, so the
    /// per-piece sound, Director check and message are skipped. Those steps then run once for the
    /// whole merge. An empty source block returns early and is not destroyed.
    /// </summary>
    public void MergePiece(JigsawBlock block) {
        int tgtLen = block._lstPieceIdx.Count;
        if (tgtLen == 0) {
            return;
        }
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0; i < tgtLen; ++i) {
            AddPiece(arr[block._lstPieceIdx[i]], false, true);
        }
        // Unity destroys the object at the end of the frame, and its OnDestroy removes it from
        // _lstBlock.
        GameObject.Destroy(block.gameObject);

        bool hasAllMatched = CheckAllMatched();

        JigsawAssetUtil.PlayMatchSound(hasAllMatched);

        if (Director.Inst != null) {
            Director.Inst.CheckAction(_lstPieceIdx);
        }

        Message.Send(MsgType.GAME_PIECE_MATCH, null);
    }

    /// <summary>
    /// A piece that already belongs to this block is ignored, so repeated adds don't duplicate its
    /// index.
    /// </summary>
    public void AddPiece(JigsawPiece piece, bool directorAction = true, bool isMerge = false) {
        if (piece._block == this) {
            return;
        }
        piece.Set2Block(this, arrPivotPos[piece.Idx]);
        _lstPieceIdx.Add(piece.Idx);
        CorrectZorder();

        piece.Shing(false);

        if (directorAction) {
            bool hasAllMatched = CheckAllMatched();
            JigsawAssetUtil.PlayMatchSound(hasAllMatched);


            if (Director.Inst != null) {
                Director.Inst.CheckAction(_lstPieceIdx);
            }
        }

        // A glued block fixes each new piece directly. A loose block re-checks glue because the
        // new piece may have pushed it past the size threshold.
        if (_isGlue) {
            piece.isFixed = true;
        } else {
            CheckGlue();
        }

        // During a merge, MergePiece sends this message once after all pieces are moved.
        if (!isMerge) {
            Message.Send(MsgType.GAME_PIECE_MATCH, null);
        }
    }

    /// <summary>
    /// Only the stored orientation values change here; no transform is rotated.
    /// </summary>
    public void UpdatePiecesOrient(ORIENT value) {
        _curOrient = value;
        int tgtLen = _lstPieceIdx.Count;
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0; i < tgtLen; ++i) {
            arr[_lstPieceIdx[i]]._curOrient = value;
        }
    }

    /// <summary>
    /// CheckGlue runs whether or not any border pieces were found.
    /// </summary>
    public void BorderMatch() {
        int[] arrBorder = JigsawUtil.SurveyBorderIdx(_lstPieceIdx);
        if (arrBorder.Length == 0) {
            CheckGlue();
            return;
        }
        int tgtLen = arrBorder.Length;
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;

        for (int i = 0; i < tgtLen; ++i) {
            arr[arrBorder[i]].PieceMatch();
        }
        CheckGlue();
    }

    public void ReAnchor() {
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0, tgtLen = _lstPieceIdx.Count; i < tgtLen; ++i) {
            arr[_lstPieceIdx[i]].ReAnchor();
        }
    }

    /// <summary>
    /// Depth grows with size: 12 pieces give z = 0.012.
    /// </summary>
    public void CorrectZorder() {
        Vector3 pos = transform.localPosition;
        pos.z = _lstPieceIdx.Count * 0.001f;
        transform.localPosition = pos;
    }

    #region Glue
    /// <summary>
    /// Fixes only the current members; pieces added later are fixed in AddPiece.
    /// </summary>
    private void Glue() {
        _isGlue = true;
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0, tgtLen = _lstPieceIdx.Count; i < tgtLen; ++i) {
            arr[_lstPieceIdx[i]].isFixed = true;
        }
    }
    #endregion

    public void CastShadow(bool cast) {
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0, tgtLen = _lstPieceIdx.Count; i < tgtLen; ++i) {
            arr[_lstPieceIdx[i]]._shadow.CastShadow(cast);
        }
    }

    /// <summary>
    /// Both pieces use the default directorAction, so each add plays a sound, runs the Director
    /// check and sends the match message.
    /// </summary>
    public static void CombinePiece(JigsawPiece one, JigsawPiece another) {
        GameObject goBlock = GenBlock(one);
        JigsawBlock block = goBlock.GetComponent<JigsawBlock>();
        block.AddPiece(one);
        block.AddPiece(another);
    }
    /// <summary>
    /// The new block takes the first piece's orientation and position, then rotates about that
    /// piece's world position by DELTA_ANGLE times the orientation's enum value. Example: an
    /// orientation value of 2 turns it 2 × DELTA_ANGLE about the z axis.
    /// </summary>
    private static GameObject GenBlock(JigsawPiece firstPiece) {
        GameObject goBlock = new GameObject("Block");
        goBlock.transform.parent = GlobalDef.playStage;
        JigsawBlock block = goBlock.AddComponent<JigsawBlock>();
        _lstBlock.Add(block);

        block._curOrient = firstPiece._curOrient;
        goBlock.transform.localPosition = firstPiece.DeltaPos2Dis;
        goBlock.transform.RotateAround(firstPiece.transform.position, Vector3.forward, GlobalDef.DELTA_ANGLE * (int)firstPiece._curOrient);
        return goBlock;
    }

    private static void RemoveBlock(JigsawBlock block) {
        _lstBlock.Remove(block);
    }

    /// <summary>
    /// Applies Shing(true) to the centre piece and to those neighbours that belong to this block. A
    /// neighbour index of -1 means that slot has no neighbour.
    /// </summary>
    public void Shing(JigsawPiece _pieceCenter) {
        _pieceCenter.Shing(true);

        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        int[] arrNeighborIdx = JigsawModel.inst.GetNeighborIdx(_pieceCenter.Idx);
        for (int i = 0; i < GlobalDef.NeighborCount; ++i) {
            if (arrNeighborIdx[i] == -1 || !_lstPieceIdx.Contains(arrNeighborIdx[i])) {
                continue;
            }
            arr[arrNeighborIdx[i]].Shing(true);
        }
    }

    #region CheckGlue Matched
    /// <summary>
    /// A block glues only when it has at least 9 pieces and its first piece is at ORIENT.Zero on
    /// its own anchor index. Example: 8 correctly placed pieces stay loose, and a ninth glues them.
    /// Only the first piece is tested.
    /// </summary>
    public void CheckGlue() {
        if (_isGlue) {
            return;
        }
        if (_lstPieceIdx.Count < 9) {
            return;
        }

        JigsawPiece firstPiece = JigsawPool.inst.arrPiece[_lstPieceIdx[0]];
        if (firstPiece._curOrient != ORIENT.Zero || firstPiece.Idx != firstPiece._curAnchorIdx) {
            return;
        }
        Glue();
    }

    /// <summary>
    /// Check icons/dots, not Keep aligning
    /// </summary>
    private bool CheckAllMatched() {
        // Reads _lstPieceIdx[0], so it needs a non-empty block; it is called only after pieces are
        // added. The test is the same as in CheckGlue but has no size minimum, and then defers to
        // CheckFixing over all members.
        JigsawPiece firstPiece = JigsawPool.inst.arrPiece[_lstPieceIdx[0]];
        if (firstPiece._curOrient != ORIENT.Zero ||
            firstPiece.Idx != firstPiece._curAnchorIdx) {
            return false;
        }
        return JigsawUtil.CheckFixing(_lstPieceIdx);
    }
    #endregion

    #region Glue Tips
    /// <summary>
    /// Guards Play and Close so that repeat calls in the same state don't restart the tween.
    /// </summary>
    private static bool ShowGlueTips = false;
    private static Tweener TwGlueTips;
    /// <summary>
    /// Shared by all glued blocks: 1 normally and 0.5 while the tip is shown.
    /// </summary>
    private static float GlueTipsAlpha = 1f;

    /// <summary>
    /// Kills any running tween and fades the alpha to 0.5 over 0.2s. Each tween step pushes the new
    /// alpha to every glued block.
    /// </summary>
    public static void PlayGlueTips() {
        if (ShowGlueTips) {
            return;
        }

        ShowGlueTips = true;
        if (TwGlueTips != null) {
            TwGlueTips.Kill();
        }
        TwGlueTips = DOTween.To(
            getter: () => { return GlueTipsAlpha; },
            setter: (float value) => {
                GlueTipsAlpha = value;
                UpdateGlueAlpha();
            },
            endValue: 0.5f,
            duration: 0.2f)
            .SetEase(Ease.Linear);
    }

    /// <summary>
    /// Reverses PlayGlueTips, fading the alpha back to 1 over 0.2s.
    /// </summary>
    public static void CloseGlueTips() {
        if (!ShowGlueTips) {
            return;
        }

        ShowGlueTips = false;
        if (TwGlueTips != null) {
            TwGlueTips.Kill();
        }
        TwGlueTips = DOTween.To(
            getter: () => { return GlueTipsAlpha; },
            setter: (float value) => {
                GlueTipsAlpha = value;
                UpdateGlueAlpha();
            },
            endValue: 1f,
            duration: 0.2f)
            .SetEase(Ease.Linear);
    }

    private void UpdateAlpha(float alpha) {
        JigsawPiece[] arr = JigsawPool.inst.arrPiece;
        for (int i = 0, tgtLen = _lstPieceIdx.Count; i < tgtLen; ++i) {
            arr[_lstPieceIdx[i]]._tailor.Alpha = alpha;
        }
    }
    /// <summary>
    /// Update the alpha for all exist block
    /// </summary>
    private static void UpdateGlueAlpha() {
        foreach (JigsawBlock block in _lstBlock) {
            // The null check skips entries Unity reports as destroyed.
            if (block != null && block._isGlue) {
                block.UpdateAlpha(GlueTipsAlpha);
            }
        }
    }
    #endregion

    /// <summary>
    /// A glued block always survives the merge. When both or neither are glued, b1 keeps the
    /// pieces. Pieces moved into a glued block become fixed through AddPiece.
    /// </summary>
    public static void MergeBlock(JigsawBlock b1, JigsawBlock b2) {
        if (b1._isGlue && !b2._isGlue) {
            b1.MergePiece(b2);
        } else if (!b1._isGlue && b2._isGlue) {
            b2.MergePiece(b1);
        } else {
            b1.MergePiece(b2);
        }
    }
}
