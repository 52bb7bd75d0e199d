/*
 * Groups pointer input systems so they run during initialization, before simulation systems read
 * the pointer components.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(InitializationSystemGroup))]
    public class BeginInputSystemGroup : ComponentSystemGroup { }
}
