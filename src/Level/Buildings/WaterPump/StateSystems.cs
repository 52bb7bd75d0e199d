/*
 * Defines the pump's state and transition components and the system that applies pump transitions.
 * The transition is chosen from the state being left: leaving Idle starts a work cycle and leaving
 * Work ends it. toState is not read.
 */
using System;
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.WaterPump
{
    [Serializable]
    public struct WaterPumpStateData : IStateData<WaterPumpState>, IComponentData
    {
        /// <summary>
        /// Backed by a serialized field so the pump state can be serialized; the transition
        /// component has no such field.
        /// </summary>
        [SerializeField] private WaterPumpState _state;

        public WaterPumpState State
        {
            get => _state;
            set => _state = value;
        }
    }

    public struct WaterPumpTransitionData : IStateData<WaterPumpState>, IComponentData
    {
        public WaterPumpState State { get; set; }
    }

    [UpdateInGroup(typeof(WaterPumpSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<WaterPumpState, WaterPumpStateData, WaterPumpTransitionData>
    {
        protected override void PerformTransition(Entity entity, WaterPumpState fromState, WaterPumpState toState)
        {
            // Any fromState other than Idle or Work changes nothing, not even the animator
            // parameter.
            if (fromState == WaterPumpState.Idle)
            {
                PostUpdateCommands.AddComponent(entity, new WaterPumpWorkStateData());

                // 1 here while working, and 0 below when the cycle ends.
                PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
                {
                    Value = 1,
                });
            }
            else if (fromState == WaterPumpState.Work)
            {
                PostUpdateCommands.RemoveComponent<WaterPumpWorkStateData>(entity);
                PostUpdateCommands.AddComponent(entity, new SetAnimatorStateParameterData
                {
                    Value = 0,
                });
            }
        }
    }
}
