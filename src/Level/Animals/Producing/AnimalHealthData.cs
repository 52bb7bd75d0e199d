/*
 * An animal's current health, stored as a float.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalHealthData : IComponentData
    {
        public float CurrentHealth;
    }
}
