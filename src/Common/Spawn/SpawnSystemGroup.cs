/*
 * Orders spawn systems ahead of Unity's transform system group.
 */
using Unity.Entities;
using Unity.Transforms;

namespace FarmFrenzy.Common.Spawn
{
    [UpdateBefore(typeof(TransformSystemGroup))]
    public class SpawnSystemGroup : ComponentSystemGroup { }
}
