/*
 * A field-less ECS component, so its presence on an entity is its whole content.
 */
using Unity.Entities;

namespace FarmFrenzy.Common.Spawn
{
    public struct SpawnCleanupData : IComponentData
    {
    }
}
