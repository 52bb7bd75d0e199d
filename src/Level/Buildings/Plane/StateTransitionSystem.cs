/*
 * Applies a requested plane state change by removing the previous state's tag, adding the next
 * one, and passing the new state to the animator. Unlike the car, it has a fourth state,
 * AwaitAnimationEnd, which removes the arrive tag without adding another.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.FX;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [UpdateInGroup(typeof(PlaneSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<PlaneState, PlaneStateData, PlaneTransitionData>
    {
        protected override void PerformTransition(Entity entity, PlaneState fromState, PlaneState toState)
        {
            switch (toState)
            {
                case PlaneState.Idle:
                    // Only the animation-end marker is cleared here. PlaneArriveStateData is
                    // removed in the AwaitAnimationEnd case instead.
                    PostUpdateCommands.RemoveComponent<PlaneArriveAnimationEndData>(entity);
                    PostUpdateCommands.AddComponent(entity, new PlaneIdleStateData());

                    break;
                case PlaneState.Flight:
                    PostUpdateCommands.RemoveComponent<PlaneIdleStateData>(entity);
                    PostUpdateCommands.AddComponent(entity, new PlaneFlightStateData());

                    break;
                case PlaneState.Arrive:
                    PostUpdateCommands.RemoveComponent<PlaneFlightStateData>(entity);
                    PostUpdateCommands.AddComponent(entity, new PlaneArriveStateData());

                    break;
                // Leaves the plane with no state tag, so none of the plane's per-state systems
                // match it.
                case PlaneState.AwaitAnimationEnd:
                    PostUpdateCommands.RemoveComponent<PlaneArriveStateData>(entity);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(toState), toState, null);
            }

            // Sent for every case, including AwaitAnimationEnd, as the enum's numeric value.
            PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
            {
                Value = (int)toState,
            });
        }
    }
}
