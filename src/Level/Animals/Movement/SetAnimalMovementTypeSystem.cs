/*
 * Applies a pending movement request once. It picks the slow or fast speed, scales it by the
 * modifier, pushes it to the NavMeshAgent and queues an animator speed ratio. The request is then
 * removed, so this runs again only when a new request is added.
 */
using System;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Movement
{
  [UpdateInGroup(typeof(AnimalSystemGroup))]
  public class SetAnimalMovementTypeSystem : ComponentSystem
  {
    private static readonly int Speed = Animator.StringToHash("Speed");

    protected override void OnUpdate()
    {
      Entities.ForEach((Entity entity, NavMeshAgent navMeshAgent,
        ref AnimalMovementSettingsData animalMovementSettingsData, ref SetAnimalMovementData setAnimalMovementData) =>
      {
        var speed = setAnimalMovementData.MovementType == AnimalMovementType.Slow
                      ? animalMovementSettingsData.SlowSpeed
                      : animalMovementSettingsData.FastSpeed;
        speed *= setAnimalMovementData.MovementModifier;
        // A zero result, for example from modifier 0, stops the agent outright.
        navMeshAgent.isStopped = Math.Abs(speed) < float.Epsilon;
        navMeshAgent.speed = speed;
        // For example, slow 2 with modifier 1.5 and base 4 gives 3 / 4 = 0.75.
        float animatorSpeed = speed / animalMovementSettingsData.BaseSpeed;
        PostUpdateCommands.AddComponent(entity, new SetAnimatorSpeedParameterData {Value = animatorSpeed});
        PostUpdateCommands.RemoveComponent<SetAnimalMovementData>(entity);
      });
    }
  }
}
