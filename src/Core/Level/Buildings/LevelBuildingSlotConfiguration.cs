/*
 * Describes a building slot that can hold either of two buildings, which of them it starts with
 * and at what grade; all values are set in the inspector and read-only at runtime.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Buildings
{
    [Serializable]
    public class LevelBuildingSlotConfiguration
    {
        [SerializeField] private LevelBuilding _levelBuilding1;

        [SerializeField] private LevelBuilding _levelBuilding2;

        [SerializeField] private LevelBuildingSlotInitialState _initialState;

        [SerializeField] private LevelBuildingGrade _initialStateGrade;

        public LevelBuilding LevelBuilding1 => _levelBuilding1;

        public LevelBuilding LevelBuilding2 => _levelBuilding2;

        /// <summary>
        /// Only Building2 selects the second building; every other initial state yields
        /// _levelBuilding1.
        /// </summary>
        public LevelBuilding InitialStateBuilding =>
            _initialState == LevelBuildingSlotInitialState.Building2 ? _levelBuilding2 : _levelBuilding1;

        public LevelBuildingSlotInitialState InitialState => _initialState;

        public LevelBuildingGrade InitialStateGrade => _initialStateGrade;
    }
}
