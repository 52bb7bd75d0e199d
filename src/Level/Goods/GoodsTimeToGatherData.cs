/*
 * Serializable time-to-gather value, together with a separate fall value.
 */
using System;
using Unity.Entities;

namespace FarmFrenzy.Level.Goods
{
    [Serializable]
    public struct GoodsTimeToGatherData : IComponentData
    {
        public float Value;
        public float FallValue;
    }
}
