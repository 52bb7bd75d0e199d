/*
 * Pairs a goods type with an amount. The producer installer fills a per-building buffer of these
 * as the production cost, and the idle-state system reads that buffer.
 */
using System;
using FarmFrenzy.Core.Level.Goods;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [Serializable]
    [InternalBufferCapacity(4)]
    public struct GoodsWithCount : IBufferElementData
    {
        [SerializeField] private int _goodsCount;
        [SerializeField] private LevelGoods _goodsType;
            
        public int GoodsCount => _goodsCount;
        public LevelGoods GoodsType => _goodsType;
    }
}
