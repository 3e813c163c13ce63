using FairyGUI;
using UnityEngine;

/// <summary>
/// 单位转换: Unity 屏幕坐标 / FairyGUI 尺寸 / 原生 dp
/// </summary>
public static class UnitCvtUtil
{
    private const float DP_DPI = 160f;

    /// <summary>
    /// Unity 屏幕坐标(原点左下) -> 原生坐标(原点左上)
    /// </summary>
    public static Vector3 UnityScreenPos2Native(Vector3 pos)
    {
        // The y axis is flipped. Example: Screen.height 1920 and y 100 give 1820.
        return new Vector3(pos.x, Screen.height - pos.y, pos.z);
    }

    public static Vector2 FairyGUISize2ActualPix(Vector2 size)
    {
        return size * GRoot.contentScaleFactor;
    }

    public static Vector2Int Size2DP(Vector2 pix)
    {
        // One dp is one pixel at 160 dpi. Example: dpi 480 gives ratio 3, so 300 px is 100 dp. An
        // unknown dpi of 0 treats pixels as dp.
        float ratio = Screen.dpi > 0 ? Screen.dpi / DP_DPI : 1f;
        return new Vector2Int(Mathf.RoundToInt(pix.x / ratio), Mathf.RoundToInt(pix.y / ratio));
    }
}
