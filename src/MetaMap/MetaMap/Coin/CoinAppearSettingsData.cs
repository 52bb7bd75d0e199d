/*
 * A coin's appear duration and the EasingFunction curve for its appear animation.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public struct CoinAppearSettingsData : IComponentData
    {
        public float AppearTime;
        public EasingFunction.Ease AppearEasing;
    }
}
