/*
 * Handles clicks on working producer buildings. Each click costs health. If health drops to zero
 * or below, the building is marked broken, its work timer is pushed far past any work time, and an
 * explosion effect spawns. Otherwise the click adds bonus work time, marks the building damaged
 * and restarts the speed effect. Every click updates the animator health parameter and spawns a
 * speed-up effect.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.FX;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateBefore(typeof(HealthSystem))]
    [UpdateBefore(typeof(StateSystemWork))]
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    public class SpeedWorkSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Only buildings that have a pointer-up this frame and a work state are processed.
            Entities.WithAll<PointerUpData>()
                .ForEach((Entity entity,
                          Transform transform,
                          ref ProducerBuildingWorkStateData producerBuildingWorkStateData,
                          ref ProducerBuildingSettingsData producerBuildingSettingsData,
                          ref ProducerBuildingHealthData producerBuildingHealthData,
                          ref LevelBuildingSlotData levelBuildingSlot) =>
            {
                producerBuildingHealthData.CurrentHealth -= producerBuildingSettingsData.HealthLossPerClick;
                if (producerBuildingHealthData.CurrentHealth <= 0)
                {
                    // Adding the largest float makes the timer huge, or infinite, so it exceeds
                    // any configured work time.
                    producerBuildingWorkStateData.CurrentTime += float.MaxValue;

                    // The check reads the live state, because the add is deferred. This keeps the
                    // click from adding the broken marker to a building that already has it.
                    if (!EntityManager.HasComponent<ProducerBuildingBroken>(entity))
                    {
                        PostUpdateCommands.AddComponent<ProducerBuildingBroken>(entity);
                    }

                    var clickEffectEntity = PostUpdateCommands.CreateEntity();
                    var effectPosition = transform.position;
                    // The explosion spawns 5 units above the building's position.
                    effectPosition.y += 5;
                    PostUpdateCommands.AddComponent(clickEffectEntity, new FxSpawnData()
                    {
                        TransformData = new TransformData(effectPosition),
                        Type = FxType.Explosion
                    });
                }
                else
                {
                    producerBuildingWorkStateData.CurrentTime += producerBuildingSettingsData.WorkBonusTimePerClick;

                    if (!EntityManager.HasComponent<ProducerBuildingSpeedEffectData>(entity))
                    {
                        PostUpdateCommands.AddComponent<ProducerBuildingSpeedEffectData>(entity);
                    }

                    // The damaged marker lets the health system start regenerating once the
                    // building leaves the work state.
                    if (!EntityManager.HasComponent<ProducerBuildingDamagedData>(entity))
                    {
                        PostUpdateCommands.AddComponent<ProducerBuildingDamagedData>(entity);
                    }

                    // The command buffer plays back in order, so the add queued above runs first
                    // and this set always has a component to write. Each click resets the effect
                    // to the full modifier.
                    PostUpdateCommands.SetComponent(entity, new ProducerBuildingSpeedEffectData()
                    {
                        CurrentValue = producerBuildingSettingsData.SpeedEffectModifier
                    });
                }

                // Health can go negative on the breaking click, so the value can exceed 1. For
                // example, health -5 of 100 gives 1.05.
                PostUpdateCommands.AddComponent(entity, new SetAnimatorHealthParameterData()
                {
                    Value = 1f - producerBuildingHealthData.CurrentHealth /
                        producerBuildingSettingsData.TotalHealth
                });

                // The speed-up effect is spawned on every click, including the one that breaks the
                // building, with a default transform.
                var clickSfxEntity = PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(clickSfxEntity, new FxSpawnData()
                {
                    TransformData = new TransformData(),
                    Type = FxType.BuildingSpeedUp
                });
            });
        }
    }
}
