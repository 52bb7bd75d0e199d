/*
 * Hands clicked goods to the warehouse. Each goods entity with PointerUpData and no
 * GoodsTranslationData goes to LevelWarehouseState.TryAddGoods, which decides the outcome.
 */
using FarmFrenzy.Common.Input;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Goods
{
    [UpdateInGroup(typeof(GoodsSystemGroup))]
    public class GoodsGatherSystem : ComponentSystem
    {
        [Inject] private LevelWarehouseState _levelWarehouseState;
        
        protected override void OnUpdate()
        {
            // Skipping GoodsTranslationData keeps items already flying to the warehouse from being
            // offered again.
            Entities.WithNone<GoodsTranslationData>()
                .ForEach((Entity entity, Transform transform, ref GoodsTypeData goodsTypeData, ref PointerUpData pointerUpData) =>
                {
                    _levelWarehouseState.TryAddGoods(goodsTypeData.Value, PostUpdateCommands, entity, transform);
                });
        }
    }
}
