/*
 * A coin's value and the meta building it belongs to.
 */
using FarmFrenzy.Core.Meta;
using Unity.Entities;

namespace FarmFrenzy.MetaMap.MetaMap.Coin
{
    public struct CoinData : IComponentData
    {
        public MetaBuilding BuildingType;
        public int Value;
    }
}
