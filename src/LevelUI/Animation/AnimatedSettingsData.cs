/*
 * Appear animation settings for a UI element: a duration and an EasingFunction curve.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.Animation
{
    public struct AnimatedSettingsData : IComponentData
    {
        public float AppearTime;
        public EasingFunction.Ease AppearEasing;
    }
}
