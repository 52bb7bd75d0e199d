/*
 * Four field-less IComponentData tags: they hold no values, so an entity is marked only by which
 * of them it has, and queries can filter on that.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingIdleStateData : IComponentData
    {
    }

    public struct ProducerBuildingDamagedData : IComponentData
    {
    }

    public struct ProducerBuildingBroken : IComponentData
    {
    }

    public struct ProducerBuildingShowHelp : IComponentData
    {
    }
}
