/*
 * Applies pending state changes on ECS entities. On each update, every entity with both a
 * current-state and a transition component is passed to the subclass hook with its old and new
 * state. Queued commands then store the new state and remove the transition component, so each
 * transition is handled once.
 */
using System;
using Unity.Entities;

namespace FarmFrenzy.Common
{
    public abstract class BaseStateTransitionSystem<TStateEnum, TCurrentState, TTransitionState>
        : ComponentSystem
        where TStateEnum : struct, Enum
        where TCurrentState:struct, IStateData<TStateEnum>
        where TTransitionState:struct, IStateData<TStateEnum>
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, ref TCurrentState currentState, ref TTransitionState transitionState) =>
            {
                PerformTransition(entity, currentState.State, transitionState.State);
                
                // The commands run after the ForEach finishes. The new component sets only State,
                // so any other fields in TCurrentState go back to their defaults.
                PostUpdateCommands.SetComponent(entity, new TCurrentState
                {
                    State = transitionState.State
                });

                PostUpdateCommands.RemoveComponent<TTransitionState>(entity);
            });
        }

        protected abstract void PerformTransition(Entity entity,TStateEnum fromState, TStateEnum toState);
    }
}
