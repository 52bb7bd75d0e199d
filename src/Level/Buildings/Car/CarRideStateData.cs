/*
 * Ride time for a car in its riding state.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    public struct CarRideStateData : IComponentData
    {
        public float RideTime;
    }
}
