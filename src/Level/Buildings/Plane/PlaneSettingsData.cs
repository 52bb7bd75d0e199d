/*
 * ECS component holding a plane's flight time and capacity, set in the inspector and read-only
 * from code.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [Serializable]
    public struct PlaneSettingsData : IComponentData
    {
        [SerializeField]
        private float _flightTime;
        [SerializeField]
        private int _capacity;

        public float FlightTime => _flightTime;
        public int Capacity => _capacity;
    }
}
