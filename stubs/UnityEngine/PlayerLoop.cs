// Stand-in for Unity's player loop, Time and the MonoBehaviour messages (Unity cannot be had here).
// Host API: PlayerLoop.RunFrame(dt) runs one frame: Time, Input, pending scene load, PlayerLoop.Initializing, Start, trigger
// physics, Update, coroutines, NavMeshAgent moves, Animator clip events, PlayerLoop.Updated, LateUpdate, PlayerLoop.LateUpdated,
// WaitForEndOfFrame coroutines, then the Destroy calls of the frame (hook the ECS world's groups on the three events).
// PlayerLoop.SetApplicationFocus(bool) sends OnApplicationFocus to active behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static event Action Initializing;
        public static event Action Updated;
        public static event Action LateUpdated;

        /// <summary>
        /// The frame has no FixedUpdate pass. No FixedUpdate message is ever sent, whereas Unity
        /// calls FixedUpdate on a fixed timestep.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NewFrame();
            SceneManager.ProcessPending();
            Initializing?.Invoke();
            Lifecycle.RunStarts();
            Physics.Step();
            Lifecycle.RunAll(Lifecycle.Msg.Update);
            Coroutine.ResumeAll(false);
            AI.NavMeshAgent.StepAll();
            Animator.StepAll();
            Updated?.Invoke();
            Lifecycle.RunAll(Lifecycle.Msg.LateUpdate);
            LateUpdated?.Invoke();
            Coroutine.ResumeAll(true);
            Object.ProcessPendingDestroys();
        }

        public static void SetApplicationFocus(bool focus) => Lifecycle.Broadcast(Lifecycle.Msg.OnApplicationFocus, focus);
    }

    public static class Time
    {
        private static float _timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Mathf.Max(0f, value);
        }

        /// <summary>
        /// The dt passed in is used as it is. Unity caps deltaTime at Time.maximumDeltaTime, but
        /// this stub does not, so a large dt goes straight into deltaTime and time.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * _timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
    }

    internal static class Lifecycle
    {
        internal enum Msg
        {
            Awake,
            OnEnable,
            Start,
            Update,
            LateUpdate,
            OnDisable,
            OnDestroy,
            OnApplicationFocus,
            OnApplicationQuit
        }

        private static readonly Dictionary<Type, MethodInfo[]> _methods = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<Type, int> _orders = new Dictionary<Type, int>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> _deferred = new List<Behaviour>();
        private static bool _dirty;

        internal static bool Deferring { get; set; }

        internal static int Order(Type t)
        {
            if (!_orders.TryGetValue(t, out var o))
                _orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }

        internal static void Register(Behaviour b)
        {
            _behaviours.Add(b);
            _dirty = true;
        }

        private static MethodInfo Method(Type type, Msg msg)
        {
            if (!_methods.TryGetValue(type, out var ms))
            {
                ms = new MethodInfo[Enum.GetValues(typeof(Msg)).Length];
                foreach (Msg m in Enum.GetValues(typeof(Msg)))
                {
                    var args = m == Msg.OnApplicationFocus ? new[] { typeof(bool) } : Type.EmptyTypes;
                    for (var t = type; t != null && t != typeof(Object) && ms[(int)m] == null; t = t.BaseType)
                        ms[(int)m] = t.GetMethod(m.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                }
                _methods[type] = ms;
            }
            return ms[(int)msg];
        }

        internal static void Send(object target, Msg msg, params object[] args)
        {
            var m = Method(target.GetType(), msg);
            if (m != null) Invoke(target, m, args.Length == 0 ? null : args);
        }

        private static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                // Every message whose method returns an IEnumerator is started as a coroutine.
                // Unity does this only for Start and some event messages; an IEnumerator-returning
                // Awake, Update or OnEnable is not run as a coroutine there.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour) || c._destroyed) continue;
                var key = (c.GetType(), name);
                if (!_messages.TryGetValue(key, out var m))
                {
                    m = null;
                    for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                        m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                    _messages[key] = m;
                }
                if (m == null) continue;
                any = true;
                Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b._destroyed) return;
            if (Deferring)
            {
                _deferred.Add(b);
                return;
            }
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, Msg.Awake);
            }
            if (b.enabled && !b._enableCalled && !b._destroyed && b._gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b._enableCalled = true;
            Send(b, Msg.OnEnable);
        }

        internal static void Disable(Behaviour b)
        {
            b._enableCalled = false;
            Send(b, Msg.OnDisable);
        }

        // Engine components of the whole tree first, then scripts, so that scripts' Awake finds the engine components ready.
        internal static void ActivateTree(GameObject go)
        {
            var all = new List<Component>();
            CollectActive(go, all);
            foreach (var c in all.Where(c => !(c is MonoBehaviour)).Concat(all.Where(c => c is MonoBehaviour)).ToList())
                if (c._gameObject.activeInHierarchy) Activate(c);
        }

        private static void CollectActive(GameObject go, List<Component> list)
        {
            list.AddRange(go._components);
            foreach (Transform child in go.transform)
                if (child._gameObject.activeSelf) CollectActive(child._gameObject, list);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b._enableCalled) Disable(b);
            }
            foreach (Transform child in go.transform)
                if (child._gameObject.activeSelf) DeactivateTree(child._gameObject);
        }

        internal static void Finish(Behaviour b)
        {
            if (b._destroyed) return;
            if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            if (b._enableCalled) Disable(b);
            if (b._awoken) Send(b, Msg.OnDestroy);
            _dirty = true;
        }

        internal static void RunDeferred()
        {
            var list = _deferred.Distinct().OrderBy(b => b is MonoBehaviour ? 1 : 0).ThenBy(b => Order(b.GetType())).ToList();
            _deferred.Clear();
            foreach (var b in list)
                if (!b._destroyed && b._gameObject.activeInHierarchy) Activate(b);
        }

        private static List<Behaviour> Snapshot()
        {
            if (_dirty)
            {
                _behaviours.RemoveAll(b => b._destroyed);
                var sorted = _behaviours.OrderBy(b => Order(b.GetType())).ThenBy(b => b.GetInstanceID()).ToList();
                _behaviours.Clear();
                _behaviours.AddRange(sorted);
                _dirty = false;
            }
            return _behaviours.ToList();
        }

        internal static void RunStarts()
        {
            foreach (var b in Snapshot())
            {
                if (b._started || !b._enableCalled || b._destroyed) continue;
                b._started = true;
                Send(b, Msg.Start);
            }
        }

        internal static void RunAll(Msg msg)
        {
            // As in Unity, a behaviour enabled while the others update gets its first call in the next pass.
            foreach (var b in Snapshot().Where(b => b._started && b._enableCalled && !b._destroyed).ToList())
                if (b._enableCalled && !b._destroyed) Send(b, msg);
        }

        internal static void Broadcast(Msg msg, params object[] args)
        {
            foreach (var b in Snapshot())
                if (b._enableCalled && !b._destroyed) Send(b, msg, args);
        }
    }
}
