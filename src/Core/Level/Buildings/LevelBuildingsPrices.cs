/*
 * In-level building price table, nested by building and then by grade, with the same two-step
 * lookup as BuildingUpgradesPriceConfig.
 */
using System;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Buildings
{
    [Serializable]
    public class LevelBuildingsPrices
    {
        [SerializeField] private EnumedArray<EnumedArray<int, LevelBuildingGrade>, LevelBuilding> _prices;

        public int GetPrice(LevelBuilding levelBuilding, LevelBuildingGrade levelBuildingGrade)
        {
            return _prices.GetValue(levelBuilding).GetValue(levelBuildingGrade);
        }
    }
}
