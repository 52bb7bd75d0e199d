/*
 * Makes non-frozen animals in the eat state move health from their target grass into their own
 * health each frame. Grass changes are written back through PostUpdateCommands, while the animal's
 * health changes through its ref. When the grass entity no longer exists or is used up, a
 * transition to FindDestination is queued.
 */
using FarmFrenzy.Level.Buildings.GrassField;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class StateSystemEat : ComponentSystem
  {
    protected override void OnUpdate()
    {
      float deltaTime = Time.DeltaTime;
      
      Entities
        .WithNone<AnimalFrozenData>()
        .WithAll<AnimalEatStateData>()
        .ForEach((
          Entity entity,
          ref ProducingAnimalSettingsData animalData,
          ref AnimalGrassTargetData animalGrassTargetData,
          ref AnimalHealthData animalHealthData) =>
        {
          // The grass may have been destroyed since it was targeted, and reading a missing entity
          // would throw, so the animal looks for a new destination instead.
          if (!EntityManager.Exists(animalGrassTargetData.GrassEntity))
          {
            PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.FindDestination});
            return;
          }
          
          GrassHealthData grassHealthData = EntityManager.GetComponentData<GrassHealthData>(animalGrassTargetData.GrassEntity);

          // The bite is EatPerSecond scaled by frame time and capped at what the grass has left:
          // EatPerSecond 2, deltaTime 0.5 and grass 0.4 give 0.4.
          var healthLoss = math.max(0, math.min(grassHealthData.CurrentValue, animalData.EatPerSecond * deltaTime / 1f));
          grassHealthData.CurrentValue -= healthLoss;
          animalHealthData.CurrentHealth += healthLoss;

          // Both branches store the reduced grass, and only the empty case also sends the animal
          // off.
          if (grassHealthData.CurrentValue > float.Epsilon)
          {
            PostUpdateCommands.SetComponent(animalGrassTargetData.GrassEntity, grassHealthData);            
          }
          else
          {
            PostUpdateCommands.SetComponent(animalGrassTargetData.GrassEntity, grassHealthData);
            PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.FindDestination});
          }
        });
    }
  }
}
