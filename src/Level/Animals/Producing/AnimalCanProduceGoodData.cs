/*
 * Holds the produce time for an animal that can produce goods.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalCanProduceGoodData : IComponentData
    {
        public float ProduceTime;
    }
}
