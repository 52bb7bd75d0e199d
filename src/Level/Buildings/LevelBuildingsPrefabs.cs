/*
 * Holds the level's building prefabs: a nested table keyed first by building type and then by
 * grade, plus separate grass and building-site prefabs.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings
{
    [Serializable]
    public class LevelBuildingsPrefabs
    {
        [SerializeField]
        private EnumedArray<EnumedArray<GameObject, LevelBuildingGrade>, LevelBuilding> _prefabs;
        [SerializeField]
        private GameObject _buildingGrass;
        [SerializeField]
        private GameObject _buildingSite;

        public GameObject BuildingGrass => _buildingGrass;
        public GameObject BuildingSite => _buildingSite;

        public GameObject GetBuildingPrefab(LevelBuilding levelBuilding, LevelBuildingGrade levelBuildingGrade)
        {
            // Looks up the per-grade table for the building, then the prefab for the grade inside
            // that table.
            return _prefabs.GetValue(levelBuilding).GetValue(levelBuildingGrade);
        }
    }
}
