/*
 * Applies bear state changes by swapping the tag components that the state systems query on. The
 * generic base supplies the from and to states. This method removes the old state's tag, adds the
 * new one, and updates extras such as the kill collider, health and movement. Tag changes go
 * through PostUpdateCommands and land after the update, while the collider toggle and the health
 * reset act on the entity at once. Every transition ends by pushing the target state's numeric
 * value to the animator.
 */
using System;
using FarmFrenzy.Level.Animals.Movement;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    public class StateTransitionSystem : FarmFrenzy.Common.BaseStateTransitionSystem<BearState, BearStateData, BearTransitionData>
    {
        protected override void PerformTransition(Entity entity, BearState fromState, BearState toState)
        {
            // Remove all components associated with state
            switch (fromState)
            {
                // The FindTarget state is represented by the BearFindDestinationStateData tag.
                case BearState.FindTarget:
                    PostUpdateCommands.RemoveComponent<BearFindDestinationStateData>(entity);

                    if (toState == BearState.Fear)
                    {
                        PostUpdateCommands.AddComponent<BearFearStateData>(entity);
                        // Entering Fear or Caged disables the kill collider, and only leaving
                        // DestroyCage enables it again.
                        SetKillColliderEnabled(entity, false);
                    }
                    else if (toState == BearState.Walk)
                    {
                        PostUpdateCommands.AddComponent<BearWalkStateData>(entity);
                    }
                    else if (toState == BearState.Caged)
                    {
                        PostUpdateCommands.AddComponent<BearCagedStateData>(entity);
                        SetKillColliderEnabled(entity, false);
                    }

                    break;
                case BearState.Walk:
                    PostUpdateCommands.RemoveComponent<BearWalkStateData>(entity);

                    if (toState == BearState.Fear)
                    {
                        PostUpdateCommands.AddComponent<BearFearStateData>(entity);
                        
                        SetKillColliderEnabled(entity, false);
                    }
                    else if (toState == BearState.FindTarget)
                    {
                        // Going from Walk back to FindTarget re-adds the find-destination tag, and
                        // that state's system then picks a new random point.
                        PostUpdateCommands.AddComponent<BearFindDestinationStateData>(entity);
                    }
                    else if (toState == BearState.Caged)
                    {
                        PostUpdateCommands.AddComponent<BearCagedStateData>(entity);
                        SetKillColliderEnabled(entity, false);
                    }

                    break;
                // Caged always moves on to DestroyCage, whatever toState says.
                case BearState.Caged:
                    PostUpdateCommands.RemoveComponent<BearCagedStateData>(entity);
                    PostUpdateCommands.AddComponent<BearDestroyCageStateData>(entity);
                    break;
                case BearState.DestroyCage:
                    PostUpdateCommands.RemoveComponent<BearDestroyCageStateData>(entity);
                    // Leaving DestroyCage re-enables the kill collider and sets health straight to
                    // TotalHealth at once.
                    SetKillColliderEnabled(entity, true);

                    // Full heal
                    EntityManager.SetComponentData(entity, new BearHealthData
                    {
                        Value = EntityManager.GetComponentData<BearSettingsData>(entity).TotalHealth
                    });
                    
                    // Reset destroy cage
                    PostUpdateCommands.AddComponent(
                        entity,
                        new SetAnimatorDestroyCageParameterData
                        {
                            Value = 0f
                        });
                    
                    // After leaving DestroyCage, the bear always restarts in the find-destination
                    // state with a fresh walk target, regardless of toState.
                    PostUpdateCommands.AddComponent<BearFindDestinationStateData>(entity);
                    PostUpdateCommands.AddComponent<BearWalkTargetData>(entity);
                    break;
                case BearState.Fear:
                    // Only the Fear to Caged move is handled; the collider was already disabled on
                    // entering Fear.
                    if (toState == BearState.Caged)
                    {
                        PostUpdateCommands.RemoveComponent<BearFearStateData>(entity);
                        PostUpdateCommands.AddComponent<BearCagedStateData>(entity);                            
                    }

                    break;
                case BearState.Appear:
                    // The Appear tag is removed whatever the target state.
                    PostUpdateCommands.RemoveComponent<BearAppearStateData>(entity);

                    if (toState == BearState.FindTarget)
                    {
                        PostUpdateCommands.AddComponent<BearFindDestinationStateData>(entity);
                        PostUpdateCommands.AddComponent<BearWalkTargetData>(entity);
                    }
                    else
                    {
                        // Any target other than FindTarget sends an appearing bear straight into
                        // the cage.
                        PostUpdateCommands.AddComponent<BearCagedStateData>(entity);                        
                    }

                    break;
                default:
                    // Source states not listed above throw.
                    throw new ArgumentOutOfRangeException(nameof(fromState), fromState, null);
            }
            
            // Entering Fear stops movement by setting the movement modifier to zero.
            if (toState == BearState.Fear)
            {
                PostUpdateCommands.AddComponent(
                    entity,
                    new SetAnimalMovementData
                    {
                        MovementType = AnimalMovementType.Slow,
                        MovementModifier = 0
                    });                
            }

            // Set appropriate state to Animator
            PostUpdateCommands.AddComponent(
                entity,
                new SetAnimatorStateParameterData
                {
                    Value = (int) toState
                });
        }

        private void SetKillColliderEnabled(Entity entity, bool enabled)
        {
            // Acts immediately through the managed BearProxy component, not through the command
            // buffer.
            EntityManager.GetComponentObject<BearProxy>(entity).KillCollider.enabled = enabled;
        }
    }
}
