/*
 * Sets up screen orientation, cutout padding and resolution at start, and switches between full
 * and low resolution later. The low mode is 1280 pixels wide at the screen's aspect, or the native
 * size when that is smaller. The chosen mode is stored in "sys_hd_mod", which defaults to 1 for
 * full resolution. GlobalDef.ResolutionRatio follows the active mode.
 */
using UnityEngine;
using UI.Lobby;

public class QualityUtil {

    private static Resolution defaultResolution;
    private static Vector2Int defaultLow;

    private const int LOW_RES_W = 1280;

    public static void InitDefaultQuality() {
        QualitySettings.vSyncCount = 0;

        if (ScreenAdaptUtil.HasCutoutInScreen) {
            GlobalDef.ScreenCutoutSize = ScreenAdaptUtil.CutoutSize;
        }
        if (GlobalDef.ScreenCutoutSize > 0) {
            // Screens with a cutout are locked to LandscapeLeft.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.autorotateToLandscapeRight = false;
        }
        GlobalDef.isPad = ScreenAdaptUtil.IsPad;
        UIGameTitleBar.AdaptCutoutSize = (GlobalDef.ScreenCutoutSize > 0 || ScreenAdaptUtil.IsAS) ? 60 : 0;

        defaultResolution = Screen.currentResolution;
        // Example: 2560x1440 gives a low mode of 1280x720, so ResolutionRatio is 0.5.
        defaultLow = new Vector2Int(LOW_RES_W, defaultResolution.height * LOW_RES_W / defaultResolution.width);
        // Example: 1024x768 would give 1280x960, larger than native, so the native 1024x768 is
        // kept.
        if (defaultResolution.height < defaultLow.y || defaultResolution.width < defaultLow.x) {
            defaultLow = new Vector2Int(defaultResolution.width, defaultResolution.height);
        }
        bool isHeightRes = PlayerPrefs.GetInt("sys_hd_mod", 1) == 1;
        if (!isHeightRes) {
            GlobalDef.ResolutionRatio = 1f * defaultLow.x / defaultResolution.width;
            Screen.SetResolution(defaultLow.x, defaultLow.y, true);
        } else if (GlobalDef.ScreenCutoutSize > 0) {
            Screen.SetResolution(defaultResolution.width, defaultResolution.height, true);
        }
    }

    /// <summary>
    /// Uses the sizes captured by InitDefaultQuality, so that must run first.
    /// </summary>
    public static void SetResolution(bool isHeight) {
        PlayerPrefs.SetInt("sys_hd_mod", isHeight ? 1 : 0);
        if (isHeight) {
            GlobalDef.ResolutionRatio = 1.0f;
            Screen.SetResolution(defaultResolution.width, defaultResolution.height, true);
        } else {
            GlobalDef.ResolutionRatio = 1f * defaultLow.x / defaultResolution.width;
            Screen.SetResolution(defaultLow.x, defaultLow.y, true);
        }
    }

    public static bool IsHeighResolution() {
        return PlayerPrefs.GetInt("sys_hd_mod", 1) == 1;
    }
}
