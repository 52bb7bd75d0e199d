/*
 * Goods kind and count for each plane box; up to six elements are stored inline in the chunk
 * before the buffer moves to heap memory.
 */
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [InternalBufferCapacity(6)]
    public struct PlaneBoxBufferElement : IBufferElementData
    {
        public LevelGoods GoodsType;
        public int Count;
    }
}
