/*
 * Watches each walking bear's navigation agent and requests FindTarget in two cases: the bear gets
 * within one unit of its destination, or its remaining distance stops changing. Every frame it
 * also turns the bear toward the agent's next position.
 */
using FarmFrenzy.Level.Common;
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;
using Zenject;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemWalk : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.WithAll<BearWalkStateData>()
                .ForEach((Entity entity, ref BearWalkTargetData bearWalkTargetData, Transform transform, NavMeshAgent navMeshAgent) =>
                { 
                    float distance = navMeshAgent.remainingDistance;

                    if (distance <= 1f)
                    {
                        // Reached destination
                        PostUpdateCommands.AddComponent(
                            entity,
                            new BearTransitionData
                            {
                                State = BearState.FindTarget
                            });
                    }
                    else
                    {
                        // A change of less than 0.005 since the last frame counts as stuck, for
                        // example 4.002 followed by 4.000. The stored value is then overwritten
                        // for the next frame's comparison.
                        if (math.abs(distance - bearWalkTargetData.LastRemainingDistance) < 0.005f)
                        {
                            // Unable to get any closer to target
                            PostUpdateCommands.AddComponent(
                                entity,
                                new BearTransitionData
                                {
                                    State = BearState.FindTarget
                                });
                        }

                        bearWalkTargetData.LastRemainingDistance = distance;
                    }

                    // Runs in every branch, so the bear faces along its path even on the frame it
                    // stops.
                    transform.LookAt(navMeshAgent.nextPosition);
                });
        }
    }
}
