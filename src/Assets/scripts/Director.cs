/*
 * Hides each configured animation segment in a loaded animation object, then shows a segment once
 * the piece group just joined contains all of its piece indices. Init must run before CheckAction;
 * until it does, CheckAction does nothing. Each segment plays at most once, because runtimed is
 * set when it is activated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动态图的导演: 某段动画(AnimaCfg)的拼图块都拼到一起后, 才让这段动画上演
/// </summary>
public class Director : MonoBehaviour
{
    public static Director Inst { get; private set; }

    private AnimaCfg[] _arrCfg;

    void Awake ( )
    {
        // The latest awakened instance becomes Inst; OnDestroy clears it only if it is still this
        // one.
        Inst = this;
    }

    void OnDestroy ( )
    {
        if ( Inst == this )
        {
            Inst = null;
        }
        _arrCfg = null;
    }

    public void Init ( GameObject objAnm )
    {
        // The true argument also collects inactive children.
        _arrCfg = objAnm.GetComponentsInChildren<AnimaCfg>( true );
        foreach ( AnimaCfg cfg in _arrCfg )
        {
            if ( cfg.arrPieceIdx != null )
            {
                // Only segments tied to pieces start hidden; those without a piece list keep their
                // state and are never played here.
                cfg.gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 检查刚拼到一起的块组是否让某段动画上演
    /// </summary>
    public void CheckAction ( List<int> lstPieceIdx )
    {
        if ( _arrCfg == null )
        {
            return;
        }
        foreach ( AnimaCfg cfg in _arrCfg )
        {
            // An empty arrPieceIdx passes ContainsAll, so that segment plays on the first check.
            if ( cfg.runtimed || cfg.arrPieceIdx == null || !ContainsAll( lstPieceIdx, cfg.arrPieceIdx ) )
            {
                continue;
            }
            cfg.runtimed = true;
            cfg.gameObject.SetActive( true );
        }
    }

    private static bool ContainsAll ( List<int> lstPieceIdx, int[] arrIdx )
    {
        foreach ( int idx in arrIdx )
        {
            if ( !lstPieceIdx.Contains( idx ) )
            {
                return false;
            }
        }
        return true;
    }
}
