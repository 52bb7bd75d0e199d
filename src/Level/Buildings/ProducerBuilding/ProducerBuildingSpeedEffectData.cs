/*
 * Current speed effect value on a producer building.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingSpeedEffectData : IComponentData
    {
        public float CurrentValue;
    }
}
