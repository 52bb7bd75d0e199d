/*
 * Drives dogs in the walk state toward a bear and resolves what happens when they meet. The bear
 * query holds bears that are walking or searching and not yet claimed by a dog; a dog without a
 * bear searches again while any such bear exists. On arrival within two units, the dog barks and
 * the bear is sent into fear, unless the bear is caged, breaking its cage or gone. In those cases
 * the dog searches again. A stalled path also ends the walk and releases the claim.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Common;
using FarmFrenzy.Level.Goods;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    [UpdateInGroup(typeof(DogSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemWalk : ComponentSystem
    {
        private EntityQuery _query;
        private EntityQuery _bearQuery;

        protected override void OnCreate()
        {
            base.OnCreate();
            
            _query = GetEntityQuery(ComponentType.ReadOnly<DogWalkStateData>(),
                ComponentType.ReadWrite<DogWalkTargetData>());

            // The Any list requires the bear to be in one of the two roaming states. The None list
            // skips bears that another dog is already heading for.
            _bearQuery = GetEntityQuery(new EntityQueryDesc
            {
                All = new ComponentType[] { ComponentType.ReadOnly<BearSettingsData>(), ComponentType.ReadOnly<Transform>() },
                Any = new ComponentType[]
                {
                    ComponentType.ReadOnly<BearWalkStateData>(),
                    ComponentType.ReadOnly<BearFindDestinationStateData>(),
                },
                None = new ComponentType[]
                {
                    ComponentType.ReadOnly<BearAwaitsDog>(),
                }
            });
        }

        protected override void OnUpdate()
        {
            // Counted once per update, before the loop. Claims made by dogs inside this loop are
            // deferred and do not change this count.
            var bearsExist = _bearQuery.CalculateEntityCount() > 0;
            
            Entities
                .With(_query)
                .ForEach((Entity entity, ref DogWalkTargetData dogWalkTargetData, Transform transform, NavMeshAgent navMeshAgent) =>
                {
                    // A dog with no target breaks off its walk once any roaming, unclaimed bear
                    // exists.
                    if (dogWalkTargetData.BearEntity == Entity.Null && bearsExist)
                    {
                        PostUpdateCommands.AddComponent(entity, new DogTransitionData
                        {
                            State = DogState.FindDestination
                        });
                        
                        return;
                    }
                    
                    var distance = navMeshAgent.remainingDistance;
                    
                    // Being within two units counts as arrival, a wider margin than the cat's one
                    // unit.
                    if (distance <= 2f)
                    {
                        if (EntityManager.Exists(dogWalkTargetData.BearEntity))
                        {
                            // The claim is released in every arrival case where the bear still
                            // exists, so the bear can be targeted again later.
                            PostUpdateCommands.RemoveComponent<BearAwaitsDog>(dogWalkTargetData.BearEntity);

                            // A caged bear, or one breaking its cage, is not scared; the dog just
                            // looks for another target.
                            if (EntityManager.HasComponent<BearCagedStateData>(dogWalkTargetData.BearEntity) ||
                                EntityManager.HasComponent<BearDestroyCageStateData>(dogWalkTargetData.BearEntity))
                            {
                                PostUpdateCommands.AddComponent(entity, new DogTransitionData {State = DogState.FindDestination});
                            }
                            else
                            {
                                var bearTransform = EntityManager.GetComponentObject<Transform>(dogWalkTargetData.BearEntity);

                                // The dog and the bear turn to face each other before the bark and
                                // fear transitions take effect.
                                transform.LookAt(bearTransform);
                                bearTransform.LookAt(transform);

                                PostUpdateCommands.AddComponent(entity, new DogTransitionData {State = DogState.Bark});
                                PostUpdateCommands.AddComponent(dogWalkTargetData.BearEntity, new BearTransitionData {State = BearState.Fear});
                            }
                        }
                        else
                        {
                            PostUpdateCommands.AddComponent(entity, new DogTransitionData {State = DogState.FindDestination});
                        }
                    }
                    else
                    {
                        // Stall check: a change under 0.01 between updates, for example 6.004 to
                        // 6.000, counts as stuck.
                        if (math.abs(distance - dogWalkTargetData.LastRemainingDistance) < 0.01f)
                        {
                            PostUpdateCommands.AddComponent(entity, new DogTransitionData
                            {
                                State = DogState.FindDestination
                            });

                            if (EntityManager.Exists(dogWalkTargetData.BearEntity))
                            {
                                PostUpdateCommands.RemoveComponent<BearAwaitsDog>(dogWalkTargetData.BearEntity);
                            }
                        }

                        dogWalkTargetData.LastRemainingDistance = distance;
                    }


                    // Turns the dog to face the point the agent will move to next.
                    transform.LookAt(navMeshAgent.nextPosition);
                });
        }
    }
}
