/*
 * Counts the clicks made on a frozen animal.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalFrozenData : IComponentData
    {
        public int ClickCount;
    }
}
