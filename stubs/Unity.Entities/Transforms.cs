// Stand-in for Unity's Unity.Transforms package: transform components and the system making LocalToWorld (Unity cannot be had here).
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    public struct Translation : IComponentData
    {
        public float3 Value;
    }

    public struct Rotation : IComponentData
    {
        public quaternion Value;
    }

    public struct Scale : IComponentData
    {
        public float Value;
    }

    public struct NonUniformScale : IComponentData
    {
        public float3 Value;
    }

    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;

        public float3 Position => new float3(Value.c3.x, Value.c3.y, Value.c3.z);
    }

    public struct Child : IBufferElementData
    {
        public Entity Value;
    }

    public class TransformSystemGroup : ComponentSystemGroup
    {
    }

    // LocalToWorld = Translation * Rotation * Scale (or NonUniformScale) for every entity that has them.
    [UpdateInGroup(typeof(TransformSystemGroup))]
    public class TRSToLocalToWorldSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Unlike Unity's system, which also reads CompositeRotation and CompositeScale and
            // skips entities with a Parent, this one uses only these four types on every matching
            // entity.
            Entities.WithAny<Translation, Rotation, Scale, NonUniformScale>().ForEach((Entity entity, ref LocalToWorld localToWorld) =>
            {
                var translation = EntityManager.HasComponent<Translation>(entity) ? EntityManager.GetComponentData<Translation>(entity).Value : default;
                var rotation = EntityManager.HasComponent<Rotation>(entity) ? EntityManager.GetComponentData<Rotation>(entity).Value : quaternion.identity;
                var scale = EntityManager.HasComponent<NonUniformScale>(entity) ? EntityManager.GetComponentData<NonUniformScale>(entity).Value : new float3(1f, 1f, 1f);
                if (EntityManager.HasComponent<Scale>(entity))
                    scale = scale * EntityManager.GetComponentData<Scale>(entity).Value;
                localToWorld.Value = float4x4.TRS(translation, rotation, scale);
            });
        }
    }
}
