/*
 * Current time counter while a meta-map coin appears.
 */
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public struct CoinAppearData : IComponentData
    {
        public float CurrentTime;
    }
}
