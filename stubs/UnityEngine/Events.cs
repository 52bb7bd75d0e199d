// Stand-in for Unity's UnityEngine.Events: UnityEvent with runtime and persistent listeners (Unity cannot be had here).
// Host API: AddPersistentListener(method of a UnityEngine.Object) wires a listener the way a scene's inspector-set call is stored:
// it is serialized (target + method name), so Instantiate copies it with the target remapped to the clone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    internal sealed class PersistentCall
    {
        [SerializeField] public Object Target;
        [SerializeField] public string MethodName;
        [SerializeField] public bool Dynamic;

        public void Invoke(object[] args)
        {
            if (Target == null) return;
            int count = Dynamic ? args.Length : 0;
            MethodInfo m = null;
            for (var t = Target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == MethodName && x.GetParameters().Length == count);
            if (m == null) throw new MissingMethodException(Target.GetType().Name, MethodName);
            try
            {
                m.Invoke(Target, Dynamic ? args : null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> _persistentCalls = new List<PersistentCall>();
        private readonly List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null) _calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            int i = _calls.LastIndexOf(call);
            if (i >= 0) _calls.RemoveAt(i);
        }

        protected void AddPersistentCall(Delegate call, bool dynamic)
        {
            if (!(call.Target is Object target))
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.");
            _persistentCalls.Add(new PersistentCall { Target = target, MethodName = call.Method.Name, Dynamic = dynamic });
        }

        protected void InvokeAll(object[] args, Action<Delegate> invoke)
        {
            foreach (var p in _persistentCalls.ToArray()) p.Invoke(args);
            foreach (var c in _calls.ToArray()) invoke(c);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call, false);

        public void Invoke()
        {
            InvokeAll(Array.Empty<object>(), c => ((UnityAction)c)());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// This stub gives UnityEvent&lt;T0&gt; no RemoveListener, unlike Unity, where it exists as
        /// on UnityEvent.
        /// </summary>
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call, false);

        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 }, c => ((UnityAction<T0>)c)(arg0));
        }
    }
}
