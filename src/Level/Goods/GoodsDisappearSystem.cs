/*
 * Removes goods that have finished disappearing. Once GoodsDisappearData is present and no
 * EasingProgressData remains, the GameObject and the entity are destroyed.
 */
using FarmFrenzy.Common.Animation.Easing;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [UpdateInGroup(typeof(GoodsSystemGroup))]
    public class GoodsDisappearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // GoodsTimeToGatherSystem adds EasingProgressData together with GoodsDisappearData, so
            // destruction waits until that progress component is gone.
            Entities.WithNone<GoodsTranslationData, EasingProgressData>()
                .WithAll<GoodsTypeData>()
                .ForEach((Entity entity, Transform transform, ref GoodsDisappearData goodsDisappearData) =>
                {
                    Object.Destroy(EntityManager.GetComponentObject<Transform>(entity).gameObject);
                    PostUpdateCommands.DestroyEntity(entity);
                });
        }
    }
}
