/*
 * Three field-less ECS components; each carries meaning only by being present on an entity or
 * absent.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    public struct PlaneIdleStateData : IComponentData
    {
    }

    public struct PlaneArriveStateData : IComponentData
    {
    }

    public struct PlaneArriveAnimationEndData : IComponentData
    {
    }
}
