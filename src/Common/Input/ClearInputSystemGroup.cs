/*
 * Runs input cleanup in the presentation phase, after simulation has used this frame's input
 * components.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(PresentationSystemGroup))]
    public class ClearInputSystemGroup : ComponentSystemGroup { }
}
