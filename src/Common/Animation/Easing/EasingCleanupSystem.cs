/*
 * Each frame, removes the easing progress component from every entity whose easing has finished,
 * so finished easings stop being advanced.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateInGroup(typeof(EasingEndSystemGroup))]
    public class EasingCleanupSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, ref EasingProgressData easingProgressData) =>
                {
                    // Progress is not clamped when it is stored, so it can pass 1; any value at or
                    // above 1 counts as finished.
                    if (!(easingProgressData.Progress >= 1)) return;
                    
                    PostUpdateCommands.RemoveComponent<EasingProgressData>(entity);
                }
            );
        }
    }
}
