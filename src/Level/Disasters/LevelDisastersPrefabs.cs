/*
 * Maps each LevelDisasters value to a prefab set in the inspector; GetPrefab returns the entry for
 * the requested value.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Disasters
{
    [Serializable]
    public class LevelDisastersPrefabs
    {
        [SerializeField]
        private EnumedArray<GameObject, LevelDisasters> _prefabs;

        public GameObject GetPrefab(LevelDisasters levelDisasters)
        {
            return _prefabs.GetValue(levelDisasters);
        }
    }
}
