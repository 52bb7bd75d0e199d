/*
 * Two components holding a ProducerBuildingState through IStateData: one for the building's
 * current state and one for a requested transition. The pair is the type arguments of the generic
 * BaseStateTransitionSystem used by this namespace's StateTransitionSystem.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingStateData : IComponentData, IStateData<ProducerBuildingState>
    {
        public ProducerBuildingState State { get; set; }
    }

    public struct ProducerBuildingTransitionData : IComponentData, IStateData<ProducerBuildingState>
    {
        public ProducerBuildingState State { get; set; }
    }
}
