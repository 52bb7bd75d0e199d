/*
 * Inspector-set flags that allow or block buying and selling, plus an initial count, all exposed
 * read-only.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Animals
{
    [Serializable]
    public class LevelAnimalSettings
    {
        [SerializeField]
        private bool _canBuy;

        [SerializeField]
        private bool _canSell;

        [SerializeField]
        private int _initialCount;

        public bool CanBuy => _canBuy;

        public bool CanSell => _canSell;
        
        public int InitialCount => _initialCount;
    }
}
