/*
 * Integer count of an animal's produce cycles.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalProduceCyclesData : IComponentData
    {
        public int Value;
    }
}
