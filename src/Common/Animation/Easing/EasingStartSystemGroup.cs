/*
 * The first easing stage, where progress is advanced and eased values are computed.
 */
using Unity.Entities;
using FarmFrenzy.Common.Animation;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateInGroup(typeof(EasingSystemGroup))]
    public class EasingStartSystemGroup : ComponentSystemGroup
    {
    }
}
