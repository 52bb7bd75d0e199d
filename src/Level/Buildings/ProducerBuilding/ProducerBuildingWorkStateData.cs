/*
 * Current time counter for a producer building in its work state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public struct ProducerBuildingWorkStateData : IComponentData
    {
        public float CurrentTime;
    }
}
