/*
 * Holds references to the parts of an Audience Network native banner. The static preloader loads
 * the result-screen native ad panel prefab once and makes copies of it on request.
 */
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

namespace Ad
{
    /// <summary>
    /// Prefabs/NativeAdVBar 上的 FB 原生 banner 的元素
    /// </summary>
    public class FBNativeBannerHolder : MonoBehaviour
    {
        public Text advertiserName;
        public Text sponsored;
        public Text buttonText;
        public RectTransform rectIcon;
        public RectTransform rectButton;
        public AdChoices adChoices;
    }
}

/// <summary>
/// 结算界面 FB 原生广告面板的预制件
/// </summary>
public static class FBNativePreloader
{
    private static GameObject _prefabPanel;

    public static void InitAdPanel()
    {
        if (_prefabPanel == null)
        {
            // The prefab is loaded only once; later calls reuse it.
            _prefabPanel = Resources.Load<GameObject>("Prefabs/NativeAdPanel");
        }
    }

    public static GameObject GenAdPanel()
    {
        // Returns null until InitAdPanel has loaded the prefab. Each call creates a new instance.
        return _prefabPanel == null ? null : GameObject.Instantiate(_prefabPanel);
    }
}
