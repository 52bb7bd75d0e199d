// Stand-in for Unity's Unity.Entities data side: Entity, components, buffers, EntityManager, EntityQuery (Unity cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;

namespace Unity.Entities
{
    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public static bool operator ==(Entity a, Entity b) => a.Index == b.Index && a.Version == b.Version;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public bool Equals(Entity other) => this == other;
        public override bool Equals(object o) => o is Entity e && this == e;
        public override int GetHashCode() => HashCode.Combine(Index, Version);
        public override string ToString() => this == Null ? "Entity.Null" : $"Entity({Index}:{Version})";
    }

    public interface IComponentData
    {
    }

    public interface ISharedComponentData
    {
    }

    public interface IBufferElementData
    {
    }

    // Tag of converted prefab entities: queries skip them unless they ask for it; Instantiate drops it.
    public struct Prefab : IComponentData
    {
    }

    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class InternalBufferCapacityAttribute : Attribute
    {
        /// <summary>
        /// The capacity is dropped: buffers here are plain lists with no inline storage, unlike
        /// Unity, which keeps up to this many elements inside the chunk.
        /// </summary>
        public InternalBufferCapacityAttribute(int capacity)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class GenerateAuthoringComponentAttribute : Attribute
    {
    }

    // The authoring MonoBehaviour that Unity generates for a component marked [GenerateAuthoringComponent]:
    // it adds its serialized value to the entity when the GameObject is converted.
    public class GeneratedAuthoringComponent<T> : UnityEngine.MonoBehaviour, IConvertGameObjectToEntity where T : struct, IComponentData
    {
        public T Value;

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem) => dstManager.AddComponentData(entity, Value);
    }

    public struct ComponentType
    {
        public enum AccessMode
        {
            ReadWrite,
            ReadOnly,
            Exclude
        }

        public Type Type;
        public AccessMode AccessModeType;

        public ComponentType(Type type, AccessMode accessModeType = AccessMode.ReadWrite)
        {
            Type = type;
            AccessModeType = accessModeType;
        }

        public static ComponentType ReadWrite<T>() => new ComponentType(typeof(T));
        public static ComponentType ReadOnly<T>() => new ComponentType(typeof(T), AccessMode.ReadOnly);
        public static ComponentType Exclude<T>() => new ComponentType(typeof(T), AccessMode.Exclude);
        public static implicit operator ComponentType(Type type) => new ComponentType(type);

        public override string ToString() => $"{Type.Name} ({AccessModeType})";
    }

    public class EntityQueryDesc
    {
        public ComponentType[] All = Array.Empty<ComponentType>();
        public ComponentType[] Any = Array.Empty<ComponentType>();
        public ComponentType[] None = Array.Empty<ComponentType>();
    }

    // The list behind a DynamicBuffer; stored on the entity under the element type.
    internal sealed class BufferData<T> : ICloneable where T : struct
    {
        internal readonly List<T> Items = new List<T>();

        public object Clone()
        {
            var copy = new BufferData<T>();
            copy.Items.AddRange(Items);
            return copy;
        }
    }

    public struct DynamicBuffer<T> : IEnumerable<T> where T : struct
    {
        private readonly BufferData<T> _data;

        internal DynamicBuffer(BufferData<T> data)
        {
            _data = data;
        }

        public int Length => _data.Items.Count;

        public T this[int index]
        {
            get => _data.Items[index];
            set => _data.Items[index] = value;
        }

        public int Add(T item)
        {
            _data.Items.Add(item);
            return _data.Items.Count - 1;
        }

        public NativeArray<T> ToNativeArray(Allocator allocator) => new NativeArray<T>(_data.Items.ToArray(), allocator);

        public List<T>.Enumerator GetEnumerator() => _data.Items.GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // Entities sharing one set of component types; queries match archetypes, as in Unity.
    internal sealed class Archetype
    {
        private readonly Dictionary<Type, bool> _has = new Dictionary<Type, bool>();

        internal Archetype(HashSet<Type> types)
        {
            Types = types;
        }

        internal readonly HashSet<Type> Types;
        internal readonly List<Entity> Entities = new List<Entity>();

        // Managed component objects also answer for their base classes and interfaces (a RectTransform is a Transform).
        internal bool Has(Type type)
        {
            if (!_has.TryGetValue(type, out var has))
                _has[type] = has = Types.Contains(type) || (!type.IsValueType && Types.Any(type.IsAssignableFrom));
            return has;
        }
    }

    public sealed class EntityQuery
    {
        private readonly List<Archetype> _matched = new List<Archetype>();
        private int _checked;

        internal EntityQuery(EntityManager manager, Type[] all, Type[] any, Type[] none, bool includePrefab = false)
        {
            Manager = manager;
            All = all;
            Any = any;
            None = none;
            IncludePrefab = includePrefab || all.Contains(typeof(Prefab)) || any.Contains(typeof(Prefab));
        }

        internal EntityManager Manager { get; }
        internal Type[] All { get; }
        internal Type[] Any { get; }
        internal Type[] None { get; }
        internal bool IncludePrefab { get; }

        internal static EntityQuery FromTypes(EntityManager manager, ComponentType[] types) => new EntityQuery(manager,
            types.Where(t => t.AccessModeType != ComponentType.AccessMode.Exclude).Select(t => t.Type).Distinct().ToArray(),
            Array.Empty<Type>(),
            types.Where(t => t.AccessModeType == ComponentType.AccessMode.Exclude).Select(t => t.Type).Distinct().ToArray());

        internal static EntityQuery FromDescs(EntityManager manager, EntityQueryDesc[] descs)
        {
            // Unity accepts several descs and matches the entities of any of them; this stub takes
            // exactly one.
            if (descs.Length != 1) throw new ArgumentException("Only one EntityQueryDesc per query is supported");
            Type[] Types(ComponentType[] c) => (c ?? Array.Empty<ComponentType>()).Select(t => t.Type).Distinct().ToArray();
            return new EntityQuery(manager, Types(descs[0].All), Types(descs[0].Any), Types(descs[0].None));
        }

        internal bool SameAs(EntityQuery o) => o.IncludePrefab == IncludePrefab && Same(All, o.All) && Same(Any, o.Any) && Same(None, o.None);
        private static bool Same(Type[] a, Type[] b) => a.Length == b.Length && !a.Except(b).Any();

        internal bool Matches(Archetype a) =>
            All.All(a.Has) && (Any.Length == 0 || Any.Any(a.Has)) && !None.Any(a.Has) && (IncludePrefab || !a.Types.Contains(typeof(Prefab)));

        internal bool Matches(Entity e) => Manager.Exists(e) && Matches(Manager.ArchetypeOf(e));

        private List<Archetype> Archetypes()
        {
            var all = Manager.Archetypes;
            for (; _checked < all.Count; _checked++)
                if (Matches(all[_checked])) _matched.Add(all[_checked]);
            return _matched;
        }

        internal List<Entity> Snapshot() => Archetypes().SelectMany(a => a.Entities).ToList();

        public bool IsEmptyIgnoreFilter => Archetypes().All(a => a.Entities.Count == 0);
        public int CalculateEntityCount() => Archetypes().Sum(a => a.Entities.Count);

        /// <summary>
        /// The allocator is ignored, and the array wraps a fresh list copy, so it reflects the
        /// query at this moment only.
        /// </summary>
        public NativeArray<Entity> ToEntityArray(Allocator allocator) => NativeArray<Entity>.Wrap(Snapshot().ToArray());

        public NativeArray<T> ToComponentDataArray<T>(Allocator allocator) where T : struct =>
            NativeArray<T>.Wrap(Snapshot().Select(e => Manager.GetComponentData<T>(e)).ToArray());

        public T[] ToComponentArray<T>() where T : class => Snapshot().Select(e => Manager.GetComponentObject<T>(e)).ToArray();

        public Entity GetSingletonEntity()
        {
            var entities = Snapshot();
            if (entities.Count != 1)
                throw new InvalidOperationException($"GetSingleton requires exactly one entity to match the query, but {entities.Count} do");
            return entities[0];
        }

        public T GetSingleton<T>() where T : struct => Manager.GetComponentData<T>(GetSingletonEntity());
    }

    public sealed class EntityManager
    {
        private sealed class Slot
        {
            public int Version;
            public bool Alive;
            public Archetype Archetype;
            public readonly Dictionary<Type, object> Data = new Dictionary<Type, object>();
        }

        private static readonly Dictionary<Type, int> _typeIds = new Dictionary<Type, int>();
        private readonly List<Slot> _slots = new List<Slot>();
        private readonly Queue<int> _free = new Queue<int>();
        private readonly Dictionary<string, Archetype> _archetypesByKey = new Dictionary<string, Archetype>();
        internal readonly List<Archetype> Archetypes = new List<Archetype>();

        internal EntityManager(World world)
        {
            World = world;
            UniversalQuery = new EntityQuery(this, Type.EmptyTypes, Type.EmptyTypes, Type.EmptyTypes, true);
        }

        public World World { get; }
        public EntityQuery UniversalQuery { get; }

        public Entity CreateEntity(params ComponentType[] types)
        {
            Slot slot;
            int index;
            if (_free.Count > 0)
            {
                index = _free.Dequeue();
                slot = _slots[index];
            }
            else
            {
                index = _slots.Count;
                _slots.Add(slot = new Slot());
            }
            slot.Version++;
            slot.Alive = true;
            var entity = new Entity { Index = index, Version = slot.Version };
            Move(entity, slot);
            foreach (var type in types)
                AddComponent(entity, type);
            return entity;
        }

        public bool Exists(Entity entity) =>
            entity.Index >= 0 && entity.Index < _slots.Count && _slots[entity.Index].Alive && _slots[entity.Index].Version == entity.Version;

        public void DestroyEntity(Entity entity)
        {
            var slot = SlotOf(entity);
            slot.Archetype.Entities.Remove(entity);
            slot.Archetype = null;
            slot.Data.Clear();
            slot.Alive = false;
            _free.Enqueue(entity.Index);
        }

        public void DestroyEntity(EntityQuery query)
        {
            foreach (var entity in query.Snapshot())
                DestroyEntity(entity);
        }

        public Entity Instantiate(Entity source)
        {
            var data = SlotOf(source).Data;
            // Only this one entity is copied; Unity also instantiates every entity listed in the
            // source's LinkedEntityGroup buffer.
            var copy = CreateEntity();
            var slot = _slots[copy.Index];
            foreach (var pair in data)
                if (pair.Key != typeof(Prefab))
                    slot.Data[pair.Key] = pair.Value is ICloneable c ? c.Clone() : pair.Value;
            Move(copy, slot);
            return copy;
        }

        public bool HasComponent<T>(Entity entity) => HasComponent(entity, typeof(T));
        public bool HasComponent(Entity entity, ComponentType type) => Exists(entity) && _slots[entity.Index].Archetype.Has(type.Type);

        public void AddComponent<T>(Entity entity) => AddComponent(entity, typeof(T));

        // Adds the component with its default value; does nothing if the entity has it already, as Unity.
        public void AddComponent(Entity entity, ComponentType type)
        {
            var slot = SlotOf(entity);
            if (slot.Data.ContainsKey(type.Type)) return;
            slot.Data[type.Type] = typeof(IBufferElementData).IsAssignableFrom(type.Type)
                ? Activator.CreateInstance(typeof(BufferData<>).MakeGenericType(type.Type))
                : type.Type.IsValueType
                    ? Activator.CreateInstance(type.Type)
                    : throw new ArgumentException($"{type.Type.Name} is a managed type: use AddComponentObject");
            Move(entity, slot);
        }

        public void AddComponentData<T>(Entity entity, T componentData) where T : struct => SetValue(entity, typeof(T), componentData, true);

        public void SetComponentData<T>(Entity entity, T componentData) where T : struct => SetValue(entity, typeof(T), componentData, false);

        public T GetComponentData<T>(Entity entity) where T : struct => (T)GetValue(entity, typeof(T));

        public void AddSharedComponentData<T>(Entity entity, T componentData) where T : struct, ISharedComponentData =>
            SetValue(entity, typeof(T), componentData, true);

        public T GetSharedComponentData<T>(Entity entity) where T : struct, ISharedComponentData => (T)GetValue(entity, typeof(T));

        public void RemoveComponent<T>(Entity entity) => RemoveComponent(entity, typeof(T));

        public void RemoveComponent(Entity entity, ComponentType type)
        {
            var slot = SlotOf(entity);
            var key = KeyOf(slot, type.Type);
            if (key == null) return;
            slot.Data.Remove(key);
            Move(entity, slot);
        }

        public DynamicBuffer<T> AddBuffer<T>(Entity entity) where T : struct, IBufferElementData
        {
            AddComponent(entity, typeof(T));
            return GetBuffer<T>(entity);
        }

        public DynamicBuffer<T> GetBuffer<T>(Entity entity) where T : struct, IBufferElementData =>
            new DynamicBuffer<T>((BufferData<T>)GetValue(entity, typeof(T)));

        public void AddComponentObject(Entity entity, object componentData)
        {
            var slot = SlotOf(entity);
            slot.Data[componentData.GetType()] = componentData;
            Move(entity, slot);
        }

        public T GetComponentObject<T>(Entity entity) => (T)GetValue(entity, typeof(T));

        public EntityQuery CreateEntityQuery(params ComponentType[] requiredComponents) => EntityQuery.FromTypes(this, requiredComponents);

        internal Archetype ArchetypeOf(Entity entity) => SlotOf(entity).Archetype;

        internal object GetValue(Entity entity, Type type)
        {
            var slot = SlotOf(entity);
            var key = KeyOf(slot, type);
            if (key == null) throw new ArgumentException($"{entity} has no component {type.Name}");
            return slot.Data[key];
        }

        internal void SetValue(Entity entity, Type type, object value, bool addIfMissing)
        {
            var slot = SlotOf(entity);
            var had = slot.Data.ContainsKey(type);
            if (!had && !addIfMissing) throw new ArgumentException($"{entity} has no component {type.Name}");
            slot.Data[type] = value;
            if (!had) Move(entity, slot);
        }

        private static Type KeyOf(Slot slot, Type type) =>
            slot.Data.ContainsKey(type) ? type : type.IsValueType ? null : slot.Data.Keys.FirstOrDefault(type.IsAssignableFrom);

        private Slot SlotOf(Entity entity)
        {
            if (!Exists(entity)) throw new ArgumentException($"{entity} does not exist");
            return _slots[entity.Index];
        }

        // Puts the entity in the archetype of its current component set.
        private void Move(Entity entity, Slot slot)
        {
            var ids = slot.Data.Keys.Select(TypeId).OrderBy(i => i);
            var key = string.Join(",", ids);
            if (!_archetypesByKey.TryGetValue(key, out var archetype))
            {
                _archetypesByKey[key] = archetype = new Archetype(new HashSet<Type>(slot.Data.Keys));
                Archetypes.Add(archetype);
            }
            if (archetype == slot.Archetype) return;
            // Entities keep insertion order in their archetype's list; Unity's chunks instead move
            // the last entity into a removed one's place, so result order can differ from Unity
            // after removals.
            slot.Archetype?.Entities.Remove(entity);
            slot.Archetype = archetype;
            archetype.Entities.Add(entity);
        }

        private static int TypeId(Type type)
        {
            lock (_typeIds)
            {
                if (!_typeIds.TryGetValue(type, out var id))
                    _typeIds[type] = id = _typeIds.Count;
                return id;
            }
        }

        internal void Clear()
        {
            foreach (var entity in UniversalQuery.Snapshot())
                DestroyEntity(entity);
        }
    }
}
