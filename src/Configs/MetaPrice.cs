/*
 * Serializable price in three currencies: coins, stars and purple stars.
 */
using System;
using Unity.Entities;

namespace FarmFrenzy.Configs
{
    [Serializable]
    public struct MetaPrice
    {
        public int Coins;
        public int Stars;
        public int PurpleStars;
    }
}
