/*
 * Fades a FairyGUI panel with a 0.3 s tween. FadeIn first sets alpha to 0 and then tweens it to 1,
 * while FadeOut tweens from the current alpha to 0. Either one calls its callback, if given, once
 * the tween completes.
 */
using System;
using FairyGUI;

namespace UI.Lobby
{
    /// <summary>
    /// 弹窗面板的淡入淡出
    /// </summary>
    public static class UIFadeProxy
    {
        private const float FADE_DUR = 0.3f;

        public static void FadeIn(GComponent panel, Action onComplete = null)
        {
            panel.alpha = 0;
            Fade(panel, 1, onComplete);
        }

        public static void FadeOut(GComponent panel, Action onComplete)
        {
            Fade(panel, 0, onComplete);
        }

        private static void Fade(GComponent panel, float alpha, Action onComplete)
        {
            panel.TweenFade(alpha, FADE_DUR).OnComplete(() =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }
}
