/*
 * Each frame, ages grass that has finished its appear animation: scale follows health as a
 * fraction of total, health falls by HealthLossRate per second, and grass at zero or below is
 * destroyed. Entities still carrying EasingProgressData are skipped, so scale is not overwritten
 * while the easing runs.
 */
using FarmFrenzy.Common.Animation.Easing;
using Unity.Entities;
using Unity.Transforms;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    [UpdateInGroup(typeof(GrassSystemGroup))]
    public class GrassHealthSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;
            Entities.WithNone<EasingProgressData>().ForEach((Entity entity,
                ref GrassHealthData grassHealthData, 
                ref GrassSettingsData grassSettingsData,
                ref Scale scale) =>
            {
                // Set before the decrement, so the scale lags health by one frame; health 5 of 10
                // gives scale 0.5.
                scale.Value = grassHealthData.CurrentValue / grassSettingsData.TotalHealth;
                grassHealthData.CurrentValue -= grassSettingsData.HealthLossRate * deltaTime;
                
                if (grassHealthData.CurrentValue <= 0)
                {
                    // Destruction is deferred to the command buffer playback after this update, so
                    // the entity still exists for the rest of the frame.
                    PostUpdateCommands.DestroyEntity(entity);
                }
            });
        }
    }
}
