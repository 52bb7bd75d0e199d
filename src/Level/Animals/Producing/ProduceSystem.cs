/*
 * Runs production for non-frozen producing animals that carry the AnimalCanProduceGoodData flag,
 * after StateTransitionSystem. Each pass that clears the health check either advances the cycle
 * counter or, once enough cycles have passed, spawns a good or a new animal through the injected
 * level states. The flag is then removed, but it stays in place while the health check fails.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Animals.Producing
{
  [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
  [UpdateAfter(typeof(StateTransitionSystem))]
  public class ProduceSystem : ComponentSystem
  {
    [Inject] private LevelGoodsState _levelGoodsState;
    [Inject] private LevelAnimalsState _levelAnimalsState;

    protected override void OnUpdate()
    {
      Entities
        .WithNone<AnimalFrozenData>()
        .ForEach<Transform, ProducingAnimalSettingsData, AnimalHealthData, AnimalProduceCyclesData, AnimalCanProduceGoodData, LevelAnimalTypeData>((
          Entity entity, Transform transform,
          ref ProducingAnimalSettingsData animalSettingsData,
          ref AnimalHealthData animalHealthData,
          ref AnimalProduceCyclesData animalProduceCyclesData,
          ref AnimalCanProduceGoodData animalCanProduceGoodData,
          ref LevelAnimalTypeData levelAnimalTypeData) =>
        {
          // Maps health onto a 0..1 scale measured from the low-health mark: TotalHealth 100,
          // LowHealth 20 and CurrentHealth 60 give 1 - 40/80 = 0.5 before easing.
          float healthMotivator = 1f - (animalHealthData.CurrentHealth - animalSettingsData.LowHealth) / (animalSettingsData.TotalHealth - animalSettingsData.LowHealth);
          healthMotivator = EasingFunction.EaseInCubic(0f, 1f, healthMotivator);
          // Returning keeps the flag, so this check repeats every frame until ProduceTime no
          // longer exceeds the eased value.
          if (animalCanProduceGoodData.ProduceTime > healthMotivator)
            return;
          
          // With CyclesBeforeProduce 3 and the counter at 0, three passes count up to 3 and the
          // fourth produces and resets, so output comes every fourth pass.
          if (animalProduceCyclesData.Value >= animalSettingsData.CyclesBeforeProduce)
          {
            if (EntityManager.HasComponent<AnimalProducingAnimalSettingsData>(entity))
            {
              AnimalProducingAnimalSettingsData animalProducingAnimalSettingsData = EntityManager.GetComponentData<AnimalProducingAnimalSettingsData>(entity);
              _levelAnimalsState.AddAnimals(animalProducingAnimalSettingsData.Animal, 1, new TransformData(transform));
              if (animalProducingAnimalSettingsData.Disappear)
              {
                _levelAnimalsState.RemoveAnimal(levelAnimalTypeData.Value, transform, entity);
              }
            }
            else
            {
              // Goods appear five units to the left of the animal.
              _levelGoodsState.AddGood(animalSettingsData.ProducedGoods, 
                new TransformData(transform.position + Vector3.left * 5f), false);
            }

            animalProduceCyclesData.Value = 0;
          }
          else
          {
            animalProduceCyclesData.Value++;
          }

          // Deferred through the command buffer because structural changes are not allowed inside
          // ForEach.
          PostUpdateCommands.RemoveComponent<AnimalCanProduceGoodData>(entity);
        });
    }
  }
}
