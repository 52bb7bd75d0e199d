/*
 * Serializable table holding one prefab per LevelAnimal enum value; GetAnimalPrefab looks the
 * prefab up by that enum key through EnumedArray.GetValue.
 */
using FarmFrenzy.Core.Level.Animals;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.Animals
{
    [System.Serializable]
    public class LevelAnimalsPrefabs
    {
        [SerializeField]
        private EnumedArray<GameObject, LevelAnimal> _prefabs;

        public GameObject GetAnimalPrefab(LevelAnimal levelAnimal) => _prefabs.GetValue(levelAnimal);
    }
}
