// Stand-in for Unity's GameObject-to-entity conversion (IConvertGameObjectToEntity, ConvertToEntity) (Unity cannot be had here).
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace Unity.Entities
{
    public interface IConvertGameObjectToEntity
    {
        void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem);
    }

    public class BlobAssetStore : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class GameObjectConversionSettings
    {
        public World DestinationWorld;

        public static GameObjectConversionSettings FromWorld(World destinationWorld, BlobAssetStore blobAssetStore) =>
            new GameObjectConversionSettings { DestinationWorld = destinationWorld };
    }

    // One conversion: the GameObjects it turned into entities, and the converters it ran on them.
    public class GameObjectConversionSystem
    {
        private readonly Dictionary<GameObject, Entity> _entities = new Dictionary<GameObject, Entity>();

        internal GameObjectConversionSystem(World dstWorld)
        {
            DstWorld = dstWorld;
        }

        public World DstWorld { get; }
        public EntityManager DstEntityManager => DstWorld.EntityManager;

        // An entity for the GameObject with Translation, Rotation, NonUniformScale (when not 1) and LocalToWorld from its transform.
        internal Entity CreateEntity(GameObject gameObject)
        {
            var manager = DstEntityManager;
            var entity = manager.CreateEntity();
            var t = gameObject.transform;
            manager.AddComponentData(entity, new Translation { Value = t.position });
            manager.AddComponentData(entity, new Rotation { Value = t.rotation });
            float3 scale = t.lossyScale;
            if (t.lossyScale != Vector3.one)
                manager.AddComponentData(entity, new NonUniformScale { Value = scale });
            manager.AddComponentData(entity, new LocalToWorld { Value = float4x4.TRS(t.position, t.rotation, scale) });
            _entities[gameObject] = entity;
            return entity;
        }

        // Convert of every enabled IConvertGameObjectToEntity on the GameObject, in component order.
        internal void RunConverters(GameObject gameObject, Entity entity)
        {
            foreach (var component in gameObject.GetComponents<Component>())
                if (component is IConvertGameObjectToEntity converter && !(component is Behaviour b && !b.enabled))
                    converter.Convert(entity, DstEntityManager, this);
        }

        // The GameObject and all its children become entities; returns the root's.
        internal Entity ConvertHierarchy(GameObject root, bool prefab)
        {
            var all = new List<GameObject>();
            void Collect(Transform t)
            {
                all.Add(t.gameObject);
                foreach (Transform child in t)
                    Collect(child);
            }
            Collect(root.transform);
            foreach (var gameObject in all)
            {
                var entity = CreateEntity(gameObject);
                if (prefab) DstEntityManager.AddComponent<Prefab>(entity);
            }
            foreach (var gameObject in all)
                RunConverters(gameObject, _entities[gameObject]);
            return _entities[root];
        }
    }

    public static class GameObjectConversionUtility
    {
        // Converts a prefab: the result is a Prefab-tagged entity that queries skip and Instantiate copies.
        public static Entity ConvertGameObjectHierarchy(GameObject root, GameObjectConversionSettings settings) =>
            new GameObjectConversionSystem(settings.DestinationWorld).ConvertHierarchy(root, true);
    }

    // Queued when it wakes; converted by ConvertToEntitySystem at the next update of the default world, as in Unity
    // (so code that initialises the object right after Instantiate is seen by Convert).
    public class ConvertToEntity : MonoBehaviour
    {
        public enum Mode
        {
            ConvertAndDestroy,
            ConvertAndInjectGameObject
        }

        public Mode ConversionMode;

        private void Awake()
        {
            var parent = transform.parent == null ? null : transform.parent.GetComponentInParent<ConvertToEntity>();
            if (parent != null && parent.ConversionMode == Mode.ConvertAndDestroy) return;
            World.DefaultGameObjectInjectionWorld.GetOrCreateSystem<ConvertToEntitySystem>().AddToBeConverted(this);
        }
    }

    [UpdateInGroup(typeof(InitializationSystemGroup))]
    public class ConvertToEntitySystem : ComponentSystem
    {
        private readonly List<ConvertToEntity> _pending = new List<ConvertToEntity>();

        public void AddToBeConverted(ConvertToEntity convertToEntity) => _pending.Add(convertToEntity);

        // ConvertAndInjectGameObject: one entity holding the GameObject's components as component objects, converters run,
        // the GameObject stays (its children convert only through their own ConvertToEntity).
        // ConvertAndDestroy: the whole hierarchy becomes entities and the GameObject is destroyed.
        protected override void OnUpdate()
        {
            var pending = _pending.ToArray();
            _pending.Clear();
            foreach (var convert in pending)
            {
                if (convert == null) continue;
                var gameObject = convert.gameObject;
                var conversion = new GameObjectConversionSystem(World);
                if (convert.ConversionMode == ConvertToEntity.Mode.ConvertAndDestroy)
                {
                    conversion.ConvertHierarchy(gameObject, false);
                    UnityEngine.Object.Destroy(gameObject);
                    continue;
                }
                var entity = conversion.CreateEntity(gameObject);
                conversion.RunConverters(gameObject, entity);
                foreach (var component in gameObject.GetComponents<Component>())
                    if (!(component is ConvertToEntity))
                        EntityManager.AddComponentObject(entity, component);
            }
        }
    }
}
