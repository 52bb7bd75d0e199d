/*
 * ECS component holding the rain tuning ranges: grass patches per rain, time between grass
 * appearances, and grass health. Its private serialized fields make it editable in the inspector,
 * and read-only properties expose them.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Weather.Rain
{
    [Serializable]
    public struct RainSettingsData : IComponentData
    {
        [SerializeField]
        private int _minGrassCount;
        [SerializeField]
        private int _maxGrassCount;
        [SerializeField]
        private float _minTimeBetweenGrassAppear;
        [SerializeField]
        private float _maxTimeBetweenGrassAppear;
        [SerializeField]
        private float _minGrassHealth;
        [SerializeField]
        private float _maxGrassHealth;

        /// <summary>
        /// RainSystem treats MaxGrassCount as inclusive by adding 1 before calling integer
        /// Random.Range.
        /// </summary>
        public int MinGrassCount => _minGrassCount;

        public int MaxGrassCount => _maxGrassCount;

        public float MinTimeBetweenGrassAppear => _minTimeBetweenGrassAppear;

        public float MaxTimeBetweenGrassAppear => _maxTimeBetweenGrassAppear;

        public float MinGrassHealth => _minGrassHealth;

        public float MaxGrassHealth => _maxGrassHealth;
    }
}
