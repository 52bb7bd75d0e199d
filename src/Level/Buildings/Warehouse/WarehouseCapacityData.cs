/*
 * Serializable integer capacity of a warehouse.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    [System.Serializable]
    public struct WarehouseCapacityData : IComponentData
    {
        public int Value;
    }
}
