// Stand-in for Unity's GameObject, Component and Behaviour (Unity cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject _constructing;

        internal readonly List<Component> _components = new List<Component>();
        internal int _sceneHandle;
        private bool _activeSelf;
        private Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), true)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform), true)
        {
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool active)
        {
            _name = name;
            _activeSelf = active;
            _sceneHandle = SceneManager.CreationHandle;
            _transform = (Transform)AddComponentRaw(transformType);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_destroyed && (_transform.parent == null || _transform.parent._gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
        /// project is set, and CompareTag logs an error for such a tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => new Scene(_transform.root._gameObject._sceneHandle);

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            ChangeActivity(this, () => _activeSelf = value);
        }

        internal static void ChangeActivity(GameObject go, Action change)
        {
            bool was = go.activeInHierarchy;
            change();
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Lifecycle.ActivateTree(go);
            else Lifecycle.DeactivateTree(go);
        }

        internal Component AddComponentRaw(Type type)
        {
            var prev = _constructing;
            _constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                _constructing = prev;
            }
            _components.Add(c);
            if (c is Behaviour b) Lifecycle.Register(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(_transform)) return _transform;
                var old = _transform;
                _transform = (Transform)AddComponentRaw(type);
                _components.Remove(_transform);
                _components[_components.IndexOf(old)] = _transform;
                _transform.TakeOver(old);
                old.MarkDestroyed();
                return _transform;
            }
            if (type.GetCustomAttribute<DisallowMultipleComponent>(true) != null && GetComponent(type) != null)
            {
                Debug.LogWarning($"Can't add component '{type.Name}' to {name} because such a component is already added to the game object!");
                return null;
            }
            var c = AddComponentRaw(type);
            if (activeInHierarchy) Lifecycle.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                var c = GetComponent(type);
                if (c != null) return c;
            }
            foreach (Transform child in _transform)
            {
                var c = child._gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(_components.OfType<T>());
            foreach (Transform child in _transform) child._gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy) continue;
                var c = t._gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Lifecycle.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        internal void DestroyComponent(Component c)
        {
            if (c is Behaviour b) Lifecycle.Finish(b);
            _components.Remove(c);
            c.MarkDestroyed();
        }

        internal void DestroyTree()
        {
            if (_destroyed) return;
            var all = new List<GameObject>();
            Collect(all);
            if (activeInHierarchy) Lifecycle.DeactivateTree(this);
            foreach (var go in all)
                foreach (var c in go._components.ToArray())
                    if (c is Behaviour b) Lifecycle.Finish(b);
            _transform.LinkParent(null);
            foreach (var go in all)
            {
                foreach (var c in go._components) c.MarkDestroyed();
                go.MarkDestroyed();
            }
        }

        private void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in _transform) child._gameObject.Collect(list);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public Component()
        {
            _gameObject = GameObject._constructing;
        }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public bool CompareTag(string t) => _gameObject.CompareTag(t);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => _gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool _awoken;
        internal bool _enableCalled;
        internal bool _started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value && _awoken && _gameObject.activeInHierarchy) Lifecycle.Enable(this);
                else if (!value && _enableCalled) Lifecycle.Disable(this);
            }
        }

        // Scripts count as active from OnEnable to OnDisable; engine components whenever enabled on an active object.
        public bool isActiveAndEnabled => this is MonoBehaviour ? _enableCalled && !_destroyed : _enabled && !_destroyed && _gameObject.activeInHierarchy;

        internal void SetEnabledRaw(bool value) => _enabled = value;
    }
}
