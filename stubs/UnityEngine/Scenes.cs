// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders the host registers by name (Unity cannot be had here).
// Host API: SceneManager.RegisterScene(name, build) (build index = registration order); SceneManager.LoadSceneNow(name) loads at once
// (for the first scene). LoadScene takes effect at the next PlayerLoop.RunFrame: the current scene's objects (except DontDestroyOnLoad ones)
// are destroyed, the builder runs (its objects get no Awake yet), then Awake+OnEnable run for the scene's active components ordered by
// [DefaultExecutionOrder]; Start follows before their first Update.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal Scene(int handle) => this.handle = handle;

        public int handle { get; }
        public string name => SceneManager.Info(handle).name;

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Object.AllLive.OfType<GameObject>().Where(g => g.transform.parent == null && g._sceneHandle == h).ToArray();
        }

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object obj) => obj is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;

        private static readonly List<(string name, Action build)> _registered = new List<(string name, Action build)>();
        private static readonly Dictionary<int, (string name, int index)> _scenes = new Dictionary<int, (string name, int index)>
        {
            [1] = ("", -1),
            [DontDestroyHandle] = ("DontDestroyOnLoad", -1)
        };
        private static int _active = 1;
        private static int _nextHandle = 2;
        private static int _building;
        private static int? _pending;

        internal static int CreationHandle => _building != 0 ? _building : _active;
        internal static (string name, int index) Info(int handle) => _scenes.TryGetValue(handle, out var i) ? i : (null, -1);

        public static void RegisterScene(string name, Action build) => _registered.Add((name, build));

        public static void LoadScene(string sceneName) => _pending = IndexOf(sceneName);

        public static void LoadSceneNow(string sceneName) => Load(IndexOf(sceneName));

        private static int IndexOf(string sceneName)
        {
            int i = _registered.FindIndex(s => s.name == sceneName || s.name.EndsWith("/" + sceneName));
            if (i < 0) throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been registered.");
            return i;
        }

        internal static void ProcessPending()
        {
            if (!_pending.HasValue) return;
            int index = _pending.Value;
            _pending = null;
            Load(index);
        }

        private static void Load(int index)
        {
            foreach (var go in Object.AllLive.OfType<GameObject>().ToArray())
                if (!go._destroyed && go.transform.parent == null && go._sceneHandle != DontDestroyHandle) Object.DestroyImmediate(go);
            _scenes.Remove(_active);
            _active = _nextHandle++;
            _scenes[_active] = (_registered[index].name, index);
            _building = _active;
            Lifecycle.Deferring = true;
            try
            {
                _registered[index].build();
            }
            finally
            {
                _building = 0;
                Lifecycle.Deferring = false;
            }
            Lifecycle.RunDeferred();
        }
    }
}
