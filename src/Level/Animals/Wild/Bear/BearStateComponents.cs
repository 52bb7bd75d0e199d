/*
 * Five field-less ECS components, none holding data; an entity's state shows only in which of them
 * it carries.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearAppearStateData : IComponentData
    {
    }

    public struct BearFindDestinationStateData : IComponentData
    {
    }

    public struct BearWalkStateData : IComponentData
    {
    }

    public struct BearFearStateData : IComponentData
    {
    }

    public struct BearTriggeredData : IComponentData
    {
    }
}
