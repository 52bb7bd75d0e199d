/*
 * Flight time for a plane in its flight state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    public struct PlaneFlightStateData : IComponentData
    {
        public float FlightTime;
    }
}
