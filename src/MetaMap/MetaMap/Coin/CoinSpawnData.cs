/*
 * Request to spawn a coin of a given value for a meta building.
 */
using FarmFrenzy.Core.Meta;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public struct CoinSpawnData : IComponentData
    {
        public MetaBuilding Type;
        public int CoinValue;
    }
}
