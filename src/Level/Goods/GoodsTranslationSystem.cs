/*
 * Flies gathered goods toward a fixed warehouse position at 120 units per second and destroys each
 * item on arrival.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [UpdateAfter(typeof(GoodsGatherSystem))]
    [UpdateInGroup(typeof(GoodsSystemGroup))]
    public class GoodsTranslationSystem : ComponentSystem
    {
        private static readonly Vector3 WarehousePosition = new Vector3(-42, 1.33f, 0);
        
        protected override void OnUpdate()
        {
            // The step is frame-rate independent: at 60 fps, 120 × 1/60 = 2 units per frame.
            float moveDistance = 120 * Time.DeltaTime;
            Entities.WithAll<GoodsTranslationData>()
                .ForEach((Entity entity, Transform transform) =>
                {
                    // MoveTowards never overshoots, so an item lands exactly on the target and
                    // falls under the 0.01 threshold, which destroys it on the next frame.
                    if (Vector3.Distance(transform.position, WarehousePosition) >= 0.01f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, WarehousePosition, moveDistance);
                    }
                    else
                    {
                        Object.Destroy(transform.gameObject);
                        PostUpdateCommands.DestroyEntity(entity);
                    }
                });
        }
    }
}
