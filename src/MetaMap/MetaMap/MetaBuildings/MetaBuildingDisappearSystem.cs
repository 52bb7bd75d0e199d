/*
 * Shrinks a building marked for replacement back to zero. It reverses the same eased curve and
 * duration used for appearing, then destroys the building's GameObject and entity together.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    public class MetaBuildingDisappearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            float deltaTime = Time.DeltaTime;
            Entities.ForEach((Entity entity,
                Transform transform,
                ref MetaBuildingDisappearData metaBuildingDisappearData,
                ref MetaProducerBuildingAppearSettingsData metaProducerBuildingAppearSettingsData) =>
            {
                // The timer is capped at AppearTime, so the final scale is exactly 1 minus the
                // curve's end value.
                metaBuildingDisappearData.CurrentTime =
                    math.min(metaBuildingDisappearData.CurrentTime + deltaTime,
                        metaProducerBuildingAppearSettingsData.AppearTime);

                // With a ratio of 0 the factor is 1 minus the curve's start value, so the building
                // starts at full size and shrinks as the ratio rises.
                transform.localScale = Vector3.one * (1f - EasingFunction
                              .GetEasingFunction(metaProducerBuildingAppearSettingsData.AppearEasing).Invoke(0f, 1f,
                                  metaBuildingDisappearData.CurrentTime /
                                  metaProducerBuildingAppearSettingsData.AppearTime));

                //Destroy building after animation completed
                if (metaBuildingDisappearData.CurrentTime >= metaProducerBuildingAppearSettingsData.AppearTime)
                {
                    // The GameObject is destroyed immediately, while the entity is removed after
                    // iteration through the command buffer.
                    Object.Destroy(EntityManager.GetComponentObject<Transform>(entity).gameObject);
                    PostUpdateCommands.DestroyEntity(entity);
                }
            });
        }
    }
}
