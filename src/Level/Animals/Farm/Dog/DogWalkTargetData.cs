/*
 * Dog walk data: the last remaining distance and the targeted bear entity.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    public struct DogWalkTargetData : IComponentData
    {
        public float LastRemainingDistance;
        public Entity BearEntity;
    }
}
