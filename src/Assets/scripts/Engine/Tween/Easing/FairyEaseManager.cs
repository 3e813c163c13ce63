/*
 * Turns elapsed tween time into eased progress, with time 0 giving 0 and time equal to duration
 * giving 1 for every listed curve and for the fallback. Evaluate divides time by duration, then
 * applies the chosen Sine, Quad, Cubic, Quart, Quint, Expo or Circ curve in its In, Out or InOut
 * form. Any other ease type uses the QuadOut formula.
 */
using FairyGUI;
using System;
using UnityEngine;

internal static class FairyEaseManager
{
    /// <summary>
    /// A quarter turn in radians: the Sine curves multiply normalized time by it, so sin and cos
    /// move between 0 and 1 across the tween.
    /// </summary>
    private const float _PiOver2 = 1.5707964f;
    private const float _TwoPi = 6.2831855f;
    internal static float Evaluate(EaseType easeType, float time, float duration)
    {
        switch (easeType)
        {
            case EaseType.Linear:
                return time / duration;
            case EaseType.SineIn:
                return -(float)Math.Cos(time / duration * _PiOver2) + 1f;
            case EaseType.SineOut:
                return (float)Math.Sin(time / duration * _PiOver2);
            case EaseType.SineInOut:
                // This uses half a cosine period, so at time = duration / 2, cos(π/2) = 0 and the
                // result is 0.5.
                return -0.5f * ((float)Math.Cos(Mathf.PI * time / duration) - 1f);
            case EaseType.QuadIn:
                return (time /= duration) * time;
            case EaseType.QuadOut:
                return -(time /= duration) * (time - 2f);
            case EaseType.QuadInOut:
                // InOut curves divide by half the duration, so time runs from 0 to 2 and values
                // below 1 are the first half. Example: time 3 with duration 4 gives 1.5, so the
                // second branch returns -0.5 * (0.5 * (0.5 - 2) - 1) = 0.875.
                if ((time /= duration * 0.5f) < 1f)
                {
                    return 0.5f * time * time;
                }
                return -0.5f * ((time -= 1f) * (time - 2f) - 1f);
            case EaseType.CubicIn:
                return (time /= duration) * time * time;
            case EaseType.CubicOut:
                // Shifting normalized time into -1..0 makes the cubic rise to 1; halfway gives
                // (-0.5)^3 + 1 = 0.875.
                return (time = time / duration - 1f) * time * time + 1f;
            case EaseType.CubicInOut:
                if ((time /= duration * 0.5f) < 1f)
                {
                    return 0.5f * time * time * time;
                }
                return 0.5f * ((time -= 2f) * time * time + 2f);
            case EaseType.QuartIn:
                return (time /= duration) * time * time * time;
            case EaseType.QuartOut:
                return -((time = time / duration - 1f) * time * time * time - 1f);
            case EaseType.QuartInOut:
                if ((time /= duration * 0.5f) < 1f)
                {
                    return 0.5f * time * time * time * time;
                }
                return -0.5f * ((time -= 2f) * time * time * time - 2f);
            case EaseType.QuintIn:
                return (time /= duration) * time * time * time * time;
            case EaseType.QuintOut:
                return (time = time / duration - 1f) * time * time * time * time + 1f;
            case EaseType.QuintInOut:
                if ((time /= duration * 0.5f) < 1f)
                {
                    return 0.5f * time * time * time * time * time;
                }
                return 0.5f * ((time -= 2f) * time * time * time * time + 2f);
            case EaseType.ExpoIn:
                // The formula alone would give 2^-10, about 0.001, at time 0, so the start is
                // pinned to exactly 0.
                if (time != 0f)
                {
                    return (float)Math.Pow(2.0, 10f * (time / duration - 1f));
                }
                return 0f;
            case EaseType.ExpoOut:
                // In the same way, the end is pinned to 1, where the formula would stop at 1 -
                // 2^-10.
                if (time == duration)
                {
                    return 1f;
                }
                return -(float)Math.Pow(2.0, -10f * time / duration) + 1f;
            case EaseType.ExpoInOut:
                if (time == 0f)
                {
                    return 0f;
                }
                if (time == duration)
                {
                    return 1f;
                }
                if ((time /= duration * 0.5f) < 1f)
                {
                    return 0.5f * (float)Math.Pow(2.0, 10f * (time - 1f));
                }
                return 0.5f * (-(float)Math.Pow(2.0, -10f * (time -= 1f)) + 2f);
            case EaseType.CircIn:
                return -((float)Math.Sqrt(1f - (time /= duration) * time) - 1f);
            case EaseType.CircOut:
                return (float)Math.Sqrt(1f - (time = time / duration - 1f) * time);
            case EaseType.CircInOut:
                if ((time /= duration * 0.5f) < 1f)
                {
                    return -0.5f * ((float)Math.Sqrt(1f - time * time) - 1f);
                }
                return 0.5f * ((float)Math.Sqrt(1f - (time -= 2f) * time) + 1f);
            default:
                return -(time /= duration) * (time - 2f);
        }
    }
}
