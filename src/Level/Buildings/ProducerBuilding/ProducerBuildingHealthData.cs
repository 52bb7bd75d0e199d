/*
 * Current health of a producer building.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingHealthData : IComponentData
    {
        public float CurrentHealth;
    }
}
