/*
 * Per-car settings copied onto the entity. RideTime is the number of seconds StateRideSystem
 * counts before it queues the Arrive transition.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Car
{
    [Serializable]
    public struct CarSettingsData : IComponentData
    {
        [SerializeField] private float _rideTime;
        [SerializeField] private int _capacity;

        public float RideTime => _rideTime;
        public int Capacity => _capacity;
    }
}
