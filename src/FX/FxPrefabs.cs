/*
 * Serialized table of one prefab per FxType, read by FxSpawnSystem when it spawns effects.
 */
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.FX
{
    [System.Serializable]
    public class FxPrefabs
    {
        [SerializeField] private EnumedArray<GameObject, FxType> _prefabs;

        public GameObject GetPrefab(FxType fxType)
        {
            return _prefabs.GetValue(fxType);
        }
    }
}
