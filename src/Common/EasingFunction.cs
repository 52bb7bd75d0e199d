/*
 * Three curves from start to end over a progress value, where 0 gives start and 1 gives end;
 * GetEasingFunction hands the one matching an Ease value back as a Function delegate, and an Ease
 * outside the three throws ArgumentOutOfRangeException.
 */
using System;

namespace FarmFrenzy.Common
{
    public static class EasingFunction
    {
        public enum Ease
        {
            EaseInCubic,
            EaseOutBack,
            EaseOutElastic
        }

        public delegate float Function(float start, float end, float value);

        public static Function GetEasingFunction(Ease ease)
        {
            switch (ease)
            {
                case Ease.EaseInCubic:
                    return EaseInCubic;
                case Ease.EaseOutBack:
                    return EaseOutBack;
                case Ease.EaseOutElastic:
                    return EaseOutElastic;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ease), ease, null);
            }
        }

        public static float EaseInCubic(float start, float end, float value)
        {
            // The change is scaled by the cube of progress, so halfway (0.5) covers only 0.125 of
            // it.
            return (end - start) * value * value * value + start;
        }

        public static float EaseOutBack(float start, float end, float value)
        {
            const float overshoot = 1.70158f;
            var t = value - 1f;
            // With t = value - 1, the factor overshoots before settling: at 0.5 it is 1.0877, so 0
            // to 10 gives about 10.88.
            return (end - start) * (t * t * ((overshoot + 1f) * t + overshoot) + 1f) + start;
        }

        public static float EaseOutElastic(float start, float end, float value)
        {
            // Progress outside 0..1 is pinned to the ends, so the damped sine only runs strictly
            // inside.
            if (value <= 0f)
            {
                return start;
            }

            if (value >= 1f)
            {
                return end;
            }

            const float period = 0.3f;
            var change = end - start;
            // The sine is shifted a quarter period, so at value 0 it would be -1 and give start;
            // 2^(-10*value) shrinks the swing around end.
            return change * MathF.Pow(2f, -10f * value) * MathF.Sin((value - period / 4f) * (2f * MathF.PI) / period) + end;
        }
    }
}
