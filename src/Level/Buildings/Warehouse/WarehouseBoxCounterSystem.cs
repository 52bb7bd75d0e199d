/*
 * Each frame writes every labelled box's current count into its TextMesh, so the label shows the
 * value held in WarehouseBoxCurrentBoxesCountData.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public class WarehouseBoxCounterSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, WarehouseBoxCounterData warehouseBoxCounter,
                ref WarehouseBoxCurrentBoxesCountData warehouseBoxCurrentBoxesCountData) =>
            {
                warehouseBoxCounter.Label.text = warehouseBoxCurrentBoxesCountData.Value.ToString();
            });
        }
    }
}
