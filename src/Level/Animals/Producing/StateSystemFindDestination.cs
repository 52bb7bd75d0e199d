/*
 * Chooses the next goal for animals in the find-destination state. A healthy animal walks to a
 * random field point. A low-health one claims the nearest grass that no other animal awaits,
 * eating at once if it is within 6 units and walking there otherwise. Claims are marked on the
 * grass with GrassWaitAnimal and, within one update, tracked in occupiedGrass. Every outcome
 * queues a Walk or Eat transition.
 */
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Common;
using Unity.Collections;
using UnityEngine;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class StateSystemFindDestination : ComponentSystem
  {
    private EntityQuery _grassQuery;
    private EntityQuery _query;

    protected override void OnCreate()
    {
      base.OnCreate();
      
      // Excluding GrassWaitAnimal skips grass claimed in earlier frames. Claims made this frame
      // only appear after the command buffer plays back.
      _grassQuery = GetEntityQuery(
        ComponentType.ReadOnly<GrassHealthData>(), 
        ComponentType.ReadOnly<LocalToWorld>(),
        ComponentType.Exclude<GrassWaitAnimal>()
        );

      _query = GetEntityQuery(
        ComponentType.ReadOnly<NavMeshAgent>(),
        ComponentType.ReadOnly<AnimalFindGrassStateData>(),
        ComponentType.ReadOnly<ProducingAnimalSettingsData>(),
        ComponentType.ReadWrite<AnimalWalkTargetData>(),
        ComponentType.Exclude<AnimalFrozenData>()
        );
    }

    protected override void OnUpdate()
    {
      NativeArray<Entity> grassArray = _grassQuery.ToEntityArray(Allocator.TempJob);
      NativeArray<LocalToWorld> grassPositions = _grassQuery.ToComponentDataArray<LocalToWorld>(Allocator.Temp);
      // Indexed in parallel with grassArray and grassPositions, starting as all zeros. A value of
      // 1 marks grass claimed earlier in this same update, since the GrassWaitAnimal tag is
      // deferred.
      NativeArray<int> occupiedGrass = new NativeArray<int>(grassArray.Length, Allocator.Temp);

      Entities
        .With(_query)
        .ForEach((Entity entity, NavMeshAgent navMeshAgent, ref ProducingAnimalSettingsData animalData, ref AnimalWalkTargetData animalWalkTargetData) =>
      {
        // Only animals marked low health look for grass; the rest wander.
        if (!EntityManager.HasComponent<AnimalLowHealthData>(entity))
        {          
          WalkToRandomPoint(entity, navMeshAgent, ref animalWalkTargetData);
          return;
        }

        var closestGrassIndex = -1;
        var minDistance = float.MaxValue;        

        // Nearest unclaimed grass wins. For example, unclaimed grass at distances 8 and 5 selects
        // the one at 5. If there is no grass or all of it is claimed, the index stays -1.
        for (var i = 0; i < grassPositions.Length; i++)
        {
          if (occupiedGrass[i] == 1)
            continue;

          float distance = Vector3.Distance(navMeshAgent.transform.position, grassPositions[i].Position);

          if (distance < minDistance)
          {
            minDistance = distance;
            closestGrassIndex = i;
          }
        }

        if (closestGrassIndex >= 0)
        {
          var grassEntity = grassArray[closestGrassIndex];
          occupiedGrass[closestGrassIndex] = 1;
          // Resetting to MaxValue keeps StateSystemWalk's stuck check from matching on the first
          // walking frame.
          animalWalkTargetData.LastRemainingDistance = float.MaxValue;
          PostUpdateCommands.AddComponent(entity, new AnimalGrassTargetData {GrassEntity = grassEntity});
          PostUpdateCommands.AddComponent<GrassWaitAnimal>(grassEntity);
          
          // For example, grass at distance 4 is eaten in place, while grass at 7 is walked to
          // until StateSystemWalk sees 2 or less remaining.
          if (minDistance <= 6f)
          {
            PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.Eat});
            navMeshAgent.isStopped = true;
          }
          else
          {
            navMeshAgent.destination = grassPositions[closestGrassIndex].Position;
            PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.Walk});
            navMeshAgent.isStopped = false;            
          }

          return;
        }

        // Reached when no unclaimed grass exists, so the animal wanders instead of waiting.
        WalkToRandomPoint(entity, navMeshAgent, ref animalWalkTargetData);
      });

      // All three arrays are used only inside the ForEach, so they are released right after it.
      grassPositions.Dispose();
      grassArray.Dispose();
      occupiedGrass.Dispose();
    }

    /// <summary>
    /// Shared by the healthy and no-grass paths. It sets a random field destination, resets the
    /// stuck tracker, restarts the agent and queues Walk.
    /// </summary>
    private void WalkToRandomPoint(Entity entity, NavMeshAgent navMeshAgent,
      ref AnimalWalkTargetData animalWalkTargetData)
    {
      Vector3 point = FieldUtils.GetRandomFieldPoint();
      animalWalkTargetData.LastRemainingDistance = float.MaxValue;
      navMeshAgent.destination = point;
      PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.Walk});
      navMeshAgent.isStopped = false;
    }
  }
}
