/*
 * Adds inertial scrolling to a vertical GList. InitGesture hooks a SwipeGesture on the list, and a
 * new touch kills any running glide. When a mostly vertical swipe ends, DOTween glides the scroll
 * pane's posY to a point set by the release speed. _tEnd holds at most one glide, and Dispose
 * kills it and the gesture.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 竖直列表: 手指快速滑动松开后惯性滚动
/// </summary>
public class VListFinger
{
    private const float INERTIA_DUR = 0.9f;
    private const float INERTIA_SCALE = 0.5f;

    private SwipeGesture _gesture;
    private GList _lstHost;
    private Tweener _tEnd;

    public void InitGesture(GList host)
    {
        _lstHost = host;
        _gesture = new SwipeGesture(host);
        _gesture.onBegin.Add(OnTouchBegin);
        _gesture.onEnd.Add(OnSwipeEnd);
    }

    public void Dispose()
    {
        KillInertia();
        if (_gesture != null)
        {
            _gesture.Dispose();
            _gesture = null;
        }
        _lstHost = null;
    }

    private void OnTouchBegin(EventContext context)
    {
        KillInertia();
    }

    private void OnSwipeEnd(EventContext context)
    {
        SwipeGesture targetObj = (SwipeGesture)context.sender;
        if (Mathf.Abs(targetObj.velocity.y) <= Mathf.Abs(targetObj.velocity.x))
        {
            return;
        }

        ScrollPane pane = _lstHost.scrollPane;
        // Max with 0 keeps the range valid when the content is shorter than the view.
        float maxY = Mathf.Max(0, pane.contentHeight - pane.viewHeight);
        // Example: with posY 200, a velocity.y of 800 gives 200 - 400 = -200, clamped to 0; a
        // velocity.y of -600 gives 500, capped at maxY.
        float endY = Mathf.Clamp(pane.posY - targetObj.velocity.y * INERTIA_SCALE, 0, maxY);

        KillInertia();
        _tEnd = DOTween.To(() => { return pane.posY; }, value => { pane.posY = value; }, endY, INERTIA_DUR).SetEase(Ease.OutCubic);
    }

    private void KillInertia()
    {
        if (_tEnd != null)
        {
            _tEnd.Kill();
            _tEnd = null;
        }
    }
}
