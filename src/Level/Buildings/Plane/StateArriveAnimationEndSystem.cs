/*
 * Each frame, every plane entity tagged with PlaneArriveAnimationEndData is queued to transition
 * back to the Idle state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(PlaneSystemGroup))]
    public class StateArriveAnimationEndSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.WithAll<PlaneArriveAnimationEndData>()
                .ForEach((Entity entity) =>
                {
                    // The component is added through PostUpdateCommands because structural changes
                    // cannot run inside ForEach, so it appears after this update ends.
                    PostUpdateCommands.AddComponent(entity, new PlaneTransitionData
                    {
                        State = PlaneState.Idle
                    });
                });
        }
    }
}
