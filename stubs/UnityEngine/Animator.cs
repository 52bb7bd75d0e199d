// Stand-in for Unity's Animator: parameters, speed, states, and clip events (Unity cannot be had here).
// Host API (clip events, as an animation clip's AnimationEvent would fire them):
//   animator.DefineState(name, length)              a state with its clip length; the first defined one is the default, Play(name) enters one.
//   animator.AddEvent(parameter, value, delay, method)  when the parameter changes to value (an int/float/bool parameter; bool: value != 0)
//                                                   or the trigger is set, after delay seconds of animation time (game time * speed, while the
//                                                   animator is active and enabled) `method` is sent (SendMessage) to the animator's GameObject.
//                                                   A pending event is dropped if the parameter changes to another value first.
//   animator.AddStateEvent(state, delay, method)    the same for entering a state with Play(state).
// Events and states are part of the animator's serialized data, so Instantiate copies them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    internal enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class Animator : Behaviour
    {
        [Serializable]
        private class StateDef
        {
            public string Name;
            public float Length;
        }

        [Serializable]
        private class EventDef
        {
            public string Parameter;
            public float Value;
            public float Delay;
            public string Method;
            public bool OnState;
        }

        private sealed class Pending
        {
            public EventDef Event;
            public float Remaining;
        }

        private static readonly List<Animator> _all = new List<Animator>();
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        [SerializeField] private List<StateDef> _states = new List<StateDef>();
        [SerializeField] private List<EventDef> _events = new List<EventDef>();
        private readonly Dictionary<int, (AnimatorControllerParameterType type, float value)> _parameters = new Dictionary<int, (AnimatorControllerParameterType, float)>();
        private readonly List<Pending> _pending = new List<Pending>();
        private string _state;
        private float _stateTime;

        public Animator() => _all.Add(this);

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                _names[(int)h] = name;
                return (int)h;
            }
        }

        public void DefineState(string stateName, float length) => _states.Add(new StateDef { Name = stateName, Length = length });

        public void AddEvent(string parameter, float value, float delay, string methodName) =>
            _events.Add(new EventDef { Parameter = parameter, Value = value, Delay = delay, Method = methodName });

        public void AddStateEvent(string stateName, float delay, string methodName) =>
            _events.Add(new EventDef { Parameter = stateName, Delay = delay, Method = methodName, OnState = true });

        public void SetBool(int id, bool value) => Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public void SetInteger(int id, int value) => Set(id, AnimatorControllerParameterType.Int, value);
        public void SetFloat(int id, float value) => Set(id, AnimatorControllerParameterType.Float, value);
        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 1f);

        private void Set(int id, AnimatorControllerParameterType type, float value)
        {
            float previous = _parameters.TryGetValue(id, out var old) ? old.value : 0f;
            _parameters[id] = (type, value);
            if (type != AnimatorControllerParameterType.Trigger && previous == value) return;
            if (!_names.TryGetValue(id, out var paramName)) return;
            _pending.RemoveAll(p => !p.Event.OnState && p.Event.Parameter == paramName);
            foreach (var e in _events)
            {
                if (e.OnState || e.Parameter != paramName) continue;
                bool match = type == AnimatorControllerParameterType.Trigger
                    || (type == AnimatorControllerParameterType.Bool ? (e.Value != 0f) == (value != 0f) : e.Value == value);
                if (!match) continue;
                _pending.Add(new Pending { Event = e, Remaining = e.Delay });
                if (type == AnimatorControllerParameterType.Trigger) _parameters[id] = (type, 0f);
            }
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _state = stateName;
            var def = _states.FirstOrDefault(s => s.Name == stateName);
            _stateTime = def == null ? 0f : normalizedTime * def.Length;
            _pending.RemoveAll(p => p.Event.OnState);
            foreach (var e in _events)
                if (e.OnState && e.Parameter == stateName) _pending.Add(new Pending { Event = e, Remaining = e.Delay - _stateTime });
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var def = _states.FirstOrDefault(s => s.Name == _state) ?? _states.FirstOrDefault();
            float length = def?.Length ?? 1f;
            return new AnimatorStateInfo
            {
                length = length,
                normalizedTime = length > 0f ? _stateTime / length : 0f
            };
        }

        internal static void StepAll()
        {
            _all.RemoveAll(a => a._destroyed);
            foreach (var a in _all.ToArray())
                if (a.isActiveAndEnabled) a.Step(Time.deltaTime * a.speed);
        }

        private void Step(float dt)
        {
            if (_state == null && _states.Count > 0) Play(_states[0].Name);
            _stateTime += dt;
            if (_pending.Count == 0) return;
            foreach (var p in _pending.ToArray())
            {
                p.Remaining -= dt;
                if (p.Remaining > 0f) continue;
                _pending.Remove(p);
                if (!_destroyed) _gameObject.SendMessage(p.Event.Method, null, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
