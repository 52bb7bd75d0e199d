/*
 * Integer count of a producer building's current production.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingCurrentProductionCountData : IComponentData
    {
        public int Value;
    }
}
