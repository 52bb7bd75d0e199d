/*
 * Serializable pair of integer sell and buy prices.
 */
using System;

namespace FarmFrenzy.Core.Level
{
    [Serializable]
    public struct LevelStorePriceVariants
    {
        public int SellPrice;
        public int BuyPrice;
    }
}
