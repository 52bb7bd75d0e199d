/*
 * Current time counter while a meta-map coin disappears.
 */
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public struct CoinDisappearData : IComponentData
    {
        public float CurrentTime;
    }
}
