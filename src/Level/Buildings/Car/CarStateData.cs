/*
 * Two components of the same shape: CarStateData holds the current car state, and
 * CarTransitionData holds a requested next state that the state systems add.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Car
{
    public struct CarStateData : IStateData<CarState>, Unity.Entities.IComponentData
    {
        public CarState State { get; set; }
    }

    public struct CarTransitionData : IStateData<CarState>, Unity.Entities.IComponentData
    {
        public CarState State { get; set; }
    }
}
