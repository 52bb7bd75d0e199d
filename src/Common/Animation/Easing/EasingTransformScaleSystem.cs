/*
 * Writes each entity's eased value to the localScale of its GameObject Transform on every update.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateInGroup(typeof(EasingMainSystemGroup))]
    public class EasingTransformScaleSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, Transform transform, ref EasingTransformScaleData easingTransformScaleData,
                ref EasingProgressData easingProgressData) =>
            {
                // The same value goes to all three axes, so a Value of 0.5 gives a localScale of
                // (0.5, 0.5, 0.5).
                transform.localScale = Vector3.one * easingProgressData.Value;
            });
        }
    }
}
