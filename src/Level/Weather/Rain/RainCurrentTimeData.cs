/*
 * Current time value for rain weather.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Weather.Rain
{
    public struct RainCurrentTimeData : IComponentData
    {
        public float Value;
    }
}
