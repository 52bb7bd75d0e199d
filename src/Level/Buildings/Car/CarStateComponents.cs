/*
 * Three field-less ECS components; each carries meaning only by being present on an entity.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    public struct CarIdleStateData : IComponentData
    {
    }

    public struct CarArriveStateData : IComponentData
    {
    }

    public struct CarArriveAnimationEndData : IComponentData
    {
    }
}
