/*
 * Current health of one grass patch.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.GrassField
{
    public struct GrassHealthData : IComponentData
    {
        public float CurrentValue;
    }
}
