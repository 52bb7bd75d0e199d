/*
 * Tags an entity with its LevelAnimal kind.
 */
using FarmFrenzy.Core.Level.Animals;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals
{
    public struct LevelAnimalTypeData : IComponentData
    {
        public LevelAnimal Value;
    }
}
