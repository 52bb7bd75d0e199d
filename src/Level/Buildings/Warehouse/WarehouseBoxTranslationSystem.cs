/*
 * Moves each warehouse box toward its assigned position and scale at a fixed rate, and drops the
 * translation data when the box arrives.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    [UpdateInGroup(typeof(WarehouseSystemGroup))]
    public class WarehouseBoxTranslationSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Moves 120 units per second, and the same step is applied to both position and scale.
            var moveDistance = 120 * Time.DeltaTime;

            Entities.ForEach((
                Entity entity,
                Transform transform,
                ref WarehouseBoxTranslationData warehouseBoxTranslationData) =>
            {
                // Arrival is judged by position alone. The box is not snapped, so a gap under 0.01
                // remains, and the scale may not have reached its target.
                if (Vector3.Distance(transform.position, warehouseBoxTranslationData.Value.Position) < 0.01f)
                {
                    PostUpdateCommands.RemoveComponent<WarehouseBoxTranslationData>(entity);
                    return;
                }
                
                transform.position = Vector3.MoveTowards(transform.position,
                    warehouseBoxTranslationData.Value.Position, moveDistance);
                
                transform.localScale = Vector3.MoveTowards(transform.localScale,
                    warehouseBoxTranslationData.Value.Scale, moveDistance);
            });
        }
    }
}
