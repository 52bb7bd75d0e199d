/*
 * Drains the health of producing animals over time and switches them between normal and hungry
 * behaviour. Animals that are eating, frozen or heading to grass are skipped. Dropping to the
 * low-health threshold removes their ability to produce, speeds them up and plays a hungry sound.
 * Full health restores slow movement and production, and reaching zero requests death.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Animals.Movement;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Producing
{
    [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
    [UpdateAfter(typeof(StateSystemEat))]
    public class HealthSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;

            Entities
                .WithNone<AnimalEatStateData, AnimalFrozenData>()
                .WithNone<AnimalGrassTargetData>()
                .ForEach((Entity entity, AnimalProxy animalProxy, ref ProducingAnimalSettingsData animalSettingsData,
                    ref AnimalHealthData animalHealthData,
                    ref AnimalMovementSettingsData animalMovementSettingsData) =>
                {
                    // Health above the total is clamped. The recovery steps run only if the animal
                    // was marked as low on health.
                    if (animalHealthData.CurrentHealth >= animalSettingsData.TotalHealth)
                    {
                        animalHealthData.CurrentHealth = animalSettingsData.TotalHealth;

                        if (EntityManager.HasComponent<AnimalLowHealthData>(entity))
                        {
                            PostUpdateCommands.AddComponent(entity,
                                new SetAnimalMovementData
                                {
                                    MovementType = AnimalMovementType.Slow,
                                    MovementModifier = 1f
                                });
                            
                            PostUpdateCommands.RemoveComponent<AnimalLowHealthData>(entity);
                            
                            // Production restarts with a random ProduceTime between 0 and 1.
                            PostUpdateCommands.AddComponent(entity,
                                new AnimalCanProduceGoodData
                                {
                                    ProduceTime = Random.Range(0f, 1f),
                                });
                        }
                    }

                    // The drain also runs right after the clamp. For example, with TotalHealth
                    // 100, a loss of 2 per second and a 0.5 s step, health ends at 99.
                    animalHealthData.CurrentHealth -= animalSettingsData.HealthLossPerSecond * deltaTime;

                    // While health stays above LowHealth, nothing else happens.
                    if (animalHealthData.CurrentHealth > animalSettingsData.LowHealth)
                    {
                        return;
                    }

                    if (animalHealthData.CurrentHealth <= 0f)
                    {
                        PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.Die});
                    }
                    else if (!EntityManager.HasComponent<AnimalLowHealthData>(entity))
                    {
                        if (EntityManager.HasComponent<AnimalCanProduceGoodData>(entity))
                        {
                            PostUpdateCommands.RemoveComponent<AnimalCanProduceGoodData>(entity);
                        }
                        
                        PostUpdateCommands.AddComponent(entity,
                            new SetAnimalMovementData
                            {
                                MovementType = AnimalMovementType.Fast,
                                MovementModifier = 1f
                            });
                        PostUpdateCommands.AddComponent<AnimalLowHealthData>(entity);

                        animalProxy.PlayHungryAudio();
                    }
                });
        }
    }
}
