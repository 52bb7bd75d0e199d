/*
 * Removes goods that a bear has triggered: each such goods entity that is not flying to the
 * warehouse has its GameObject and entity destroyed.
 */
using FarmFrenzy.Level.Animals.Wild.Bear;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [UpdateInGroup(typeof(GoodsSystemGroup))]
    public class BearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Goods with GoodsTranslationData are excluded, so items already gathered toward the
            // warehouse are left alone.
            Entities.WithNone<GoodsTranslationData>()
                .WithAll<BearTriggeredData, GoodsTypeData>()
                .ForEach((Entity entity, Transform transform) =>
                {
                    Object.Destroy(transform.gameObject);
                    PostUpdateCommands.DestroyEntity(entity);
                });
        }
    }
}
