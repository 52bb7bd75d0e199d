/*
 * A bear's health, stored as a float.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearHealthData : IComponentData
    {
        public float Value;
    }
}
