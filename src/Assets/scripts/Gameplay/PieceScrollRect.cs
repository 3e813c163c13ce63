/*
 * A horizontal scroll view that, after the base drag handling, turns JigsawFinger.touchable off
 * while dragging and back on when the drag ends.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PieceScrollRect: HScrollRect
{
    public override void OnDrag(PointerEventData eventData)
    { 
        base.OnDrag(eventData);
        JigsawFinger.touchable = false;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        JigsawFinger.touchable = true;
    }
}
