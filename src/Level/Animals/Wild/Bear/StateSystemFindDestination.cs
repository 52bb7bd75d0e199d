/*
 * Gives every bear in the FindTarget state a random field point as its navigation destination. It
 * then requests the Walk state right away through the command buffer.
 */
using FarmFrenzy.Level.Common;
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(BearSystemGroup))]
    public class StateSystemFindDestination : ComponentSystem
    {
        private EntityQuery _query;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Create entity query
            EntityQueryDesc query = new EntityQueryDesc
            {
                All = new ComponentType[]
                    { 
                        ComponentType.ReadOnly<BearSettingsData>(),
                        ComponentType.ReadOnly<BearFindDestinationStateData>(),
                        ComponentType.ReadWrite<BearWalkTargetData>() 
                    }
            };
            
            // Bears lacking BearWalkTargetData are not matched. The transition system adds that
            // component together with the find-destination tag when a bear leaves Appear or
            // DestroyCage.
            _query = GetEntityQuery(new[] { query });
        }

        protected override void OnUpdate()
        {
            // Update all bears
            Entities.With(_query)
                .ForEach((Entity entity, NavMeshAgent navMeshAgent, ref BearWalkTargetData bearWalkTargetData) =>
                {
                    var randomFieldPosition = FieldUtils.GetRandomFieldPoint();
                    // StateSystemWalk compares the next remaining distance against this value, so
                    // a real distance never looks unchanged on the first walking frame.
                    bearWalkTargetData.LastRemainingDistance = float.MaxValue;

                    // Walk to random field position
                    navMeshAgent.destination = randomFieldPosition;
                    
                    // Start walking
                    PostUpdateCommands.AddComponent(entity, new BearTransitionData
                    {
                        State = BearState.Walk
                    });
                });
        }
    }
}
