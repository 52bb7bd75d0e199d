/*
 * A water pump's water level, stored as an integer.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    public struct WaterPumpWaterLevelData : IComponentData
    {
        public int Value;
    }
}
