/*
 * Counts idle time for each unfrozen animal holding AnimalIdleStateData. Once that time exceeds
 * the configured idle time, it queues a FindDestination transition. Frozen animals accumulate
 * nothing.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class StateSystemIdle : ComponentSystem
  {
    protected override void OnUpdate()
    {
      float deltaTime = Time.DeltaTime;
      
      Entities
        .WithNone<AnimalFrozenData>()
        .ForEach((Entity entity, ref ProducingAnimalSettingsData animalSettingsData, ref AnimalIdleStateData animalIdleStateData) =>
      {
        animalIdleStateData.CurrentTime += deltaTime;

        // The request is re-added every frame past the threshold until the transition removes
        // AnimalIdleStateData. A later Idle starts from a freshly added, zeroed component.
        if (animalIdleStateData.CurrentTime > animalSettingsData.IdleTime)
        {
          PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData { State = ProducingAnimalState.FindDestination });
        }
      });
    }
  }
}
