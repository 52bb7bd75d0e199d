/*
 * Float time value for a bear in its caged state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearCagedStateData : IComponentData
    {
        public float Time;
    }
}
