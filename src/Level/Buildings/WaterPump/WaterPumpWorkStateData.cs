/*
 * Current time counter for a water pump in its work state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    public struct WaterPumpWorkStateData : IComponentData
    {
        public float CurrentTime;
    }
}
