/*
 * Float spawn time value for a bear.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearSpawnTime : IComponentData
    {
        public float Value;
    }
}
