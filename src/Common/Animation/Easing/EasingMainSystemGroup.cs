/*
 * The middle easing stage, ordered after the start stage; the end group is ordered after it.
 */
using Unity.Entities;
using FarmFrenzy.Common.Animation;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateAfter(typeof(EasingStartSystemGroup))]
    [UpdateInGroup(typeof(EasingSystemGroup))]
    public class EasingMainSystemGroup : ComponentSystemGroup
    {
    }
}
