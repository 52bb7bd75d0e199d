/*
 * Serialized upgrade price table, indexed first by building and then by grade; GetPrice does the
 * two lookups in that order and returns the stored integer.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Configs
{
    [Serializable]
    public class BuildingUpgradesPriceConfig
    {
        [SerializeField]
        private EnumedArray<EnumedArray<int, LevelBuildingGrade>, LevelBuilding> _prices;
        
        public int GetPrice(LevelBuilding levelBuilding, LevelBuildingGrade levelBuildingGrade)
        {
            return _prices.GetValue(levelBuilding).GetValue(levelBuildingGrade);
        }
    }
}
