// Stand-in for Unity's Unity.Entities.EntityCommandBuffer: structural changes recorded now, played back later (Unity cannot be had here).
using System;
using System.Collections.Generic;
using Unity.Collections;

namespace Unity.Entities
{
    public class EntityCommandBuffer : IDisposable
    {
        private readonly List<Action<EntityManager, Dictionary<int, Entity>>> _commands = new List<Action<EntityManager, Dictionary<int, Entity>>>();
        private int _nextDeferred = -1;

        /// <summary>
        /// The allocator is ignored.
        /// </summary>
        public EntityCommandBuffer(Allocator allocator)
        {
        }

        // Entities made here have a negative index until playback makes the real ones.
        public Entity CreateEntity()
        {
            var deferred = new Entity { Index = _nextDeferred--, Version = 0 };
            _commands.Add((manager, created) => created[deferred.Index] = manager.CreateEntity());
            return deferred;
        }

        public Entity Instantiate(Entity prefab)
        {
            var deferred = new Entity { Index = _nextDeferred--, Version = 0 };
            _commands.Add((manager, created) =>
            {
                var source = Resolve(prefab, created);
                // If the prefab is gone at playback, no entity is made, so later commands on this
                // deferred entity are dropped as well, where Unity's playback throws instead.
                if (manager.Exists(source)) created[deferred.Index] = manager.Instantiate(source);
            });
            return deferred;
        }

        public void DestroyEntity(Entity entity) => On(entity, (manager, e) => manager.DestroyEntity(e));
        public void AddComponent<T>(Entity entity) where T : struct => On(entity, (manager, e) => manager.AddComponent<T>(e));
        public void AddComponent<T>(Entity entity, T component) where T : struct => On(entity, (manager, e) => manager.AddComponentData(e, component));
        public void SetComponent<T>(Entity entity, T component) where T : struct => On(entity, (manager, e) => manager.SetComponentData(e, component));
        public void RemoveComponent<T>(Entity entity) => On(entity, (manager, e) => manager.RemoveComponent<T>(e));

        public void Playback(EntityManager manager)
        {
            var commands = _commands.ToArray();
            _commands.Clear();
            var created = new Dictionary<int, Entity>();
            foreach (var command in commands)
                command(manager, created);
        }

        public void Dispose() => _commands.Clear();

        // Commands on entities that no longer exist at playback are dropped.
        private void On(Entity entity, Action<EntityManager, Entity> action) =>
            _commands.Add((manager, created) =>
            {
                var e = Resolve(entity, created);
                if (manager.Exists(e)) action(manager, e);
            });

        private static Entity Resolve(Entity entity, Dictionary<int, Entity> created) =>
            entity.Index < 0 ? created.TryGetValue(entity.Index, out var e) ? e : Entity.Null : entity;
    }
}
