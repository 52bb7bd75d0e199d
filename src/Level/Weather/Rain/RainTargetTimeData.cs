/*
 * Target time value for rain weather, paired with RainCurrentTimeData.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Weather.Rain
{
    public struct RainTargetTimeData : IComponentData
    {
        public float Value;
    }
}
