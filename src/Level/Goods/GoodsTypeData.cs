/*
 * Tags a goods entity with its LevelGoods kind.
 */
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;

namespace FarmFrenzy.Level.Goods
{
    public struct GoodsTypeData : IComponentData
    {
        public LevelGoods Value;
    }
}
