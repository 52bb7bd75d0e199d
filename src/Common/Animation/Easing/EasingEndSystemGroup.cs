/*
 * The last easing stage, ordered after the main stage, where finished easings are cleaned up.
 */
using Unity.Entities;
using FarmFrenzy.Common.Animation;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateAfter(typeof(EasingMainSystemGroup))]
    [UpdateInGroup(typeof(EasingSystemGroup))]
    public class EasingEndSystemGroup : ComponentSystemGroup
    {
    }
}
