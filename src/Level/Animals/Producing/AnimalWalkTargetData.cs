/*
 * The last remaining distance recorded while an animal walks.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalWalkTargetData : IComponentData
    {
        public float LastRemainingDistance;
    }
}
