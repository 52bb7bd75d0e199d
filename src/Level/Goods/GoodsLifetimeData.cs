/*
 * Float lifetime value of a goods item.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Goods
{
    public struct GoodsLifetimeData : IComponentData
    {
        public float Value;
    }
}
