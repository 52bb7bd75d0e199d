// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (Unity cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's MonoBehaviour, only StartCoroutine(IEnumerator), StopCoroutine(Coroutine) and
    /// StopAllCoroutines exist here: there are no string or IEnumerator overloads and no Invoke or
    /// InvokeRepeating.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var co in Coroutine.Running.ToArray())
                if (co.Owner == this) co.Stop();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _waiting;
        private int _yieldFrame;
        private float _resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
            Running.Add(this);
        }

        internal MonoBehaviour Owner { get; }
        internal bool Done { get; private set; }

        internal void Stop()
        {
            Done = true;
            Running.Remove(this);
        }

        internal void Step()
        {
            while (!Done)
            {
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Done) return;
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner)
                {
                    _stack.Push(inner);
                    continue;
                }
                _waiting = y;
                _yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) _resumeAt = Time.time + ws.Seconds;
                return;
            }
        }

        private bool Ready(bool endOfFrame)
        {
            if (Done) return false;
            if (_waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= _yieldFrame) return false;
            return _waiting switch
            {
                WaitForSeconds _ => Time.time >= _resumeAt,
                Coroutine c => c.Done,
                AsyncOperation op => op.isDone,
                _ => true
            };
        }

        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (var co in Running.ToArray())
                if (co.Ready(endOfFrame)) co.Step();
        }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, it has no completed event, allowSceneActivation or priority;
    /// isDone changes only through Complete, which also sets progress to 1.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

}
