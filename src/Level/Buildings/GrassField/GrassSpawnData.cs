/*
 * Request to spawn grass at a position with a given health.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    public struct GrassSpawnData : IComponentData
    {
        public float3 Position;
        public float GrassHealth;
    }
}
