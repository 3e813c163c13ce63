/*
 * Eagerly created singleton that owns every JigsawPiece, indexed by picture index, and runs group
 * operations over them. InitPiece must run first, since most other members read arrPiece without
 * checking it. It counts merged pieces and sends loose stage pieces back to the list with
 * staggered delays. It also plays an annihilation sweep that grows a circle of grid cells outward
 * from the last touched piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class JigsawPool
{
    #region Fields

    private static readonly JigsawPool _inst = new JigsawPool();

    public JigsawPiece[] arrPiece;

    private JigsawPool(){ }

    public static JigsawPool inst
    {
        get { return _inst; }
    }

    public void InitPiece(int count)
    {
        var prefPiece = Resources.Load<GameObject>("Prefabs/JigsawPiece");
        arrPiece = new JigsawPiece[count];
        for (int i = 0; i < count; i++) {
            arrPiece[i] = GameObject.Instantiate(prefPiece).GetComponent<JigsawPiece>();
            // Init(i) makes each piece's Idx equal its array slot, which PieceMatch relies on when
            // it looks neighbours up by index.
            arrPiece[i].Init(i);
        }
    }

    public void ClearPiece()
    {
        if(arrPiece == null){return;}
        var count = arrPiece.Length;
        for (int i = 0; i < count; i++) {
            if(arrPiece[i] != null){GameObject.Destroy(arrPiece[i].gameObject);}
        }
    }

    #endregion

    public void Shing4Order()
    {
    }

    public void Shing2Annihilate()
    {
        // dis is the grid diagonal rounded down plus one (4 by 3 gives 5 + 1 = 6), so the final
        // radius reaches every cell. The int radius is tweened from 0 over 2 seconds, annihilating
        // every cell within it at each step.
        idxTween = 0;
        int dis = (int)Math.Sqrt(GlobalDef.VCnt * GlobalDef.VCnt + GlobalDef.HCnt * GlobalDef.HCnt) + 1;
        DOTween.To(()=> idxTween, (value)=>{
            idxTween = value;
            Pieces2Annihilate(Range2Idx(JigsawFinger.lastTouchPieceIdx, idxTween));
        }, dis, 2).SetEase(Ease.OutQuad).OnComplete(() => {
            Message.Send(MsgType.GAME_PIECE_ANNIHILATE_END, null);
        });
    }
    private int idxTween;

    public void HideAll()
    {
        foreach (var piece in arrPiece) {
            piece.gameObject.SetActive(false);
        }
    }

    public int PieceCntInBrokerFixed()
    {
        var count = 0;
        for (int i = 0; i < arrPiece.Length; i++) {
            if (arrPiece[i].HasCombineCorrect) {
                count += 1;
            }
        }

        return count;
    }
    
    public int PieceCntInBroker()
    {
        var count = 0;
        if(arrPiece == null){return count;}
        for (int i = 0; i < arrPiece.Length; i++) {
            if (arrPiece[i].HasCombine) {
                count += 1;
            }
        }

        return count;
    }

    /// <summary>
    /// calleeFixUITopPos runs first when set; then loose stage pieces, neither in the list nor
    /// merged, are shuffled and each flies back after its own delay.
    /// </summary>
    public void SweepBackSinglePieceOnStage()
    {
        if(JigsawUtil.calleeFixUITopPos != null){
            JigsawUtil.calleeFixUITopPos();
        }
        var lstIdxInUI = new List<int>();
        for (int i = 0; i < arrPiece.Length; i++) {
            if(arrPiece[i].isOnUI || arrPiece[i].HasCombine){continue;}
            lstIdxInUI.Add(i);
        }
        lstIdxInUI = lstIdxInUI.OrderBy(key => UnityEngine.Random.Range(0f, 1f)).ToList();

        // More than ten pieces turns on the batch sound, with its played flag reset for this
        // sweep.
        GlobalDef.BatchSweepSound = lstIdxInUI.Count > 10;
        GlobalDef.BatchSweepSoundPlayed = false;
        const float ttlDur = 1.5f;
        const float perDur = 0.08f;
        Message.Send(MsgType.GAME_PIECE_SCROLL_TOP, null);
        // The spread is 0.08 s per piece capped at 1.5 s: 10 pieces span 0.8 s, 30 span 1.5 s.
        // Each delay is that span scaled by a quad-out curve at i out of the count.
        float ttlFlyDur = Math.Min(perDur * lstIdxInUI.Count, ttlDur);
        for(int i = 0; i < lstIdxInUI.Count; i++){
            var delay = FairyEaseManager.Evaluate(FairyGUI.EaseType.QuadOut, i, lstIdxInUI.Count) * ttlFlyDur;
            arrPiece[lstIdxInUI[i]].Fly2SweepBack(delay);
        }
    }

    public void ShingAll()
    {
    }
    
    private void Pieces2Annihilate(List<int> lstIdx)
    {
        foreach (var idx in lstIdx) {
            arrPiece[idx].Annihilate();
        }
    }

    /// <summary>
    /// Returns indices whose squared distance from the centre cell is at most range squared, with
    /// VCnt cells per row. E.g., VCnt 4, HCnt 3 and centre 5 give cell (1,1), and range 1 yields 4,
    /// 1, 5, 9, 6; range 0 yields only the centre.
    /// </summary>
    private static List<int> Range2Idx(int centerIdx, int range)
    {
        Vector2Int size = new Vector2Int(GlobalDef.VCnt, GlobalDef.HCnt);
        Vector2Int centerPos = new Vector2Int(centerIdx % size.x, Mathf.FloorToInt(centerIdx / size.x));
        var lstRt = new List<int>();
        range *= range;
        if (range == 0) {
            lstRt.Add(centerIdx);
            return lstRt;
        }
        for (int i = 0; i < size.x; i++) {
            for (int j = 0; j < size.y; j++) {
                var dis = (centerPos.x - i) * (centerPos.x - i) + (centerPos.y - j) * (centerPos.y - j);
                if (dis <= range) {
                    lstRt.Add(Pos2Idx(i, j, size.x));
                }
            }
        }
        return lstRt;
    }

    private static int Pos2Idx(int x, int y, int u)
    {
        return y * u + x;
    }
}
