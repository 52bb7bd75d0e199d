/*
 * Queues a requested state change for a producing animal. Systems add it, and
 * StateTransitionSystem acts on it.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
  public struct ProducingAnimalTransitionData : IStateData<ProducingAnimalState>, IComponentData
  {
    public ProducingAnimalState State { get; set; }
  }
}
