/*
 * An empty IComponentData tag whose presence on an entity is all it records.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    public struct WarehouseBoxSortData : IComponentData
    {
    }
}
