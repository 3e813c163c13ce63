/*
 * Scales a sprite so it covers the whole visible area of the main orthographic camera, then
 * centers it on the camera while keeping the depth of the sprite's parent.
 */
using UnityEngine;
/// <summary>
/// 适应屏幕
/// </summary>
public class AdaptScreenUtil
{
    public AdaptScreenUtil()
    {
    }

    public static void FixSprite(SpriteRenderer render)
    {
        float height = Camera.main.orthographicSize * 2.0f;
        Vector2 visibleScreen = new Vector2(Camera.main.aspect * height, height);

        Vector2 srcSize = render.sprite.bounds.size;
        Vector3 scale = render.transform.localScale;
        // The larger ratio is used so the sprite covers both axes and the other axis overflows.
        // For example, a 10x20 view and a 5x5 sprite give ratios 2 and 4, so the scale is
        // multiplied by 4.
        float wRt = visibleScreen.x / srcSize.x;
        float hRt = visibleScreen.y / srcSize.y;
        if (wRt >= hRt)
        {
            scale *= wRt;
        }
        else
        {
            scale *= hRt;
        }

        Vector3 pos = Camera.main.transform.position;
        // The z value comes from the parent, so the sprite keeps its depth; the sprite needs a
        // parent transform here.
        pos.z = render.transform.parent.transform.position.z;
        render.transform.position = pos;
       render.transform.localScale = scale;
    }
}
