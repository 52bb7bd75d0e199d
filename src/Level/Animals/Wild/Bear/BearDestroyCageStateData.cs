/*
 * Float time value for a bear in its destroy-cage state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearDestroyCageStateData : IComponentData
    {
        public float Time;
    }
}
