/*
 * The animal kind that a level goal refers to.
 */
using FarmFrenzy.Core.Level.Animals;
using Unity.Entities;

namespace FarmFrenzy.Level.Goals
{
    public struct GoalAnimalData : IComponentData
    {
        public LevelAnimal Type;
    }
}
