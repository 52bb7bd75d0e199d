/*
 * Per-profile upgrade state: the grade of each level building, the grade of each meta building,
 * and an animal count stored per meta building. The three tables are exposed directly and do no
 * checks of their own.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Meta;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileUpgrades
    {
        [SerializeField] private EnumedArray<LevelBuildingGrade, LevelBuilding> _buildingUpgrades;
        [SerializeField] private EnumedArray<MetaBuildingGrade, MetaBuilding> _metaBuildingLevels;
        [SerializeField] private EnumedArray<int, MetaBuilding> _animalCounts;

        public EnumedArray<LevelBuildingGrade, LevelBuilding> BuildingUpgrades => _buildingUpgrades;
        public EnumedArray<MetaBuildingGrade, MetaBuilding> MetaBuildingLevels => _metaBuildingLevels;
        public EnumedArray<int, MetaBuilding> AnimalCounts => _animalCounts;
    }
}
