/*
 * Applies a requested car state change by swapping the tag components that the per-state systems
 * query, then passes the new state to the animator. Every change goes through the command buffer,
 * so it takes effect when the buffer plays back, not during this call.
 */
using System;
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    [UpdateInGroup(typeof(CarSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<CarState, CarStateData, CarTransitionData>
    {
        protected override void PerformTransition(Entity entity, CarState fromState, CarState toState)
        {
            switch (toState)
            {
                // Clears everything left from the arrive cycle, so StateArriveSystem stops
                // matching and the next ride starts clean.
                case CarState.Idle:
                    PostUpdateCommands.RemoveComponent<CarArriveAnimationEndData>(entity);
                    PostUpdateCommands.RemoveComponent<CarArriveStateData>(entity);
                    PostUpdateCommands.RemoveComponent<CarRideMoneyData>(entity);
                    PostUpdateCommands.AddComponent(entity, new CarIdleStateData());

                    break;
                case CarState.Ride:
                    PostUpdateCommands.RemoveComponent<CarIdleStateData>(entity);
                    PostUpdateCommands.AddComponent(entity, new CarRideStateData());

                    break;
                case CarState.Arrive:
                    PostUpdateCommands.RemoveComponent<CarRideStateData>(entity);
                    PostUpdateCommands.AddComponent(entity, new CarArriveStateData());

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(toState), toState, null);
            }

            // The animator receives the enum's numeric value, so the animator states must follow
            // the CarState ordering.
            PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
            {
                Value = (int)toState,
            });
        }
    }
}
