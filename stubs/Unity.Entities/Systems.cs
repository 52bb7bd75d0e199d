// Stand-in for Unity's Unity.Entities systems side: World, systems, groups and their ordering (Unity cannot be had here).
// Host/tests: World.DefaultGameObjectInjectionWorld is made on first use with every system of the loaded assemblies;
// World.Update() runs Initialization, Simulation and Presentation (the host runs the three groups at their places in the
// player loop instead). new World(name) is an empty world whose GetOrCreateSystem<T>() makes single systems;
// SetTime(new TimeData(elapsed, delta)) then system.Update() runs one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;
using Unity.Core;

namespace Unity.Core
{
    public readonly struct TimeData
    {
        public TimeData(double elapsedTime, float deltaTime)
        {
            ElapsedTime = elapsedTime;
            DeltaTime = deltaTime;
        }

        public double ElapsedTime { get; }
        public float DeltaTime { get; }
    }
}

namespace Unity.Entities
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UpdateInGroupAttribute : Attribute
    {
        public UpdateInGroupAttribute(Type groupType)
        {
            GroupType = groupType;
        }

        public Type GroupType { get; }
        public bool OrderFirst { get; set; }
        public bool OrderLast { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UpdateBeforeAttribute : Attribute
    {
        public UpdateBeforeAttribute(Type systemType)
        {
            SystemType = systemType;
        }

        public Type SystemType { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UpdateAfterAttribute : Attribute
    {
        public UpdateAfterAttribute(Type systemType)
        {
            SystemType = systemType;
        }

        public Type SystemType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisableAutoCreationAttribute : Attribute
    {
    }

    public class World : IDisposable
    {
        private static World _default;
        private readonly Dictionary<Type, ComponentSystemBase> _systems = new Dictionary<Type, ComponentSystemBase>();
        private readonly List<ComponentSystemBase> _systemList = new List<ComponentSystemBase>();

        public World(string name)
        {
            Name = name;
            EntityManager = new EntityManager(this);
        }

        /// <summary>
        /// Unity's getter returns null until its bootstrap has made the world, but this getter
        /// builds and fills a default world on the first read.
        /// </summary>
        public static World DefaultGameObjectInjectionWorld
        {
            get => _default ??= DefaultWorldInitialization.Initialize("Default World");
            set => _default = value;
        }

        public string Name { get; }
        public EntityManager EntityManager { get; }
        public TimeData Time { get; private set; }
        public bool IsCreated { get; private set; } = true;
        public IReadOnlyList<ComponentSystemBase> Systems => _systemList;

        public void SetTime(TimeData time) => Time = time;

        public T GetOrCreateSystem<T>() where T : ComponentSystemBase => (T)GetOrCreateSystem(typeof(T));

        public ComponentSystemBase GetOrCreateSystem(Type type) => GetExistingSystem(type) ?? CreateSystem(type);

        public ComponentSystemBase CreateSystem(Type type)
        {
            var system = (ComponentSystemBase)Activator.CreateInstance(type, true);
            _systems[type] = system;
            _systemList.Add(system);
            system.Create(this);
            return system;
        }

        public T GetExistingSystem<T>() where T : ComponentSystemBase => (T)GetExistingSystem(typeof(T));

        public ComponentSystemBase GetExistingSystem(Type type) => _systems.TryGetValue(type, out var system) ? system : null;

        // One frame of the world: its time follows UnityEngine.Time, then the three root groups run.
        public void Update()
        {
            // In Unity the world time is pushed by a system inside the initialization group, not
            // by World.Update.
            var delta = UnityEngine.Time.deltaTime;
            Time = new TimeData(Time.ElapsedTime + delta, delta);
            GetExistingSystem<InitializationSystemGroup>()?.Update();
            GetExistingSystem<SimulationSystemGroup>()?.Update();
            GetExistingSystem<PresentationSystemGroup>()?.Update();
        }

        public void Dispose()
        {
            if (!IsCreated) return;
            foreach (var system in _systemList.AsEnumerable().Reverse().ToArray())
                system.Destroy();
            _systemList.Clear();
            _systems.Clear();
            EntityManager.Clear();
            IsCreated = false;
            if (_default == this) _default = null;
        }

        public override string ToString() => Name;
    }

    public static class DefaultWorldInitialization
    {
        // Makes a world holding every concrete system of the loaded assemblies, each in its group, and makes it the default.
        public static World Initialize(string name)
        {
            var world = new World(name);
            World.DefaultGameObjectInjectionWorld = world;
            var types = GetAllSystems();
            foreach (var type in types)
                world.GetOrCreateSystem(type);
            foreach (var type in types)
            {
                if (type == typeof(InitializationSystemGroup) || type == typeof(SimulationSystemGroup) || type == typeof(PresentationSystemGroup))
                    continue;
                var groupType = type.GetCustomAttributes<UpdateInGroupAttribute>(true).FirstOrDefault()?.GroupType ?? typeof(SimulationSystemGroup);
                if (world.GetOrCreateSystem(groupType) is ComponentSystemGroup group)
                    group.AddSystemToUpdateList(world.GetExistingSystem(type));
            }
            foreach (var group in world.Systems.OfType<ComponentSystemGroup>().ToArray())
                group.SortSystemUpdateList();
            return world;
        }

        private static IReadOnlyList<Type> GetAllSystems() => LoadedAssemblies()
            .SelectMany(a => a.GetTypes())
            .Where(t => typeof(ComponentSystemBase).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                        && t.GetCustomAttribute<DisableAutoCreationAttribute>() == null)
            .OrderBy(t => t.FullName, StringComparer.Ordinal)
            .ToList();

        // The assemblies that see this one (the game, the host, tests), loading referenced ones not loaded yet.
        private static IEnumerable<Assembly> LoadedAssemblies()
        {
            var self = typeof(World).Assembly.GetName().Name;
            bool Framework(string n) => n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n == "mscorlib";
            var seen = new HashSet<string>();
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            while (pending.Count > 0)
            {
                var assembly = pending.Dequeue();
                var name = assembly.GetName().Name;
                if (Framework(name) || !seen.Add(name)) continue;
                var references = assembly.GetReferencedAssemblies();
                if (name == self || references.Any(r => r.Name == self)) yield return assembly;
                foreach (var reference in references.Where(r => !Framework(r.Name) && !seen.Contains(r.Name)))
                {
                    try
                    {
                        pending.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    public abstract class ComponentSystemBase
    {
        private readonly List<EntityQuery> _queries = new List<EntityQuery>();
        private bool _running;

        public World World { get; private set; }
        public EntityManager EntityManager => World.EntityManager;
        public bool Enabled { get; set; } = true;
        protected TimeData Time => World.Time;

        internal void Create(World world)
        {
            World = world;
            OnCreate();
        }

        internal void Destroy()
        {
            if (_running)
            {
                _running = false;
                OnStopRunning();
            }
            OnDestroy();
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnStartRunning()
        {
        }

        protected virtual void OnStopRunning()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        // Runs like Unity: only when the system has no queries or one of them matches an entity.
        public void Update()
        {
            if (Enabled && ShouldRunSystem())
            {
                if (!_running)
                {
                    _running = true;
                    OnStartRunning();
                }
                UpdateInternal();
            }
            else if (_running)
            {
                _running = false;
                OnStopRunning();
            }
        }

        internal abstract void UpdateInternal();

        /// <summary>
        /// Unlike Unity, no [AlwaysUpdateSystem] attribute or RequireForUpdate requirement is
        /// checked here, so the decision rests only on the registered queries.
        /// </summary>
        public bool ShouldRunSystem() => _queries.Count == 0 || _queries.Any(q => !q.IsEmptyIgnoreFilter);

        protected internal EntityQuery GetEntityQuery(params ComponentType[] componentTypes) =>
            Register(EntityQuery.FromTypes(EntityManager, componentTypes));

        protected internal EntityQuery GetEntityQuery(params EntityQueryDesc[] queryDesc) =>
            Register(EntityQuery.FromDescs(EntityManager, queryDesc));

        internal EntityQuery Register(EntityQuery query)
        {
            var existing = _queries.FirstOrDefault(q => q.SameAs(query));
            if (existing != null) return existing;
            _queries.Add(query);
            return query;
        }
    }

    public abstract class ComponentSystem : ComponentSystemBase
    {
        protected EntityCommandBuffer PostUpdateCommands { get; private set; }
        protected EntityQueryBuilder Entities => new EntityQueryBuilder(this);

        protected abstract void OnUpdate();

        // PostUpdateCommands are played back right after OnUpdate, even when it throws.
        internal override void UpdateInternal()
        {
            PostUpdateCommands = new EntityCommandBuffer(Allocator.TempJob);
            try
            {
                OnUpdate();
            }
            finally
            {
                var commands = PostUpdateCommands;
                PostUpdateCommands = null;
                commands.Playback(EntityManager);
            }
        }
    }

    public abstract class ComponentSystemGroup : ComponentSystem
    {
        private readonly List<ComponentSystemBase> _systems = new List<ComponentSystemBase>();

        public void AddSystemToUpdateList(ComponentSystemBase system)
        {
            if (system != null && system != this && !_systems.Contains(system)) _systems.Add(system);
        }

        // Order by [UpdateBefore]/[UpdateAfter] among this group's members (others ignored), ties by name;
        // OrderFirst members go before, OrderLast after the rest.
        public void SortSystemUpdateList()
        {
            int Bucket(ComponentSystemBase s)
            {
                var a = s.GetType().GetCustomAttributes<UpdateInGroupAttribute>(true).FirstOrDefault(x => x.GroupType == GetType());
                return a == null ? 1 : a.OrderFirst ? 0 : a.OrderLast ? 2 : 1;
            }

            var sorted = new List<ComponentSystemBase>();
            foreach (var bucket in _systems.GroupBy(Bucket).OrderBy(g => g.Key))
                sorted.AddRange(TopologicalSort(bucket.ToList()));
            _systems.Clear();
            _systems.AddRange(sorted);
        }

        private static List<ComponentSystemBase> TopologicalSort(List<ComponentSystemBase> systems)
        {
            var byType = systems.ToDictionary(s => s.GetType());
            var after = systems.ToDictionary(s => s, s => new HashSet<ComponentSystemBase>());
            foreach (var s in systems)
            {
                // Attributes that name a system outside this group are dropped silently here,
                // where Unity logs a warning.
                foreach (var a in s.GetType().GetCustomAttributes<UpdateAfterAttribute>(true))
                    if (byType.TryGetValue(a.SystemType, out var other) && other != s) after[s].Add(other);
                foreach (var b in s.GetType().GetCustomAttributes<UpdateBeforeAttribute>(true))
                    if (byType.TryGetValue(b.SystemType, out var other) && other != s) after[other].Add(s);
            }

            var result = new List<ComponentSystemBase>();
            var left = systems.OrderBy(s => s.GetType().Name, StringComparer.Ordinal).ThenBy(s => s.GetType().FullName, StringComparer.Ordinal).ToList();
            while (left.Count > 0)
            {
                var next = left.FirstOrDefault(s => after[s].All(result.Contains)) ?? left[0];
                // Unity throws a CircularSystemDependencyException on a cycle, but here the error
                // is logged and the first remaining system in name order is taken, so the sort
                // always finishes.
                if (!after[next].All(result.Contains))
                    UnityEngine.Debug.LogError($"Circular [UpdateBefore]/[UpdateAfter] around {next.GetType().Name}");
                result.Add(next);
                left.Remove(next);
            }
            return result;
        }

        // A system that throws is logged and the group goes on, as in Unity.
        protected override void OnUpdate()
        {
            foreach (var system in _systems.ToArray())
            {
                try
                {
                    system.Update();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }

    public class InitializationSystemGroup : ComponentSystemGroup
    {
    }

    public class SimulationSystemGroup : ComponentSystemGroup
    {
    }

    public class PresentationSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    public class LateSimulationSystemGroup : ComponentSystemGroup
    {
    }

    // Plays back the command buffers handed out since its last update; abstract, as Unity's is.
    public abstract class EntityCommandBufferSystem : ComponentSystem
    {
        private readonly List<EntityCommandBuffer> _pending = new List<EntityCommandBuffer>();

        public EntityCommandBuffer CreateCommandBuffer()
        {
            var buffer = new EntityCommandBuffer(Allocator.TempJob);
            _pending.Add(buffer);
            return buffer;
        }

        protected override void OnUpdate()
        {
            var pending = _pending.ToArray();
            _pending.Clear();
            foreach (var buffer in pending)
                buffer.Playback(EntityManager);
        }
    }

    // The command buffer system that runs at the end of the simulation.
    [UpdateInGroup(typeof(SimulationSystemGroup), OrderLast = true)]
    [UpdateAfter(typeof(LateSimulationSystemGroup))]
    public class EndSimulationEntityCommandBufferSystem : EntityCommandBufferSystem
    {
    }
}
