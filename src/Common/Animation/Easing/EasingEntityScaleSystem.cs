/*
 * Copies each entity's eased value onto its uniform ECS Scale component on every update, inside
 * the easing system group.
 */
using FarmFrenzy.Common.Animation.Easing;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Common.Animation.Easing
{
    [UpdateInGroup(typeof(EasingMainSystemGroup))]
    public class EasingEntityScaleSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // EasingTransformScaleData only filters the query here, so an entity that lacks it, or
            // lacks EasingProgressData, keeps its scale.
            Entities
                .ForEach((
                    Entity entity,
                    ref Scale scale,
                    ref EasingTransformScaleData easingTransformScaleData,
                    ref EasingProgressData easingProgressData) => { scale.Value = easingProgressData.Value; });
        }
    }
}
