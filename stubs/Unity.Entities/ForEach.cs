// Stand-in for Unity's Unity.Entities.EntityQueryBuilder (ComponentSystem.Entities): With*/ForEach over matching entities (Unity cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Entities
{
    // Delegate names tell the lambda's shape: E entity, D ref component data, C managed component object,
    // S shared component, B dynamic buffer. Ref components are handed in and written back after the lambda.
    public class EntityQueryBuilder
    {
        private readonly ComponentSystem _system;
        private readonly List<Type> _all = new List<Type>();
        private readonly List<Type> _any = new List<Type>();
        private readonly List<Type> _none = new List<Type>();
        private EntityQuery _query;

        internal EntityQueryBuilder(ComponentSystem system)
        {
            _system = system;
        }

        public EntityQueryBuilder With(EntityQuery query)
        {
            _query = query;
            return this;
        }

        public EntityQueryBuilder WithAll<T0>() => Add(_all, typeof(T0));
        public EntityQueryBuilder WithAll<T0, T1>() => Add(_all, typeof(T0), typeof(T1));
        /// <summary>
        /// The types join the same All list as WithAll: the read-only access that Unity records is
        /// not kept.
        /// </summary>
        public EntityQueryBuilder WithAllReadOnly<T0, T1>() => Add(_all, typeof(T0), typeof(T1));
        public EntityQueryBuilder WithAny<T0, T1, T2, T3>() => Add(_any, typeof(T0), typeof(T1), typeof(T2), typeof(T3));
        public EntityQueryBuilder WithNone<T0>() => Add(_none, typeof(T0));
        public EntityQueryBuilder WithNone<T0, T1>() => Add(_none, typeof(T0), typeof(T1));
        public EntityQueryBuilder WithNone<T0, T1, T2>() => Add(_none, typeof(T0), typeof(T1), typeof(T2));

        private EntityQueryBuilder Add(List<Type> list, params Type[] types)
        {
            list.AddRange(types);
            return this;
        }

        // The query (the given one, or the builder's types plus the lambda's) becomes one of the system's queries,
        // so it decides whether the system runs. Entities are taken when ForEach starts; those that lost a
        // component or were destroyed meanwhile are skipped.
        private void Run(Action<Entity> body, params Type[] types)
        {
            var manager = _system.EntityManager;
            var query = _system.Register(_query ?? new EntityQuery(manager, _all.Concat(types).Distinct().ToArray(),
                _any.Distinct().ToArray(), _none.Distinct().ToArray()));
            foreach (var entity in query.Snapshot())
                if (query.Matches(entity) && types.All(t => manager.HasComponent(entity, t)))
                    body(entity);
        }

        private T Data<T>(Entity e) where T : struct => _system.EntityManager.GetComponentData<T>(e);
        private T Object<T>(Entity e) where T : class => _system.EntityManager.GetComponentObject<T>(e);
        private T Shared<T>(Entity e) where T : struct, ISharedComponentData => _system.EntityManager.GetSharedComponentData<T>(e);
        private DynamicBuffer<T> Buffer<T>(Entity e) where T : struct, IBufferElementData => _system.EntityManager.GetBuffer<T>(e);

        private void Write<T>(Entity e, T value) where T : struct
        {
            if (_system.EntityManager.HasComponent<T>(e)) _system.EntityManager.SetComponentData(e, value);
        }

        public delegate void F_E(Entity entity);
        public delegate void F_ED<T0>(Entity entity, ref T0 c0) where T0 : struct;
        public delegate void F_EDD<T0, T1>(Entity entity, ref T0 c0, ref T1 c1) where T0 : struct where T1 : struct;
        public delegate void F_EDDD<T0, T1, T2>(Entity entity, ref T0 c0, ref T1 c1, ref T2 c2) where T0 : struct where T1 : struct where T2 : struct;
        public delegate void F_EDDDD<T0, T1, T2, T3>(Entity entity, ref T0 c0, ref T1 c1, ref T2 c2, ref T3 c3) where T0 : struct where T1 : struct where T2 : struct where T3 : struct;
        public delegate void F_EC<T0>(Entity entity, T0 c0) where T0 : class;
        public delegate void F_ECD<T0, T1>(Entity entity, T0 c0, ref T1 c1) where T0 : class where T1 : struct;
        public delegate void F_ECDD<T0, T1, T2>(Entity entity, T0 c0, ref T1 c1, ref T2 c2) where T0 : class where T1 : struct where T2 : struct;
        public delegate void F_ECDDD<T0, T1, T2, T3>(Entity entity, T0 c0, ref T1 c1, ref T2 c2, ref T3 c3) where T0 : class where T1 : struct where T2 : struct where T3 : struct;
        public delegate void F_ECDDDD<T0, T1, T2, T3, T4>(Entity entity, T0 c0, ref T1 c1, ref T2 c2, ref T3 c3, ref T4 c4) where T0 : class where T1 : struct where T2 : struct where T3 : struct where T4 : struct;
        public delegate void F_ECDDDDD<T0, T1, T2, T3, T4, T5>(Entity entity, T0 c0, ref T1 c1, ref T2 c2, ref T3 c3, ref T4 c4, ref T5 c5) where T0 : class where T1 : struct where T2 : struct where T3 : struct where T4 : struct where T5 : struct;
        public delegate void F_EDCC<T0, T1, T2>(Entity entity, ref T0 c0, T1 c1, T2 c2) where T0 : struct where T1 : class where T2 : class;
        public delegate void F_EB<T0>(Entity entity, DynamicBuffer<T0> c0) where T0 : struct, IBufferElementData;
        public delegate void F_EBDD<T0, T1, T2>(Entity entity, DynamicBuffer<T0> c0, ref T1 c1, ref T2 c2) where T0 : struct, IBufferElementData where T1 : struct where T2 : struct;
        public delegate void F_ESD<T0, T1>(Entity entity, T0 c0, ref T1 c1) where T0 : struct, ISharedComponentData where T1 : struct;
        public delegate void F_C<T0>(T0 c0) where T0 : class;
        public delegate void F_CD<T0, T1>(T0 c0, ref T1 c1) where T0 : class where T1 : struct;
        public delegate void F_D<T0>(ref T0 c0) where T0 : struct;
        public delegate void F_DC<T0, T1>(ref T0 c0, T1 c1) where T0 : struct where T1 : class;
        public delegate void F_DD<T0, T1>(ref T0 c0, ref T1 c1) where T0 : struct where T1 : struct;
        public delegate void F_DDD<T0, T1, T2>(ref T0 c0, ref T1 c1, ref T2 c2) where T0 : struct where T1 : struct where T2 : struct;

        public void ForEach(F_E operation) =>
            Run(e => operation(e));

        public void ForEach<T0>(F_ED<T0> operation) where T0 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                operation(e, ref c0);
                Write(e, c0);
            }, typeof(T0));

        public void ForEach<T0, T1>(F_EDD<T0, T1> operation) where T0 : struct where T1 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Data<T1>(e);
                operation(e, ref c0, ref c1);
                Write(e, c0);
                Write(e, c1);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0, T1, T2>(F_EDDD<T0, T1, T2> operation) where T0 : struct where T1 : struct where T2 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                operation(e, ref c0, ref c1, ref c2);
                Write(e, c0);
                Write(e, c1);
                Write(e, c2);
            }, typeof(T0), typeof(T1), typeof(T2));

        public void ForEach<T0, T1, T2, T3>(F_EDDDD<T0, T1, T2, T3> operation) where T0 : struct where T1 : struct where T2 : struct where T3 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                var c3 = Data<T3>(e);
                operation(e, ref c0, ref c1, ref c2, ref c3);
                Write(e, c0);
                Write(e, c1);
                Write(e, c2);
                Write(e, c3);
            }, typeof(T0), typeof(T1), typeof(T2), typeof(T3));

        public void ForEach<T0>(F_EC<T0> operation) where T0 : class =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                operation(e, c0);
            }, typeof(T0));

        public void ForEach<T0, T1>(F_ECD<T0, T1> operation) where T0 : class where T1 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                operation(e, c0, ref c1);
                Write(e, c1);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0, T1, T2>(F_ECDD<T0, T1, T2> operation) where T0 : class where T1 : struct where T2 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                operation(e, c0, ref c1, ref c2);
                Write(e, c1);
                Write(e, c2);
            }, typeof(T0), typeof(T1), typeof(T2));

        public void ForEach<T0, T1, T2, T3>(F_ECDDD<T0, T1, T2, T3> operation) where T0 : class where T1 : struct where T2 : struct where T3 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                var c3 = Data<T3>(e);
                operation(e, c0, ref c1, ref c2, ref c3);
                Write(e, c1);
                Write(e, c2);
                Write(e, c3);
            }, typeof(T0), typeof(T1), typeof(T2), typeof(T3));

        public void ForEach<T0, T1, T2, T3, T4>(F_ECDDDD<T0, T1, T2, T3, T4> operation) where T0 : class where T1 : struct where T2 : struct where T3 : struct where T4 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                var c3 = Data<T3>(e);
                var c4 = Data<T4>(e);
                operation(e, c0, ref c1, ref c2, ref c3, ref c4);
                Write(e, c1);
                Write(e, c2);
                Write(e, c3);
                Write(e, c4);
            }, typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4));

        public void ForEach<T0, T1, T2, T3, T4, T5>(F_ECDDDDD<T0, T1, T2, T3, T4, T5> operation) where T0 : class where T1 : struct where T2 : struct where T3 : struct where T4 : struct where T5 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                var c3 = Data<T3>(e);
                var c4 = Data<T4>(e);
                var c5 = Data<T5>(e);
                operation(e, c0, ref c1, ref c2, ref c3, ref c4, ref c5);
                Write(e, c1);
                Write(e, c2);
                Write(e, c3);
                Write(e, c4);
                Write(e, c5);
            }, typeof(T0), typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5));

        public void ForEach<T0, T1, T2>(F_EDCC<T0, T1, T2> operation) where T0 : struct where T1 : class where T2 : class =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Object<T1>(e);
                var c2 = Object<T2>(e);
                operation(e, ref c0, c1, c2);
                Write(e, c0);
            }, typeof(T0), typeof(T1), typeof(T2));

        public void ForEach<T0>(F_EB<T0> operation) where T0 : struct, IBufferElementData =>
            Run(e =>
            {
                var c0 = Buffer<T0>(e);
                operation(e, c0);
            }, typeof(T0));

        public void ForEach<T0, T1, T2>(F_EBDD<T0, T1, T2> operation) where T0 : struct, IBufferElementData where T1 : struct where T2 : struct =>
            Run(e =>
            {
                var c0 = Buffer<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                operation(e, c0, ref c1, ref c2);
                Write(e, c1);
                Write(e, c2);
            }, typeof(T0), typeof(T1), typeof(T2));

        public void ForEach<T0, T1>(F_ESD<T0, T1> operation) where T0 : struct, ISharedComponentData where T1 : struct =>
            Run(e =>
            {
                var c0 = Shared<T0>(e);
                var c1 = Data<T1>(e);
                operation(e, c0, ref c1);
                Write(e, c1);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0>(F_C<T0> operation) where T0 : class =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                operation(c0);
            }, typeof(T0));

        public void ForEach<T0, T1>(F_CD<T0, T1> operation) where T0 : class where T1 : struct =>
            Run(e =>
            {
                var c0 = Object<T0>(e);
                var c1 = Data<T1>(e);
                operation(c0, ref c1);
                Write(e, c1);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0>(F_D<T0> operation) where T0 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                operation(ref c0);
                Write(e, c0);
            }, typeof(T0));

        public void ForEach<T0, T1>(F_DC<T0, T1> operation) where T0 : struct where T1 : class =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Object<T1>(e);
                operation(ref c0, c1);
                Write(e, c0);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0, T1>(F_DD<T0, T1> operation) where T0 : struct where T1 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Data<T1>(e);
                operation(ref c0, ref c1);
                Write(e, c0);
                Write(e, c1);
            }, typeof(T0), typeof(T1));

        public void ForEach<T0, T1, T2>(F_DDD<T0, T1, T2> operation) where T0 : struct where T1 : struct where T2 : struct =>
            Run(e =>
            {
                var c0 = Data<T0>(e);
                var c1 = Data<T1>(e);
                var c2 = Data<T2>(e);
                operation(ref c0, ref c1, ref c2);
                Write(e, c0);
                Write(e, c1);
                Write(e, c2);
            }, typeof(T0), typeof(T1), typeof(T2));

    }
}
