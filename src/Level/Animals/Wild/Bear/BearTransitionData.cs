/*
 * Carries a requested next bear state for the transition system to apply.
 */
using FarmFrenzy.Common;
using Unity.Collections;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct BearTransitionData : IComponentData, IStateData<BearState>
    {
        public BearState State { get; set; }
    }
}
