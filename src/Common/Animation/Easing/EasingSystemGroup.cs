/*
 * Parent group for the three easing stages, nested inside the animation group.
 */
using FarmFrenzy.Common.Animation;
using Unity.Entities;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateInGroup(typeof(AnimationSystemGroup))]
    public class EasingSystemGroup : ComponentSystemGroup
    {
    }
}
