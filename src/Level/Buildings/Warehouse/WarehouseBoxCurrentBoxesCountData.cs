/*
 * Current number of boxes held by a warehouse box entity.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public struct WarehouseBoxCurrentBoxesCountData : IComponentData
    {
        public int Value;
    }
}
