/*
 * Maps each LevelAnimal value to its store price variants through a serialized enum-indexed array;
 * GetAnimalPrice is a single lookup.
 */
using System;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Animals
{
    [Serializable]
    public class LevelAnimalsPrices
    {
        [SerializeField]
        private EnumedArray<LevelStorePriceVariants, LevelAnimal> _animalPrices;
        
        public LevelStorePriceVariants GetAnimalPrice(LevelAnimal levelAnimal)
        {
            return _animalPrices.GetValue(levelAnimal);
        }
    }
}
