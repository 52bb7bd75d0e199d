/*
 * Each frame, advances every easing entity's progress by the frame time and stores the eased value
 * between its start and end values.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace FarmFrenzy.Common.Animation.Easing
{
	[UpdateInGroup(typeof(EasingStartSystemGroup))]
    public class EasingSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = Time.DeltaTime;
            
            Entities.ForEach((Entity entity, ref EasingSettingsData easingSettingsData, ref EasingProgressData easingProgressData) =>
                {
                    // Progress grows by deltaTime / TotalTime. With TotalTime 0.5 at 60 fps it
                    // rises by about 0.033 per frame and reaches 1 after about 30 frames.
                    easingProgressData.Progress += deltaTime / easingSettingsData.TotalTime;
                    // Progress is clamped to 1 only for evaluation, so the value settles exactly
                    // on EndValue while the stored progress may overshoot for the cleanup check.
                    easingProgressData.Value = EasingFunction.GetEasingFunction(easingSettingsData.Function).Invoke(easingSettingsData.StartValue,
                        easingSettingsData.EndValue, math.min(easingProgressData.Progress, 1f));
                }
            );
        }
    }
}
