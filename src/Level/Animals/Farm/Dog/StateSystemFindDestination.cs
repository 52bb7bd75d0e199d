/*
 * Gives each idle dog a bear to chase, or a random field point to wander to when no bear is free.
 * Both bear arrays come from the same query, so index i in the entity array and in the Transform
 * array refer to the same bear. A per-frame occupied flag keeps two dogs from picking one bear in
 * the same update. The BearAwaitsDog tag queued on a chosen bear drops it from the bear query in
 * later frames. All entity changes go through PostUpdateCommands and take effect after the update.
 */
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Common;
using JetBrains.Annotations;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    [UpdateInGroup(typeof(DogSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemFindDestination : ComponentSystem
    {
        private EntityQuery _query;
        /// <summary>
        /// Matches bears that are walking or choosing a destination and have not yet been claimed
        /// by a dog.
        /// </summary>
        private EntityQuery _bearQuery;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Create entity query
            EntityQueryDesc query = new EntityQueryDesc
            {
                All = new ComponentType[]
                { 
                    ComponentType.ReadOnly<DogFindDestinationStateData>(),
                    ComponentType.ReadWrite<DogWalkTargetData>() 
                }
            };
            
            _query = GetEntityQuery(new[] { query });
            
            EntityQueryDesc bearQuery = new EntityQueryDesc
            {
                All = new ComponentType[]
                    { 
                        ComponentType.ReadOnly<BearSettingsData>(),
                        ComponentType.ReadOnly<Transform>()
                    },
                Any = new ComponentType[]
                    {
                        ComponentType.ReadOnly<BearWalkStateData>() ,
                        ComponentType.ReadOnly<BearFindDestinationStateData>()
                    },
                None = new ComponentType[]
                    {
                        typeof(BearAwaitsDog)
                    }
            };
            
            _bearQuery = GetEntityQuery(new[] { bearQuery });
        }

        protected override void OnUpdate()
        {
            // Update all dogs
            var bearsArray = _bearQuery.ToEntityArray(Allocator.TempJob);
            // Built from the same query as the entity array, so the indices line up. The TempJob
            // entity array must be disposed at the end of the update.
            var bearsPositions = _bearQuery.ToComponentArray<Transform>();
            // Holds one flag per bear, zeroed by ClearMemory and set to 1 when a dog claims that
            // bear during this update.
            var occupiedBears = new NativeArray<int>(bearsArray.Length, Allocator.Temp, NativeArrayOptions.ClearMemory);
            Entities.With(_query)
                .ForEach((Entity entity, NavMeshAgent navMeshAgent, ref DogWalkTargetData dogWalkTargetData) =>
                {
                    // Find the closest bear and move to him
                    int bestBearIndex = -1;
                    // Strict less-than keeps the first of several equally distant bears, and with
                    // no free bear the index stays -1. Example: bears at 3 and 5 units with bear 0
                    // already taken, so the bear at 5 units wins.
                    float minDistance = float.MaxValue;
                    for (int i = 0; i < bearsPositions.Length; i++)
                    {
                        if (occupiedBears[i] == 1) continue;
                        
                        float distance = Vector3.Distance(navMeshAgent.transform.position, bearsPositions[i].position);

                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            bestBearIndex = i;
                        }
                    }

                    if (bestBearIndex >= 0)
                    {
                        // Bear was found
                        var bearEntity = bearsArray[bestBearIndex];
                        // Marked here because the BearAwaitsDog tag added below only lands after
                        // playback, too late for the other dogs in this loop.
                        occupiedBears[bestBearIndex] = 1;
                        // Walk to bear position
                        navMeshAgent.destination = bearsPositions[bestBearIndex].position;
                        // Reset with every new destination; the bear walk system uses the same
                        // float.MaxValue start value for its stuck check.
                        dogWalkTargetData.LastRemainingDistance = float.MaxValue;
                        dogWalkTargetData.BearEntity = bearEntity;
                        
                        // Start walking
                        PostUpdateCommands.AddComponent(entity, new DogTransitionData
                        {
                            State = DogState.Walk
                        });   
                        
                        // Chasing uses fast movement, while wandering below uses slow movement.
                        PostUpdateCommands.AddComponent(entity, new SetAnimalMovementData
                        {
                            MovementType = AnimalMovementType.Fast,
                            MovementModifier = 1
                        });

                        // Claims the bear, so the bear query excludes it once the buffer plays
                        // back.
                        PostUpdateCommands.AddComponent<BearAwaitsDog>(bearEntity);
                        
                        // Play sound
                        var fxEntity = PostUpdateCommands.CreateEntity();
                        // Queued as a separate entity carrying only FxSpawnData, with the DogSound
                        // type and a default transform.
                        PostUpdateCommands.AddComponent(
                            fxEntity,
                            new FX.FxSpawnData
                            {
                                TransformData = new FarmFrenzy.Common.TransformData { },
                                Type = FX.FxType.DogSound
                            });
                    }
                    else
                    {
                        // No bears found - wander around
                        WalkToRandomPoint(entity, navMeshAgent, ref dogWalkTargetData);
                        
                        PostUpdateCommands.AddComponent(entity, new SetAnimalMovementData
                        {
                            MovementType = AnimalMovementType.Slow,
                            MovementModifier = 1
                        });
                    }
                });

            // Both native arrays are released here; the Transform array is managed and needs no
            // disposal.
            bearsArray.Dispose();
            occupiedBears.Dispose();
        }

        /// <summary>
        /// Sends the dog to a random field point and clears any earlier bear target by storing
        /// Entity.Null.
        /// </summary>
        private void WalkToRandomPoint(Entity entity, NavMeshAgent navMeshAgent, ref DogWalkTargetData dogWalkTargetData)
        {
            var randomFieldPosition = FieldUtils.GetRandomFieldPoint();
            dogWalkTargetData.LastRemainingDistance = float.MaxValue;
            dogWalkTargetData.BearEntity = Entity.Null;
                    
            // Walk to random field position
            navMeshAgent.destination = randomFieldPosition;
                    
            // Start walking
            PostUpdateCommands.AddComponent(entity, new DogTransitionData
            {
                State = DogState.Walk
            });
        }
    }
}
