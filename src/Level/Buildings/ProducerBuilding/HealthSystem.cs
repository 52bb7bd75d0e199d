/*
 * Regenerates the health of damaged producer buildings that are not working. Health is clamped at
 * the configured total, and the damaged and broken markers are then removed through the deferred
 * command buffer.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class HealthSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;
            Entities.WithNone<ProducerBuildingWorkStateData>()
                .WithAll<ProducerBuildingDamagedData>()
                .ForEach((Entity entity,
                    ref ProducerBuildingHealthData producerBuildingHealthData,
                    ref ProducerBuildingSettingsData producerBuildingSettingsData) =>
            {
                // Example: a restore rate of 10 per second over a 0.5 s frame adds 5 health per
                // update.
                producerBuildingHealthData.CurrentHealth += producerBuildingSettingsData.HealthRestorePerSecond * deltaTime;

                if (producerBuildingHealthData.CurrentHealth >= producerBuildingSettingsData.TotalHealth)
                {
                    producerBuildingHealthData.CurrentHealth = producerBuildingSettingsData.TotalHealth;
                    PostUpdateCommands.RemoveComponent<ProducerBuildingDamagedData>(entity);

                    // The check reads the live entity state, since the removals above are deferred
                    // until the command buffer plays back.
                    if (EntityManager.HasComponent<ProducerBuildingBroken>(entity))
                    {
                        PostUpdateCommands.RemoveComponent<ProducerBuildingBroken>(entity);
                    }
                }

                // Sent on every update while the building is damaged, as a damage fraction. Health
                // 25 of 100 gives 0.75, and after the clamp above full health gives 0.
                PostUpdateCommands.AddComponent(entity, new SetAnimatorHealthParameterData()
                {
                    Value = 1f - producerBuildingHealthData.CurrentHealth / producerBuildingSettingsData.TotalHealth
                });
            });
        }
    }
}
