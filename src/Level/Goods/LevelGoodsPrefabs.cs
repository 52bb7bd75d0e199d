/*
 * A serializable table that maps each goods type to a prefab, with lookups going through an
 * enum-indexed array.
 */
using System;
using FarmFrenzy.Core.Level.Goods;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [Serializable]
    public class LevelGoodsPrefabs
    {
        [SerializeField]
        private EnumedArray<GameObject, LevelGoods> _prefabs;

        public GameObject GetGoodsPrefab(LevelGoods levelGoods)
        {
            return _prefabs.GetValue(levelGoods);
        }
    }
}
