/*
 * Serializable buy and sell price pair, edited in the inspector and read-only from code.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Level.Config.Price
{
    [Serializable]
    public class StoreItem
    {
        [SerializeField]
        private int _buy;
        [SerializeField]
        private int _sell;

        public int Buy => _buy;
        public int Sell => _sell;
    }
}
