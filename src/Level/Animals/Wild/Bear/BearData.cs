/*
 * Component structs for bears: BearSettingsData is inspector-edited tuning that BearProxyInstaller
 * copies onto each bear entity and exposes through read-only properties, while BearSpawnData pairs
 * a world position with a time value. Both are plain unmanaged structs so they can live on
 * entities as IComponentData.
 */
using System;
using FarmFrenzy.Level.Animals.Wild.Bear;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [Serializable]
    public struct BearSettingsData : IComponentData
    {
        [SerializeField] 
        private float _totalHealth;
        
        [SerializeField] 
        private float _healthLossPerClick;
        
        [SerializeField] 
        private float _healthRestorePerSecond;
        
        [SerializeField] 
        private float _idleInCageTime;
        
        [SerializeField] 
        private float _idleInCageTime2;

        [SerializeField]
        private float _idleInCageTime3;

        [SerializeField]
        private float _idleInCageTime4;

        [SerializeField]
        private float _idleInCageTime5;

        [SerializeField]
        private float _destroyCageTime;

        /// <summary>
        /// Used both as the starting BearHealthData value and as the divisor in BearSpeedSystem's
        /// speed modifier, so it must stay above zero; with zero the division yields infinity or
        /// NaN.
        /// </summary>
        public float TotalHealth => _totalHealth;
        /// <summary>
        /// Subtracted from BearHealthData once per pointer-up in DamageSystem; with TotalHealth 100
        /// and 25 here, four clicks bring health to 0.
        /// </summary>
        public float HealthLossPerClick => _healthLossPerClick;
        public float HealthRestorePerSecond => _healthRestorePerSecond;
        public float IdleInCageTime => _idleInCageTime;
        public float IdleInCageTime2 => _idleInCageTime2;
        public float IdleInCageTime3 => _idleInCageTime3;
        public float IdleInCageTime4 => _idleInCageTime4;
        public float IdleInCageTime5 => _idleInCageTime5;
        public float DestroyCageTime => _destroyCageTime;
    }
    
    /// <summary>
    /// Pairs a position with a time value for a bear spawn; this struct is only declared here and
    /// not read by the other code in this document.
    /// </summary>
    [Serializable]
    public struct BearSpawnData : IComponentData
    {
        [SerializeField] 
        private Vector3 _position;
        
        [SerializeField] 
        private float _time;
        
        public Vector3 Position => _position;
        public float Time => _time;
    }
}
