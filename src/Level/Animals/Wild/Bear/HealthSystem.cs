/*
 * Regenerates health for every bear that is neither caged nor breaking its cage, and pushes the
 * result to the animator each frame.
 */
using FarmFrenzy.Level.Animals.Wild.Bear.Farm;
using JetBrains.Annotations;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class HealthSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Heal over time
            var deltaTime = Time.DeltaTime;
            // Caged bears and bears breaking their cage keep their health frozen.
            Entities
                .WithNone<BearCagedStateData, BearDestroyCageStateData>()
                .ForEach((Entity entity, ref BearSettingsData bearSettingsData, 
                    ref BearHealthData bearHealthData) =>
                {
                    // Regeneration is linear and clamped to TotalHealth. For example, 5 per second
                    // over 0.02 s adds 0.1, and from 99.95 of 100 the value would reach 100.05 and
                    // be cut back to 100.
                    bearHealthData.Value += deltaTime * bearSettingsData.HealthRestorePerSecond;
                    if (bearHealthData.Value > bearSettingsData.TotalHealth)
                    {
                        bearHealthData.Value = bearSettingsData.TotalHealth;
                    }
                    
                    // Update animator state
                    PostUpdateCommands.AddComponent(
                        entity,
                        new SetAnimatorHealthParameterData
                        {
                            Value = BearHealthSliderController.GetSliderValue01(bearSettingsData, bearHealthData)
                        });
                });
        }
    }
}
