/*
 * Classifies the screen from Screen.width, Screen.height and Screen.safeArea. The cutout size is
 * the widest strip outside the safe area, and the ratio of the long side to the short side marks a
 * tablet below 1.5 or a long screen above 1.9.
 */
using UnityEngine;

/// <summary>
/// 屏幕适配: 刘海, 平板, 长屏
/// </summary>
public static class ScreenAdaptUtil {
    private const float PAD_RATIO_MAX = 1.5f;
    private const float AS_RATIO_MIN = 1.9f;

    public static bool HasCutoutInScreen {
        get { return CutoutSize > 0; }
    }

    /// <summary>
    /// 安全区外最宽的一边(像素)
    /// </summary>
    public static int CutoutSize {
        get {
            Rect safe = Screen.safeArea;
            float size = Mathf.Max(Mathf.Max(safe.x, Screen.width - safe.xMax), Mathf.Max(safe.y, Screen.height - safe.yMax));
            return (int)size;
        }
    }

    public static bool IsPad {
        get { return ScreenRatio < PAD_RATIO_MAX; }
    }

    /// <summary>
    /// 长屏(18:9 及以上)
    /// </summary>
    public static bool IsAS {
        get { return ScreenRatio > AS_RATIO_MIN; }
    }

    private static float ScreenRatio {
        // Orientation does not matter: 1080x2340 and 2340x1080 both give about 2.17.
        get { return 1f * Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height); }
    }
}
