// Stand-in for Zenject's ProjectContext and SceneContext with their kernels (Zenject is not served by any registry here).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// ProjectContext.Create replaces any earlier context with one that persists across scene loads
    /// and ticks its container each Update. On Awake, each SceneContext installs into a child
    /// container and injects the scene's other behaviours, deepest first.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        private static ProjectContext _instance;

        private DiContainer _container;

        /// <summary>
        /// Zenject instantiates a ProjectContext prefab from Resources when one exists, but here a
        /// missing instance is created with no installers.
        /// </summary>
        public static ProjectContext Instance => _instance != null ? _instance : Create();

        public DiContainer Container => _container;

        public static ProjectContext Create(params IInstaller[] installers)
        {
            if (_instance != null)
            {
                Destroy(_instance.gameObject);
            }
            var gameObject = new GameObject(nameof(ProjectContext));
            DontDestroyOnLoad(gameObject);
            var context = gameObject.AddComponent<ProjectContext>();
            _instance = context;
            context._container = new DiContainer(null, gameObject.transform);
            context._container.BindInstance(context);
            foreach (var installer in installers)
            {
                context._container.Install(installer);
            }
            context._container.ResolveRoots();
            return context;
        }

        private void Update()
        {
            _container?.Tick();
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
            _container = null;
        }
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<ScriptableObjectInstaller> _scriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        [SerializeField] private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        private DiContainer _container;

        public List<ScriptableObjectInstaller> ScriptableObjectInstallers => _scriptableObjectInstallers;
        public List<MonoInstaller> Installers => _monoInstallers;

        private void Awake()
        {
            _container = new DiContainer(ProjectContext.Instance.Container);
            _container.BindInstance(this);
            foreach (var installer in _scriptableObjectInstallers)
            {
                _container.Install(installer);
            }
            foreach (var installer in _monoInstallers)
            {
                _container.Install(installer);
            }
            var targets = new List<MonoBehaviour>();
            foreach (var root in gameObject.scene.GetRootGameObjects())
            {
                foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (behaviour != this && !(behaviour is MonoInstaller installer && _monoInstallers.Contains(installer)))
                    {
                        targets.Add(behaviour);
                    }
                }
            }
            // As Zenject does, children are injected before their parents.
            foreach (var target in targets.OrderByDescending(DiContainer.Depth))
            {
                _container.Inject(target);
            }
            _container.ResolveRoots();
        }

        private void Update()
        {
            _container?.Tick();
        }

        private void OnDestroy()
        {
            _container = null;
        }
    }
}
