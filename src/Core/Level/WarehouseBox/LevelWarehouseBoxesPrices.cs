/*
 * Serialized table of store price variants keyed by warehouse box, bound into the container by
 * LevelPricesInstaller.
 */
using FarmFrenzy.Core.Level.Goods;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level.WarehouseBox
{
    [System.Serializable]
    public class LevelWarehouseBoxesPrices
    {
        [SerializeField] private EnumedArray<LevelStorePriceVariants, LevelWarehouseBox> _prices;

        /// <summary>
        /// Returns the entry that _prices holds for the given box.
        /// </summary>
        public LevelStorePriceVariants GetPrice(LevelWarehouseBox levelWarehouseBox)
        {
            return _prices.GetValue(levelWarehouseBox);
        }
    }
}
