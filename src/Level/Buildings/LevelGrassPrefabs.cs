/*
 * Serialized list of grass prefabs; the property returns the array itself, not a copy.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings
{
    [Serializable]
    public class LevelGrassPrefabs
    {
        [SerializeField]
        private GameObject[] _grassPrefabs;

        public GameObject[] GrassPrefabs => _grassPrefabs;
    }
}
