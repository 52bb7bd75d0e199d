/*
 * Serialized settings for a warehouse box: capacity, goods type and slot count, plus an ordering
 * by slot count.
 */
using System;
using FarmFrenzy.Core.Level.WarehouseBox;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    [Serializable] public struct WarehouseBoxSettingsData : IComponentData, IComparable<WarehouseBoxSettingsData>
    {
        [SerializeField] private int _capacity;
        [SerializeField] private LevelWarehouseBox _goodsType;
        [SerializeField] private int _slotsCount;

        public int Capacity => _capacity;
        public LevelWarehouseBox GoodsType => _goodsType;
        public int SlotsCount => _slotsCount;

        public int CompareTo(WarehouseBoxSettingsData other)
        {
            // Compares other against this, which reverses the order: a box with 5 slots sorts
            // before a box with 2.
            return other._slotsCount.CompareTo(_slotsCount);
        }
    }
}
