/*
 * Queues removal of the pointer-up component on every entity the loop visits, during presentation,
 * so a release set during input lasts through only one frame of simulation.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(ClearInputSystemGroup))]
    public class PointerUpCleanupSystem : ComponentSystem
    {
	    protected override void OnUpdate()
	    {
		    Entities.ForEach((Entity entity) =>
			    {
				    PostUpdateCommands.RemoveComponent<PointerUpData>(entity);
			    }
		    );
	    }
    }
}
