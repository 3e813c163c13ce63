using FairyGUI;
using UnityEngine;

/// <summary>
/// UI(FairyGUI 舞台相机)世界坐标 -> 屏幕坐标, 原生广告定位用
/// </summary>
public static class AdCamera
{
    /// <summary>
    /// The result is in pixels with the origin at the bottom-left of the screen.
    /// </summary>
    public static Vector3 CvtPos2Screen(Vector3 worldPos)
    {
        return StageCamera.main.WorldToScreenPoint(worldPos);
    }
}
