/*
 * Per-entity easing state; the scale systems read only Value, never Progress.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Animation.Easing
{
    public struct EasingProgressData : IComponentData
    {
        public float Progress;
        public float Value;
    }
}
