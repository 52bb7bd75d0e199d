/*
 * The grass entity that an animal targets.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalGrassTargetData : IComponentData
    {
        public Entity GrassEntity;
    }
}
