/*
 * Plane counterparts of the car state components: PlaneStateData holds the current state, and
 * PlaneTransitionData holds a requested next state.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Plane
{
    public struct PlaneStateData : IStateData<PlaneState>, Unity.Entities.IComponentData
    {
        public PlaneState State { get; set; }
    }

    public struct PlaneTransitionData : IStateData<PlaneState>, Unity.Entities.IComponentData
    {
        public PlaneState State { get; set; }
    }
}
