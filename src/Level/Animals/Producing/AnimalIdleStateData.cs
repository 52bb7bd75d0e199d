/*
 * Current time counter for an animal in its idle state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public struct AnimalIdleStateData : IComponentData
    {
        public float CurrentTime;
    }
}
