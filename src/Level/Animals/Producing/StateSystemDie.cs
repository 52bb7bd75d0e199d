/*
 * Removes producing animals whose death has completed. Each unfrozen entity tagged with
 * AnimalDieCompleteData has its GameObject destroyed, and the entity is destroyed through the
 * deferred command buffer.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Common;
using UnityEngine;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class StateSystemDie : ComponentSystem
  {
    protected override void OnUpdate()
    {
      Entities
        .WithNone<AnimalFrozenData>()
        .WithAll<AnimalDieCompleteData>()
        .ForEach((Entity entity) =>
        {
          Transform transform = EntityManager.GetComponentObject<Transform>(entity);

          Object.Destroy(transform.gameObject);
          PostUpdateCommands.DestroyEntity(entity);          
        });
    }
  }
}
