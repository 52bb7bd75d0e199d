/*
 * Pump settings: WorkTime is compared with the accumulated seconds in StateSystemWork, Capacity is
 * the refill level, and Price is the cost StateSystemIdle tries to spend.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [Serializable]public struct WaterPumpSettingsData : IComponentData
    {
        [SerializeField] private float _workTime;
        [SerializeField] private int _capacity;
        [SerializeField] private int _price;

        public float WorkTime => _workTime;
        public int Capacity => _capacity;
        public int Price => _price;
    }
}
