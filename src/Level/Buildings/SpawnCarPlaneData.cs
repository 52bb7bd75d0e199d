/*
 * Spawn request for either the car or the plane, chosen by the Car flag.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings
{
    public struct SpawnCarPlaneData : IComponentData
    {
        public bool Car;
    }
}
