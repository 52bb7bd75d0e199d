/*
 * Six field-less ECS components, none holding data; systems can tell an entity's state only by
 * which of them it carries, so adding and removing them is how it changes.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalWalkStateData : IComponentData
    {
    }

    public struct AnimalFindGrassStateData : IComponentData
    {
    }

    public struct AnimalEatStateData : IComponentData
    {
    }

    public struct AnimalDieStateData : IComponentData
    {
    }

    public struct AnimalDieCompleteData : IComponentData
    {
    }

    public struct AnimalLowHealthData : IComponentData
    {
    }
}
