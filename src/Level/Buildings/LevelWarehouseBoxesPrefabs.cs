/*
 * Maps each warehouse box kind to a prefab set in the inspector; GetWarehouseBoxPrefab returns the
 * entry stored for the requested enum value.
 */
using System;
using FarmFrenzy.Core.Level.WarehouseBox;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings
{
    [Serializable]
    public class LevelWarehouseBoxesPrefabs
    {
        [SerializeField] 
        private EnumedArray<GameObject, LevelWarehouseBox> _boxesPrefabs;

        public GameObject GetWarehouseBoxPrefab(LevelWarehouseBox levelWarehouseBox)
        {
            return _boxesPrefabs.GetValue(levelWarehouseBox);
        }
    }
}
