// Stand-in for Zenject's DiContainer, its bind chain and [Inject] (Zenject is not served by any registry here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Each Binding records how one concrete type is obtained: as a given instance, by constructing
    /// it, or as a component of a new prefab copy. With AsSingle, the first result is kept.
    /// DiContainer indexes bindings by contract type, resolves by walking up its parent containers,
    /// and fills the [Inject] fields, properties and methods it finds by reflection, cached per
    /// type. Objects given through FromInstance are queued until ResolveRoots injects them.
    /// ResolveRoots then builds the NonLazy bindings and collects the ITickable ones for Tick, and
    /// from then on queued objects are injected at once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface IInstaller
    {
        void InstallBindings();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    public class Binding
    {
        private readonly DiContainer _container;
        private readonly Type _concrete;
        private object _instance;
        private bool _hasInstance;
        private GameObject _prefab;
        private bool _single;
        private bool _created;
        private bool _constructing;

        internal Binding(DiContainer container, Type concrete, IEnumerable<Type> contracts)
        {
            _container = container;
            _concrete = concrete;
            Contracts = contracts.Distinct().ToArray();
        }

        internal Type[] Contracts { get; }
        internal bool IsNonLazy { get; private set; }

        public Binding FromInstance(object instance)
        {
            _instance = instance;
            _hasInstance = true;
            _container.QueueForInject(instance);
            return this;
        }

        public Binding FromComponentInNewPrefab(Object prefab)
        {
            _prefab = prefab is Component component ? component.gameObject : (GameObject) prefab;
            if (_prefab == null)
            {
                throw new ZenjectException($"Null prefab given for '{_concrete}'");
            }
            return this;
        }

        public Binding AsSingle()
        {
            _single = true;
            return this;
        }

        public Binding NonLazy()
        {
            IsNonLazy = true;
            return this;
        }

        internal object GetInstance()
        {
            if (_hasInstance || _created)
            {
                _container.InjectIfQueued(_instance);
                return _instance;
            }
            if (_constructing)
            {
                throw new ZenjectException($"Circular dependency while constructing '{_concrete}'");
            }
            _constructing = true;
            try
            {
                if (_prefab != null)
                {
                    return _container.InstantiatePrefabFor(_concrete, _prefab, Remember);
                }
                var created = _container.Construct(_concrete);
                Remember(created);
                _container.Inject(created);
                return created;
            }
            finally
            {
                _constructing = false;
            }
        }

        private void Remember(object instance)
        {
            if (_single)
            {
                _instance = instance;
                _created = true;
            }
        }
    }

    public class DiContainer
    {
        private static readonly Dictionary<Type, InjectInfo> InfoCache = new Dictionary<Type, InjectInfo>();

        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, List<Binding>> _bindingsByContract = new Dictionary<Type, List<Binding>>();
        private readonly List<object> _injectQueue = new List<object>();
        private readonly List<ITickable> _tickables = new List<ITickable>();
        private bool _rootsResolved;

        public DiContainer(DiContainer parent = null, Transform defaultParent = null)
        {
            _parent = parent;
            DefaultParent = defaultParent;
        }

        public Transform DefaultParent { get; set; }

        public Binding Bind<TContract>()
        {
            return AddBinding(typeof(TContract), new[] { typeof(TContract) });
        }

        public Binding BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        public Binding BindInterfacesAndSelfTo<T>()
        {
            return AddBinding(typeof(T), new[] { typeof(T) }.Concat(typeof(T).GetInterfaces()));
        }

        public void Install(IInstaller installer)
        {
            Inject(installer);
            installer.InstallBindings();
        }

        public void QueueForInject(object target)
        {
            if (target == null)
            {
                return;
            }
            if (_rootsResolved)
            {
                Inject(target);
            }
            else if (!_injectQueue.Any(queued => ReferenceEquals(queued, target)))
            {
                _injectQueue.Add(target);
            }
        }

        public void ResolveRoots()
        {
            while (_injectQueue.Count > 0)
            {
                var target = _injectQueue[0];
                _injectQueue.RemoveAt(0);
                Inject(target);
            }
            _rootsResolved = true;
            foreach (var binding in _bindings.ToArray())
            {
                if (binding.IsNonLazy)
                {
                    binding.GetInstance();
                }
            }
            foreach (var binding in _bindings.ToArray())
            {
                if (binding.Contracts.Contains(typeof(ITickable)))
                {
                    _tickables.Add((ITickable) binding.GetInstance());
                }
            }
        }

        public void Tick()
        {
            foreach (var tickable in _tickables.ToArray())
            {
                tickable.Tick();
            }
        }

        public T Resolve<T>()
        {
            return (T) Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            return ResolveFor(type, null);
        }

        public void Inject(object target)
        {
            var info = GetInfo(target.GetType());
            foreach (var field in info.Fields)
            {
                field.SetValue(target, ResolveFor(field.FieldType, target));
            }
            foreach (var property in info.Properties)
            {
                property.SetValue(target, ResolveFor(property.PropertyType, target));
            }
            foreach (var method in info.Methods)
            {
                var arguments = method.GetParameters().Select(p => ResolveFor(p.ParameterType, target)).ToArray();
                try
                {
                    method.Invoke(target, arguments);
                }
                catch (TargetInvocationException exception) when (exception.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true).OrderByDescending(Depth))
            {
                Inject(behaviour);
            }
        }

        internal static int Depth(Component component)
        {
            var depth = 0;
            for (var t = component.transform.parent; t != null; t = t.parent) depth++;
            return depth;
        }

        internal void InjectIfQueued(object target)
        {
            var index = _injectQueue.FindIndex(queued => ReferenceEquals(queued, target));
            if (index >= 0)
            {
                _injectQueue.RemoveAt(index);
                Inject(target);
            }
        }

        internal object InstantiatePrefabFor(Type type, GameObject prefab, Action<object> beforeInject)
        {
            var holder = new GameObject("PrefabHolder");
            holder.SetActive(false);
            try
            {
                var gameObject = Object.Instantiate(prefab, holder.transform, false);
                var result = gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);
                if (result == null)
                {
                    throw new ZenjectException($"Prefab '{prefab.name}' has no component of type '{type}'");
                }
                beforeInject(result);
                InjectGameObject(gameObject);
                gameObject.transform.SetParent(DefaultParent, false);
                return result;
            }
            finally
            {
                Object.DestroyImmediate(holder);
            }
        }

        internal object Construct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Cannot construct '{type}': it is abstract; bind it to an instance or a concrete type");
            }
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                return Activator.CreateInstance(type);
            }
            var arguments = constructor.GetParameters().Select(p => ResolveFor(p.ParameterType, type)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }

        private Binding AddBinding(Type concrete, IEnumerable<Type> contracts)
        {
            var binding = new Binding(this, concrete, contracts);
            _bindings.Add(binding);
            foreach (var contract in binding.Contracts)
            {
                if (!_bindingsByContract.TryGetValue(contract, out var list))
                {
                    _bindingsByContract[contract] = list = new List<Binding>();
                }
                list.Add(binding);
            }
            return binding;
        }

        private object ResolveFor(Type type, object injectedInto)
        {
            for (var container = this; container != null; container = container._parent)
            {
                if (container._bindingsByContract.TryGetValue(type, out var list))
                {
                    if (list.Count > 1)
                    {
                        throw new ZenjectException($"Found multiple bindings for '{type}' while resolving{Describe(injectedInto)}");
                    }
                    return list[0].GetInstance();
                }
                if (type == typeof(DiContainer))
                {
                    return container;
                }
            }
            throw new ZenjectException($"Unable to resolve '{type}'{Describe(injectedInto)}: no binding found");
        }

        private static string Describe(object injectedInto)
        {
            if (injectedInto == null)
            {
                return "";
            }
            return $" for '{(injectedInto as Type ?? injectedInto.GetType())}'";
        }

        private static InjectInfo GetInfo(Type type)
        {
            if (InfoCache.TryGetValue(type, out var info))
            {
                return info;
            }
            info = new InjectInfo();
            var chain = new List<Type>();
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                chain.Insert(0, current);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var current in chain)
            {
                info.Fields.AddRange(current.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute), true)));
                info.Properties.AddRange(current.GetProperties(flags).Where(p => p.IsDefined(typeof(InjectAttribute), true)));
                info.Methods.AddRange(current.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute), true)
                    && (m.GetBaseDefinition() == m || !m.GetBaseDefinition().IsDefined(typeof(InjectAttribute), true))));
            }
            foreach (var property in info.Properties)
            {
                if (property.GetSetMethod(true) == null)
                {
                    throw new ZenjectException($"[Inject] property '{type}.{property.Name}' has no setter");
                }
            }
            InfoCache[type] = info;
            return info;
        }

        private sealed class InjectInfo
        {
            public readonly List<FieldInfo> Fields = new List<FieldInfo>();
            public readonly List<PropertyInfo> Properties = new List<PropertyInfo>();
            public readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }
    }
}
