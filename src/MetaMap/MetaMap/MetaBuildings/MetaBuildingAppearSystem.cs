/*
 * Grows each newly spawned meta-map building from zero to full size over the configured appear
 * time. It then removes the appear marker so the animation stops processing it.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public class MetaBuildingAppearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // This uses the world's scaled DeltaTime, unlike the coin systems, so a time scale of
            // zero pauses the animation.
            float deltaTime = Time.DeltaTime;
            Entities.ForEach((Entity entity,
                Transform transform,
                ref MetaProducerBuildingAppearSettingsData metaProducerBuildingAppearSettingsData,
                ref MetaBuildingAppearData metaBuildingAppearData) =>
            {
                // The timer is clamped to AppearTime, so the last frame's ratio is exactly 1 and
                // the removal condition below is reached.
                metaBuildingAppearData.CurrentTime =
                    math.min(metaBuildingAppearData.CurrentTime + deltaTime,
                        metaProducerBuildingAppearSettingsData.AppearTime);

                transform.localScale = Vector3.one * EasingFunction
                    .GetEasingFunction(metaProducerBuildingAppearSettingsData.AppearEasing).Invoke(0f, 1f,
                        metaBuildingAppearData.CurrentTime / metaProducerBuildingAppearSettingsData.AppearTime);

                //Remove appear data after animation completed
                if (metaBuildingAppearData.CurrentTime >= metaProducerBuildingAppearSettingsData.AppearTime)
                {
                    // The marker removal is deferred until after iteration by the command buffer.
                    PostUpdateCommands.RemoveComponent<MetaBuildingAppearData>(entity);
                }
            });
        }
    }
}
