/*
 * Serializable container for level layout data. It holds one TransformData per building slot, a
 * nested table of production-point transforms per slot, and warehouse box transform sets per
 * building grade. Each property has a public setter, so other code can replace a whole table at
 * once.
 */
using System;
using FarmFrenzy.Common;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Buildings
{
    [Serializable]
    public class LevelBuildingsTransformData
    {
        [SerializeField]
        private EnumedArray<TransformData, LevelBuildingSlot> _buildingSlots;

        [SerializeField]
        private EnumedArray<EnumedArray<TransformData, LevelBuildingProductionPoint>, LevelBuildingSlot> _buildingsProductionPoints;

        /// <summary>
        /// Keyed by grade rather than slot, so each warehouse grade has its own set of box
        /// transforms.
        /// </summary>
        [SerializeField]
        private EnumedArray<TransformDataArray, LevelBuildingGrade> _warehouseBoxes;

        public EnumedArray<TransformData, LevelBuildingSlot> BuildingSlots
        {
            get => _buildingSlots;
            set => _buildingSlots = value;
        }
        
        public EnumedArray<TransformDataArray, LevelBuildingGrade> WarehouseBoxes
        {
            get => _warehouseBoxes;
            set => _warehouseBoxes = value;
        }
        
        public EnumedArray<EnumedArray<TransformData, LevelBuildingProductionPoint>, LevelBuildingSlot> BuildingsProductionPoints
        {
            get => _buildingsProductionPoints;
            set => _buildingsProductionPoints = value;
        }
    }
}
