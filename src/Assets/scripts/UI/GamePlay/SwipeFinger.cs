/*
 * Scrolls a GList vertically from a SwipeGesture, and hands off to piece pick-up when a mostly
 * horizontal swipe passes over a piece holder. Holders report touches through static OnHolderIn
 * and OnHolderOut, so every instance shares one current holder. Moves shift posY by the raw
 * vertical delta. On release, a fast vertical fling starts a DOTween inertia tween; while it runs,
 * moves are ignored and the pane's touch effect is off. InitGesture must run before any gesture
 * event.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

namespace UI.GamePlay
{
public class SwipeFinger
{
    /// <summary>
    /// These shape the fling: distance is v*v*scaleValue/gValue, and duration is scaleValue
    /// seconds.
    /// </summary>
    private static float gValue = 1.8f;
    private static float scaleValue = 0.9f;
    /// <summary>
    /// Pick-up needs a horizontal delta above PickInsti and a ratio of |dx|/|dy| above
    /// PickInstiRatio.
    /// </summary>
    public static float PickInsti = 4;
    public static float PickInstiRatio = 0.46631f;

    private SwipeGesture _gesture;
    private GList _lstHost;
    private Tweener _tEnd;
    private float  _delayParam;
    private bool _enable;
    private bool _onInertia;

    public SwipeFinger()
    {
    }

    /// <summary>
    /// Static, so the most recently entered holder wins across all instances.
    /// </summary>
    private static UIPieceHolder CurTouchHolder;
    public static void OnHolderIn(UIPieceHolder holder)
    {
        CurTouchHolder = holder;
    }

    public static void OnHolderOut(UIPieceHolder holder)
    {
        // This clears only when the leaving holder is the current one, so a late out event from an
        // older holder keeps the newer one.
        if (holder == CurTouchHolder)
        {
            CurTouchHolder = null;
        }
    }

    public void Dispose()
    {
        if (_gesture != null)
        {
            _gesture.Dispose();
            _gesture = null;
        }
        if (_tEnd != null)
            _tEnd.Kill();
        _lstHost = null;
    }

    public bool Enable
    {
        set
        {
            _enable = value;
        }
    }

    public void InitGesture(GList host)
    {
        _lstHost = host;
        _enable = true;
        _gesture = new SwipeGesture(host);
        _gesture.onBegin.Add(OnTouchBegin);
        _gesture.onMove.Add(OnSwipeMove);
        _gesture.onEnd.Add(OnSwipeEnd);
    }

    private void OnTouchBegin(EventContext context)
    {
        // A new touch stops any running fling and restores the touch effect.
        if (_tEnd != null)
            _tEnd.Kill();

        OnInertiaEnd();
    }

    private void OnSwipeMove(EventContext context)
    {
        if (!_enable || _onInertia)
        {
            return;
        }

        SwipeGesture targetObj = (SwipeGesture) context.sender;
        float deltaX = Mathf.Abs(targetObj.delta.x) - Mathf.Abs(targetObj.delta.y);

        // A zero dy gives an infinite ratio, which passes. For example, a delta of (6,10) has |dx|
        // 6 > 4 and a ratio of 0.6 > 0.46631, so with a holder present the piece is picked up and
        // the list does not scroll.
        float ratio = Mathf.Abs(targetObj.delta.x) / Mathf.Abs(targetObj.delta.y);
        if (Mathf.Abs(targetObj.delta.x) > PickInsti && ratio > PickInstiRatio && CurTouchHolder != null)
        {
            JigsawFinger.PickUpItemOnUI(CurTouchHolder.jigsawPiece);
            return;
        }

       _lstHost.scrollPane.posY -= targetObj.delta.y;
    }

    private void OnSwipeEnd(EventContext context)
    {
        if (!_enable)
        {
            return;
        }

        // No fling starts when the pane is at or past either end of its range.
        if (_lstHost.scrollPane.posY <= 0 || _lstHost.scrollPane.posY >= _lstHost.scrollPane.contentHeight - _lstHost.scrollPane.viewHeight)
        {
            return;
        }

        SwipeGesture targetObj = (SwipeGesture)context.sender;
        Vector3 velocity = new Vector3();
 

        if (Mathf.Abs(targetObj.velocity.y) > Mathf.Abs(targetObj.velocity.x))
        {
            // The velocity becomes a rounded, signed square root, negated to match posY. For
            // example, 400 gives -20. Any |vy| below about 2.25 rounds under 2 and is dropped,
            // which also keeps CalDeltaY from dividing by zero.
            velocity.y = -Mathf.Round(Mathf.Sign(targetObj.velocity.y) * Mathf.Sqrt(Mathf.Abs(targetObj.velocity.y)));
            if (Mathf.Abs(velocity.y) < 2)
            {
                return;
            }
        }
		else
        {
			return;
        }

        // For -20 this gives -1*400*0.9/1.8 = -200, so posY falls by 200 over 0.9 s.
        float deltaPosY = CalDeltaY(velocity.y);
        float duration = CalDurSec(velocity.y, deltaPosY);

        if (_tEnd != null)
            _tEnd.Kill();

        OnInertiaBegin();
        // The tween reads and writes posY through these lambdas and eases out cubically to the
        // target.
        _tEnd = DOTween.To(() => { return _lstHost.scrollPane.posY; },
        value => { _lstHost.scrollPane.posY = value; }, _lstHost.scrollPane.posY + deltaPosY, duration).SetEase(Ease.OutCubic);
        _tEnd.OnComplete(OnInertiaEnd);
    }

    private void OnInertiaBegin()
    {
        _onInertia = true;
        _lstHost.scrollPane.touchEffect = false;
    }

    private void OnInertiaEnd()
    {
        _onInertia = false;
        // The touch effect comes back only if no jigsaw drag is in progress.
        _lstHost.scrollPane.touchEffect = !JigsawFinger.Dragging;
    }

    /// <summary>
    /// 计算滚动范围
    /// </summary>
    /// <param name="v"></param>
    private float CalDeltaY(float v)
    {
        // Multiplying by sign keeps the direction of v, because v*v alone is always positive.
        int sign = (int)(v / Math.Abs(v));//sign 主要的用意是取得速度方向，确保跟原始方向一致。
        //gValue 值越大滑动距离越小
        return sign * v * v * scaleValue / gValue;
    }

    /// <summary>
    /// 计算滚动持续的时间
    /// </summary>
    /// <param name="v"></param>
    private float CalDurSec(float v, float delta)
    {
		/*提升持续滑动速度*/
		return scaleValue;
    }

    //保持滑动速度一致
    private float CalDurSecFixDelta(float delta)
    {
        return (float)Math.Sqrt(-2 * delta / gValue);
    }
}
}
