/*
 * Creates meta-map buildings and coins from prefabs and placements set in the inspector. Each
 * position and rotation array is read at the integer value of a MetaBuilding, so the arrays must
 * line up index for index with that enum. SpawnBuilding takes the construction placement for level
 * 0 and the finished-building placement for every other level. The array properties can be written
 * as well as read, so other code can replace the stored placements. AppearEasing and AppearTime
 * are only exposed here and are not used by either spawn method.
 */
using System;
using static FarmFrenzy.Common.EasingFunction;
using FarmFrenzy.Core.Meta;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.MetaMap.Config
{
    [Serializable]
    public class MetaBuildingsSpawnConfig
    {
        /// <summary>
        /// Nested lookup: the outer array is keyed by building type, and the inner array is read
        /// with the level number passed to SpawnBuilding.
        /// </summary>
        [SerializeField] private EnumedArray<EnumedArray<GameObject, MetaBuildingGrade>, MetaBuilding> _prefabs;
        [SerializeField] private GameObject _coinPrefab;

        [SerializeField] private Ease _appearEasing;
        [SerializeField] private float _appearTime;
        
        /// <summary>
        /// Each pair of arrays needs an entry at every (int)MetaBuilding value a caller passes, or
        /// the index throws.
        /// </summary>
        [SerializeField] private Vector3[] _constructionPositions;
        [SerializeField] private Quaternion[] _constructionRotations;
        
        [SerializeField] private Vector3[] _buildingsPositions;
        [SerializeField] private Quaternion[] _buildingsRotations;

        [SerializeField] private Vector3[] _coinsPositions;
        [SerializeField] private Quaternion[] _coinsRotations;

        public Ease AppearEasing => _appearEasing;
        public float AppearTime => _appearTime;

        public Vector3[] ConstructionPositions
        {
            get => _constructionPositions;
            set => _constructionPositions = value;
        }

        public Quaternion[] ConstructionRotations
        {
            get => _constructionRotations;
            set => _constructionRotations = value;
        }

        public Vector3[] BuildingsPositions
        {
            get => _buildingsPositions;
            set => _buildingsPositions = value;
        }

        public Quaternion[] BuildingsRotations
        {
            get => _buildingsRotations;
            set => _buildingsRotations = value;
        }

        public Vector3[] CoinsPositions
        {
            get => _coinsPositions;
            set => _coinsPositions = value;
        }

        public Quaternion[] CoinsRotations
        {
            get => _coinsRotations;
            set => _coinsRotations = value;
        }

        /// <summary>
        /// The coin is placed at the coin slot for the building type, independent of the building's
        /// level.
        /// </summary>
        public GameObject SpawnCoin(MetaBuilding metaBuildingType)
        {
            var type = (int) metaBuildingType;
            var position = _coinsPositions[type];
            var rotation = _coinsRotations[type];
            return UnityEngine.Object.Instantiate(_coinPrefab, position, rotation);
        }

        public GameObject SpawnBuilding(MetaBuilding metaBuildingType, int level)
        {
            var type = (int) metaBuildingType;
            
            // For example, level 0 reads _constructionPositions[type], while level 2 reads
            // _buildingsPositions[type]; the prefab itself still comes from the level-th inner
            // entry.
            var position = level == 0 ? _constructionPositions[type] : _buildingsPositions[type];
            var rotation = level == 0 ? _constructionRotations[type] : _buildingsRotations[type];

            return UnityEngine.Object.Instantiate(_prefabs.GetValue(metaBuildingType).GetValue(level), position, rotation);
        }
    }
}
