/*
 * Four field-less ECS components; each carries meaning only by being present on an entity or
 * absent.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    public struct DogFindDestinationStateData : IComponentData
    {
    }

    public struct DogWalkStateData : IComponentData
    {
    }

    public struct DogBarkStateData : IComponentData
    {
    }

    public struct BearAwaitsDog : IComponentData
    {
    }
}
