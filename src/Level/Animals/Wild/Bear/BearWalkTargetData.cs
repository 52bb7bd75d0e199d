/*
 * The last remaining distance recorded while a bear walks.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearWalkTargetData : IComponentData
    {
        public float LastRemainingDistance;
    }
}
