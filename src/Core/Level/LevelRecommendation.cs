/*
 * Serialized suggestion pairing a level building with a grade, held in a level description's
 * recommendations; it only stores and exposes the two values.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using UnityEngine;

namespace FarmFrenzy.Core.Level
{
    [Serializable]
    public class LevelRecommendation
    {
        [SerializeField] private LevelBuilding _levelBuilding;
        [SerializeField] private LevelBuildingGrade _levelBuildingGrade;

        public LevelBuilding LevelBuilding => _levelBuilding;
        public LevelBuildingGrade LevelBuildingGrade => _levelBuildingGrade;
    }
}
