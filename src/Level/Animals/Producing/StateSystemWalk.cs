/*
 * Watches walking, unfrozen animals every frame. Arriving within 2 units queues Eat if a grass
 * target is held, or Idle otherwise. Progress that stalls queues FindDestination so the animal
 * picks a new goal.
 */
using FarmFrenzy.Level.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class StateSystemWalk : ComponentSystem
  {
    private EntityQuery _query;
    
    protected override void OnCreate()
    {
      base.OnCreate();
      _query = GetEntityQuery(
        ComponentType.ReadOnly<NavMeshAgent>(), 
        ComponentType.ReadOnly<AnimalWalkStateData>(),
        ComponentType.ReadWrite<AnimalWalkTargetData>(),
        ComponentType.Exclude<AnimalFrozenData>()
      );
    }

    protected override void OnUpdate()
    {
      Entities
        .With(_query)
        .ForEach((
          Entity entity,
          ref AnimalWalkTargetData animalWalkTargetData, 
          Transform transform,
          NavMeshAgent navMeshAgent) =>
      {
        float remainingDistance = navMeshAgent.remainingDistance;
        if (remainingDistance <= 2f)
        {
          // Only StateSystemFindDestination's grass path sets a grass target; walks to random
          // points have none.
          PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData { State = EntityManager.HasComponent<AnimalGrassTargetData>(entity) ? ProducingAnimalState.Eat : ProducingAnimalState.Idle });
          navMeshAgent.isStopped = true;
        }
        else
        {
          // Stuck check: a change under 0.01 since last frame, for example 5.004 after 5.000,
          // abandons the walk. The MaxValue reset keeps the first frame from matching.
          if (math.abs(remainingDistance - animalWalkTargetData.LastRemainingDistance) < 0.01f)
          {
            PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData { State = ProducingAnimalState.FindDestination });
            return;
          }
          animalWalkTargetData.LastRemainingDistance = remainingDistance;
        }
        // Faces the agent's next path position. The stuck branch returns before reaching this.
        transform.LookAt(navMeshAgent.nextPosition);

      });
    }
  }
}
