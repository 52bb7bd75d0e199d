/*
 * Collects animation systems into one group that updates inside Unity's late simulation phase.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Animation
{
	[UpdateInGroup(typeof(LateSimulationSystemGroup))]
    public class AnimationSystemGroup : ComponentSystemGroup { }
}
