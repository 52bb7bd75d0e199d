/*
 * Applies producer-building state changes in ProducerBuildingSystemGroup. The base class calls
 * PerformTransition with the old and new state; the switch removes the old state's tag, adds the
 * new one and queues an animator parameter, 1 for Work and 0 for Idle. All changes go through
 * PostUpdateCommands, so they take effect after this update.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<ProducerBuildingState, ProducerBuildingStateData, ProducerBuildingTransitionData>
    {
        protected override void PerformTransition(Entity entity, ProducerBuildingState fromState, ProducerBuildingState toState)
        {
            // Only Idle to Work and Work to Idle add a new tag; any other target from those states
            // just removes the old tag, leaving the entity with no state tag.
            switch (fromState)
            {
                case ProducerBuildingState.Idle:
                    PostUpdateCommands.RemoveComponent<ProducerBuildingIdleStateData>(entity);
                    if (toState == ProducerBuildingState.Work)
                    {
                        PostUpdateCommands.AddComponent<ProducerBuildingWorkStateData>(entity);
                        PostUpdateCommands.AddComponent(entity,
                            new SetAnimatorStateParameterData(){Value = 1});
                    }
                    break;

                case ProducerBuildingState.Work:
                    PostUpdateCommands.RemoveComponent<ProducerBuildingWorkStateData>(entity);
                    if (toState == ProducerBuildingState.Idle)
                    {
                        PostUpdateCommands.AddComponent<ProducerBuildingIdleStateData>(entity);
                        PostUpdateCommands.AddComponent(entity,
                            new SetAnimatorStateParameterData(){Value = 0});
                    }
                    break;
                
                // Initial entry: from None the building always becomes Idle, whatever toState is.
                case ProducerBuildingState.None:
                    PostUpdateCommands.AddComponent<ProducerBuildingIdleStateData>(entity);
                    PostUpdateCommands.AddComponent(entity,
                        new SetAnimatorStateParameterData() {Value = 0});
                    break;
                
                // Any other fromState value throws.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(fromState), fromState, null);
            }
        }
    }
}
