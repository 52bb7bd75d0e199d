/*
 * Performs producing-animal state changes by swapping per-state tag components. ClearState removes
 * what the old state added, then InitState adds the new state's tags and an animator parameter
 * request. Walk target data is kept across Walk, FindDestination and Eat, so the stuck tracker
 * carries over. AnimalGrassTargetData is removed at once through EntityManager, while most other
 * changes are buffered. Die disables the agent, freeze behaviour and shadows, and removes health
 * and the agent component.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Level.Buildings.GrassField;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  public class StateTransitionSystem : BaseStateTransitionSystem<ProducingAnimalState, ProducingAnimalStateData, ProducingAnimalTransitionData>
  {
    private enum AnimatorState
    {
      Idle = 0,
      Walk = 1,
      Eat = 2,
      Die = 3
    }
    protected override void PerformTransition(Entity entity, ProducingAnimalState fromState, ProducingAnimalState toState)
    {
      // Clearing is queued before initializing, so one state's tags are removed before the next
      // state's tags are added.
      ClearState(entity, fromState, toState);
      InitState(entity, fromState, toState);
    }

    private void ClearState(Entity entity, ProducingAnimalState fromState, ProducingAnimalState toState)
    {
      switch (fromState)
      {
        case ProducingAnimalState.Idle:
          PostUpdateCommands.RemoveComponent<AnimalIdleStateData>(entity);
          break;
        case ProducingAnimalState.Walk:
          PostUpdateCommands.RemoveComponent<AnimalWalkStateData>(entity);
          // Walk to Eat keeps the grass target and its GrassWaitAnimal claim. Every other exit
          // from Walk releases the claim on the grass.
          if (toState != ProducingAnimalState.Eat)
          {
            if (EntityManager.HasComponent<AnimalGrassTargetData>(entity))
            {
              PostUpdateCommands.RemoveComponent<GrassWaitAnimal>(EntityManager.GetComponentData<AnimalGrassTargetData>(entity).GrassEntity);              
              // Removed at once through EntityManager, unlike the buffered removals around it.
              EntityManager.RemoveComponent<AnimalGrassTargetData>(entity);
            }
          }

          // Walk target data survives Walk to FindDestination and Walk to Eat. InitState matches
          // this by not re-adding it when FindDestination is entered from Walk or Eat.
          if (toState != ProducingAnimalState.FindDestination && toState != ProducingAnimalState.Eat)
          {
            PostUpdateCommands.RemoveComponent<AnimalWalkTargetData>(entity);
          }

          break;
        case ProducingAnimalState.FindDestination:
          PostUpdateCommands.RemoveComponent<AnimalFindGrassStateData>(entity);
          break;
        case ProducingAnimalState.Eat:
          EntityManager.RemoveComponent<AnimalGrassTargetData>(entity);
          PostUpdateCommands.RemoveComponent<AnimalEatStateData>(entity);
          // Eat to FindDestination keeps walk target data, while Eat to any other state, such as
          // Idle, removes it.
          if (toState != ProducingAnimalState.FindDestination)
          {
            PostUpdateCommands.RemoveComponent<AnimalWalkTargetData>(entity);
          }

          break;
        default:
          // Die has no branch here, so any transition out of Die throws.
          throw new ArgumentOutOfRangeException(nameof(fromState), fromState, null);
      }
    }

    private void InitState(Entity entity, ProducingAnimalState fromState, ProducingAnimalState toState)
    {
      switch (toState)
      {
        case ProducingAnimalState.Idle:
          PostUpdateCommands.AddComponent<AnimalIdleStateData>(entity);
          PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
          {
            Value = (int) AnimatorState.Idle
          });
          break;
        case ProducingAnimalState.Walk:
          PostUpdateCommands.AddComponent<AnimalWalkStateData>(entity);
          PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
          {
            Value = (int) AnimatorState.Walk
          });
          break;
        case ProducingAnimalState.FindDestination:
          PostUpdateCommands.AddComponent<AnimalFindGrassStateData>(entity);
          // From Idle, a fresh zeroed walk target is added. From Walk or Eat, the existing one is
          // reused.
          if (fromState != ProducingAnimalState.Walk && fromState != ProducingAnimalState.Eat)
          {
            PostUpdateCommands.AddComponent<AnimalWalkTargetData>(entity);
          }

          break;
        case ProducingAnimalState.Eat:
          PostUpdateCommands.AddComponent<AnimalEatStateData>(entity);
          PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
          {
            Value = (int) AnimatorState.Eat
          });

          break;
        case ProducingAnimalState.Die:
          // The Transform leads to the GameObject. The renderer and agent are expected in its
          // hierarchy, while AnimalFreeze is optional and checked for null.
          Transform transform = EntityManager.GetComponentObject<Transform>(entity);
          SkinnedMeshRenderer skinnedMeshRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
          NavMeshAgent navMeshAgent = transform.GetComponentInChildren<NavMeshAgent>();
          var animalFreeze = transform.GetComponent<AnimalFreeze>();
          if (animalFreeze != null)
          {
            animalFreeze.enabled = false;
          }
          
          navMeshAgent.enabled = false;
          skinnedMeshRenderer.shadowCastingMode = ShadowCastingMode.Off;
          PostUpdateCommands.AddComponent<AnimalDieStateData>(entity);
          PostUpdateCommands.RemoveComponent<AnimalHealthData>(entity);
          // Without NavMeshAgent, the animal no longer matches the walk or find-destination
          // queries, which require it.
          PostUpdateCommands.RemoveComponent<NavMeshAgent>(entity);
          PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
          {
            Value = (int) AnimatorState.Die
          });

          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(toState), toState, null);
      }
    }
  }
}
